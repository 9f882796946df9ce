using System;

namespace PnConfigLib.Consistency
{
    /// <summary>
    /// Thrown after a check has logged an error that stops the remaining checks.
    /// </summary>
    public class ConsistencyCheckException : Exception
    {
        public ConsistencyCheckException()
        {
        }

        public ConsistencyCheckException(string message) : base(message)
        {
        }
    }
}
