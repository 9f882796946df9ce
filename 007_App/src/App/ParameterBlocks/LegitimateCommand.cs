using System;
using System.Security;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>Changes a user's password: name, old password, new password.</summary>
    internal sealed class LegitimateCommand : SessionJob<Tuple<string, SecureString, SecureString>, OnlineError>
    {
        internal LegitimateCommand(SessionContext context) : base(context) { }

        protected override OnlineError Run(Tuple<string, SecureString, SecureString> parameters, int milliseconds)
        {
            // The tuple items go into the request in order: name, old password, new password. The
            // answer's error is returned as it comes.
            return context.Exchange(new LoginRequest(parameters.Item1, parameters.Item2, parameters.Item3));
        }
    }
}
