using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>Ends the drive session of the given token.</summary>
    internal sealed class SessionCloseCommand : SessionJob<byte[], OnlineError>
    {
        internal SessionCloseCommand(SessionContext context) : base(context) { }

        protected override OnlineError Run(byte[] parameters, int milliseconds)
        {
            // The drive's answer to this one command request is the job's result, with no retry.
            return context.Exchange(new CommandRequest(parameters));
        }
    }
}
