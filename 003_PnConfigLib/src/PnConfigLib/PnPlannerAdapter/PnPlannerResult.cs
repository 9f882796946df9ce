namespace PnConfigLib.PnPlannerAdapter
{
    /// <summary>
    /// The result of a planner step (the top island, the input): its type, and the message key and
    /// parameters that the consistency log reports for it.
    /// </summary>
    internal class PnPlannerResult
    {
        public PnPlannerResult(PnPlannerResultType resultType, string msgId = null, params object[] messageParameters)
        {
            ResultType = resultType;
            MsgId = msgId;
            MessageParameters = messageParameters != null && messageParameters.Length > 0 ? messageParameters : null;
        }

        public PnPlannerResultType ResultType { get; }

        public string MsgId { get; }

        public object[] MessageParameters { get; }

        public string Description
        {
            get { return MsgId ?? ResultType.ToString(); }
        }
    }
}
