using System;
using System.Security;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// A job of a session: ih runs it on the session context with its parameters and a time value
    /// (-1 = none), and gives its result as a task.
    /// </summary>
    internal abstract class SessionJob<TParam, TResult>
    {
        protected readonly SessionContext context;

        protected SessionJob(SessionContext context)
        {
            this.context = context;
        }

        internal System.Threading.Tasks.Task<TResult> ih(TParam parameters, int milliseconds)
        {
            return context.Run(() => Run(parameters, milliseconds));
        }

        protected abstract TResult Run(TParam parameters, int milliseconds);
    }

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

    /// <summary>Logs a user in; the result's data is the session token.</summary>
    internal sealed class LoginCommand : SessionJob<Tuple<string, SecureString>, ReadResult>
    {
        internal LoginCommand(SessionContext context) : base(context) { }

        protected override ReadResult Run(Tuple<string, SecureString> parameters, int milliseconds)
        {
            return context.Exchange(new LoginMessage(parameters.Item1 ?? string.Empty, parameters.Item2));
        }
    }

    /// <summary>Ends the drive session of the given token.</summary>
    internal sealed class SessionCloseCommand : SessionJob<byte[], OnlineError>
    {
        internal SessionCloseCommand(SessionContext context) : base(context) { }

        protected override OnlineError Run(byte[] parameters, int milliseconds)
        {
            return context.Exchange(new CommandRequest(parameters));
        }
    }

    /// <summary>Changes a user's password: name, old password, new password.</summary>
    internal sealed class LegitimateCommand : SessionJob<Tuple<string, SecureString, SecureString>, OnlineError>
    {
        internal LegitimateCommand(SessionContext context) : base(context) { }

        protected override OnlineError Run(Tuple<string, SecureString, SecureString> parameters, int milliseconds)
        {
            return context.Exchange(new LoginRequest(parameters.Item1, parameters.Item2, parameters.Item3));
        }
    }
}
