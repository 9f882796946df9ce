/*
 * Small logging interface with debug, information, warning and error levels; the generic overloads
 * fill the message template with one value.
 */
namespace PcTool.Communication.Abstractions
{
    public interface ILogger
    {
        void Debug(string messageTemplate);

        void Information(string messageTemplate);

        void Warning(string messageTemplate);

        /// <summary>
        /// Error exists only in the generic form, so every error call passes one value.
        /// </summary>
        void Error<T>(string messageTemplate, T propertyValue);

        void Information<T>(string messageTemplate, T propertyValue);

        void Debug<T>(string messageTemplate, T propertyValue);
    }
}
