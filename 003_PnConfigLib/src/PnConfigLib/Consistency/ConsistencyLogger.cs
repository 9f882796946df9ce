using System.Collections.Generic;
using System.Globalization;

namespace PnConfigLib.Consistency
{
    /// <summary>
    /// Collects the consistency messages of a run, in the order they are logged.
    /// </summary>
    internal static class ConsistencyLogger
    {
        internal static readonly List<ConsistencyLog> s_Logs = new List<ConsistencyLog>();

        /// <summary>
        /// Looks the message key up in ConsistencyMessagesEn and formats the text with the
        /// arguments; a key without a text is taken as the text itself.
        /// </summary>
        internal static void Log(ConsistencyType type, LogSeverity severity, object source, string messageKey, params object[] arguments)
        {
            string text = ConsistencyMessagesEn.ResourceManager.GetString(messageKey, ConsistencyMessagesEn.Culture) ?? messageKey;
            if (arguments != null && arguments.Length > 0)
            {
                text = string.Format(CultureInfo.InvariantCulture, text, arguments);
            }

            s_Logs.Add(new ConsistencyLog(type, severity, text, source));
        }
    }
}
