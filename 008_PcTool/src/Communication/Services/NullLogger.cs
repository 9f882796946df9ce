using PcTool.Communication.Abstractions;

namespace Communication.Services
{
    /// <summary>
    /// Null logger implementation.
    /// 
    /// This class implements the ILogger interface but performs no actual logging operations,
    /// providing a no-op implementation for components that expect an ILogger instance.
    /// </summary>
    internal class NullLogger : ILogger
    {
        /// <summary>
        /// Every member discards its arguments and keeps no state. Calls never fail and have no
        /// effect, whatever the template or value.
        /// </summary>
        public void Debug(string messageTemplate)
        {

        }

        public void Debug<T>(string messageTemplate, T propertyValue)
        {
        }

        public void Error<T>(string messageTemplate, T propertyValue)
        {
        }

        public void Information(string messageTemplate)
        {
        }

        public void Information<T>(string messageTemplate, T propertyValue)
        {
        }

        public void Warning(string messageTemplate)
        {
        }
    }
}
