using System;

namespace PnConfigLib.DataModel.AttributeUtilities
{
    /// <summary>
    /// Thrown when a business logic method cannot build its data.
    /// </summary>
    public class PNFunctionsException : Exception
    {
        public PNFunctionsException(string message) : base(message)
        {
        }

        public PNFunctionsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
