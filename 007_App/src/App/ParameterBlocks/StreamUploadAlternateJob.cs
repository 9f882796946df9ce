using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Reporting;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>Reads a file of the drive, block by block, into a stream, which is left at position 0.</summary>
    internal sealed class StreamUploadAlternateJob
    {
        private readonly SessionContext context;

        internal StreamUploadAlternateJob(SessionContext context)
        {
            this.context = context;
        }

        internal Task<OnlineError> RunAsync(MemoryStream destination, string devicePath, CancellationToken token, IProgress progress)
        {
            return context.Run(() =>
            {
                MonotonicProgress report = new MonotonicProgress(progress);
                uint offset = 0;
                FileTransferMessage message;
                do
                {
                    token.ThrowIfCancellationRequested();
                    // Asks for up to BlockSize bytes from the current offset. The message's
                    // FileLength after the exchange bounds the loop.
                    message = new FileTransferMessage(FileTransferMessage.ReadBlock, devicePath, offset, null, StreamUploadJob.BlockSize);
                    ReadResult result = context.Exchange(message);
                    if (!result.Error.Succeeded)
                        return result.Error;
                    destination.Write(result.Data, 0, result.Data.Length);
                    offset += (uint)result.Data.Length;
                    // 100L keeps offset times 100 in long, and Math.Max avoids dividing by a zero
                    // length. For example, 8192 of 32768 bytes gives 25.
                    report.Update((byte)(100L * offset / Math.Max(1, message.FileLength)));
                    // An empty block ends the read even if FileLength has not been reached.
                    if (result.Data.Length == 0)
                        break;
                }
                while (offset < message.FileLength);
                // Rewound so the caller reads the content from the start.
                destination.Position = 0;
                return new OnlineError(true);
            });
        }
    }
}
