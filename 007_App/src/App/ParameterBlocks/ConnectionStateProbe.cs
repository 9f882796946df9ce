using System;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// An empty command asks the drive whether this session may work without a login. Item1 is
    /// true when a login is required; Item2 is the drive's answer.
    /// </summary>
    internal sealed class ConnectionStateProbe : SessionJob<object, Tuple<bool, OnlineError>>
    {
        internal ConnectionStateProbe(SessionContext context) : base(context) { }

        protected override Tuple<bool, OnlineError> Run(object parameters, int milliseconds)
        {
            OnlineError answer = context.Exchange(new CommandRequest(new byte[0]));
            return new Tuple<bool, OnlineError>(!answer.Succeeded, answer);
        }
    }
}
