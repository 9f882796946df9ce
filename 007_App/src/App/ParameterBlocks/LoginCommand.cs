using System;
using System.Security;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>Logs a user in; the result's data is the session token.</summary>
    internal sealed class LoginCommand : SessionJob<Tuple<string, SecureString>, ReadResult>
    {
        internal LoginCommand(SessionContext context) : base(context) { }

        protected override ReadResult Run(Tuple<string, SecureString> parameters, int milliseconds)
        {
            return context.Exchange(new LoginMessage(parameters.Item1 ?? string.Empty, parameters.Item2));
        }
    }
}
