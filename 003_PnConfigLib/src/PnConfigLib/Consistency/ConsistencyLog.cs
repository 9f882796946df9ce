namespace PnConfigLib.Consistency
{
    /// <summary>
    /// How grave a consistency message is; the worst severity decides the result's return code.
    /// </summary>
    public enum LogSeverity
    {
        Unknown,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// Which check produced a consistency message.
    /// </summary>
    public enum ConsistencyType
    {
        XML,
        PN,
        InternalError
    }

    /// <summary>
    /// One consistency message.
    /// </summary>
    public class ConsistencyLog
    {
        public ConsistencyLog(ConsistencyType type, LogSeverity severity, string message, object source = null)
        {
            Type = type;
            Severity = severity;
            Message = message;
            Source = source;
        }

        public ConsistencyType Type { get; }

        public LogSeverity Severity { get; }

        public string Message { get; }

        /// <summary>
        /// The object or name the message is about; null where there is none.
        /// </summary>
        public object Source { get; }
    }
}
