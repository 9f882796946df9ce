using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.OMSPlus.Managed;

namespace App.ParameterBlocks
{
    /// <summary>
    /// One logged-in use of a client session: it runs the session's jobs, keeps the ones still
    /// running (so a disconnect can wait for them) and exchanges each codec's request and response
    /// with the drive. Disposing it ends its use; the client session itself stays open for a
    /// reconnect.
    /// </summary>
    internal sealed class SessionContext : IDisposable
    {
        private readonly ClientSession clientSession;
        private readonly ConcurrentDictionary<int, Task> runningJobs = new ConcurrentDictionary<int, Task>();
        private int nextJob;
        private int nextTag;
        private bool disposed;

        internal SessionContext(ClientSession clientSession)
        {
            this.clientSession = clientSession;
        }

        /// <summary>Usable: not disposed and the transport is up.</summary>
        internal bool IsUsable()
        {
            return !disposed && clientSession.L4Status == L4Statuses.Connected;
        }

        /// <summary>The jobs still running, by job number.</summary>
        internal ConcurrentDictionary<int, Task> RunningJobs()
        {
            return runningJobs;
        }

        internal Task<TResult> Run<TResult>(Func<TResult> job)
        {
            int id = Interlocked.Increment(ref nextJob);
            Task<TResult> task = Task.Run(job);
            runningJobs[id] = task;
            task.ContinueWith(t => runningJobs.TryRemove(id, out _), TaskScheduler.Default);
            return task;
        }

        /// <summary>
        /// Sends the codec's request with the prefix (the session token, if any) and parses the
        /// answer. A lost transport gives an empty answer, which the codec reports as an internal
        /// error.
        /// </summary>
        internal TResult Exchange<TResult>(MessageCodec<TResult> codec, byte[] prefix = null)
        {
            byte[] request = codec.BuildRequest(prefix, (byte)Interlocked.Increment(ref nextTag));
            byte[] response;
            try
            {
                response = clientSession.Exchange(request);
            }
            catch (IOException)
            {
                response = new byte[0];
            }
            return codec.ParseResponse(response);
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
