using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Reporting;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>Writes a stream's whole content to a file on the drive, block by block.</summary>
    internal sealed class StreamUploadJob
    {
        /// <summary>
        /// Bytes per transfer message. The alternate read job asks for blocks of the same size.
        /// </summary>
        internal const int BlockSize = 8192;
        private readonly SessionContext context;

        internal StreamUploadJob(SessionContext context)
        {
            this.context = context;
        }

        internal Task<OnlineError> RunAsync(MemoryStream source, string devicePath, CancellationToken token, IProgress progress)
        {
            return context.Run(() =>
            {
                byte[] content = source.ToArray();
                MonotonicProgress report = new MonotonicProgress(progress);
                int offset = 0;
                // Because this is a do-while, an empty stream still sends one zero-length write.
                do
                {
                    token.ThrowIfCancellationRequested();
                    // The last block takes the remainder, so 20000 bytes go out as 8192, 8192 and
                    // 3616.
                    int count = Math.Min(BlockSize, content.Length - offset);
                    ReadResult result = context.Exchange(new FileTransferMessage(FileTransferMessage.WriteBlock, devicePath, (uint)offset, content.AsSpan(offset, count).ToArray()));
                    if (!result.Error.Succeeded)
                        return result.Error;
                    offset += count;
                    // 100L keeps the product in long, and Math.Max stops a zero length from
                    // dividing by zero.
                    report.Update((byte)(100L * offset / Math.Max(1, content.Length)));
                }
                while (offset < content.Length);
                return new OnlineError(true);
            });
        }
    }
}
