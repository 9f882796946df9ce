namespace Siemens.ES.OmsPlus
{
    public class ReadResult
    {
        /// <summary>
        /// Error-only results have null Data, so read Data only after Error has succeeded.
        /// </summary>
        public ReadResult(OnlineError error)
            : this(null, error)
        {
        }

        public ReadResult(byte[] data, OnlineError error)
        {
            Data = data;
            Error = error;
        }

        public byte[] Data { get; }

        public OnlineError Error { get; }
    }
}
