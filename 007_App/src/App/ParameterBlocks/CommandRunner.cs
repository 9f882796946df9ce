using System.Collections.Generic;
using System.Threading;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// One command channel of a session. Connect opens it (command 0x1000; the drive gives the
    /// channel's sequence number), then SendCommand runs one command at a time on it and polls
    /// (0x8000) while the drive reports the command pending. A runner is suspended while its
    /// command runs, so the session picks or opens another one.
    /// </summary>
    internal sealed class CommandRunner
    {
        private const ushort OpenChannel = 0x1000;
        private const uint Address = 0;
        private const int PollInterval = 50;
        private readonly SessionConnection connection;
        private readonly object gate = new object();
        private byte sequence;
        private byte depth;
        private volatile bool isSuspended;

        internal CommandRunner(SessionConnection connection)
        {
            this.connection = connection;
        }

        internal bool IsSuspended => isSuspended;

        internal byte Sequence()
        {
            return sequence;
        }

        internal void SetSequence(byte value)
        {
            sequence = value;
        }

        /// <summary>Counts the commands of this channel; the drive echoes it with each answer.</summary>
        internal byte Depth()
        {
            return depth;
        }

        internal CCICmdResult Connect()
        {
            return SendCommand(OpenChannel, new List<uint>(), CancellationToken.None);
        }

        internal CCICmdResult SendCommand(uint agCode, List<uint> args, CancellationToken cancellationToken)
        {
            lock (gate)
            {
                isSuspended = true;
                try
                {
                    depth++;
                    CciCommandMessage message = new CciCommandMessage(this, (ushort)agCode, Address, args);
                    CCICmdResult result = Exchange(message);
                    while (result == null)
                    {
                        if (cancellationToken.IsCancellationRequested)
                            return new CCICmdResult(eCCIErrorType.E_JOBCANCELED_ERROR);
                        Thread.Sleep(PollInterval);
                        result = Exchange(message.WithResponseFlag());
                    }
                    return result;
                }
                finally
                {
                    isSuspended = false;
                }
            }
        }

        /// <summary>Waits until the command running on this channel, if any, has ended; true when the channel is free.</summary>
        internal bool TryRunCommand()
        {
            lock (gate)
            {
                return !isSuspended;
            }
        }

        private CCICmdResult Exchange(CciCommandMessage message)
        {
            SessionContext context = connection.Session;
            return context == null
                ? new CCICmdResult(eCCIErrorType.E_CONNECTION_ERROR, OnlineError.FromInternalError(eInternalErrorType.E_NO_CONNECTION))
                : context.Exchange(message, connection.SessionToken);
        }
    }
}
