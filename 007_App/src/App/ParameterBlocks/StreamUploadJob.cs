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
        internal const int BlockSize = 8192;
        private readonly SessionContext context;

        internal StreamUploadJob(SessionContext context)
        {
            this.context = context;
        }

        internal Task<OnlineError> jo(MemoryStream source, string devicePath, CancellationToken token, IProgress progress)
        {
            return context.Run(() =>
            {
                byte[] content = source.ToArray();
                MonotonicProgress report = new MonotonicProgress(progress);
                int offset = 0;
                do
                {
                    token.ThrowIfCancellationRequested();
                    int count = Math.Min(BlockSize, content.Length - offset);
                    ReadResult result = context.Exchange(new FileTransferMessage(FileTransferMessage.WriteBlock, devicePath, (uint)offset, content.AsSpan(offset, count).ToArray()));
                    if (!result.Error.Succeeded)
                        return result.Error;
                    offset += count;
                    report.Update((byte)(100L * offset / Math.Max(1, content.Length)));
                }
                while (offset < content.Length);
                return new OnlineError(true);
            });
        }
    }

    /// <summary>Reads a file of the drive, block by block, into a stream, which is left at position 0.</summary>
    internal sealed class StreamUploadAlternateJob
    {
        private readonly SessionContext context;

        internal StreamUploadAlternateJob(SessionContext context)
        {
            this.context = context;
        }

        internal Task<OnlineError> jo(MemoryStream destination, string devicePath, CancellationToken token, IProgress progress)
        {
            return context.Run(() =>
            {
                MonotonicProgress report = new MonotonicProgress(progress);
                uint offset = 0;
                FileTransferMessage message;
                do
                {
                    token.ThrowIfCancellationRequested();
                    message = new FileTransferMessage(FileTransferMessage.ReadBlock, devicePath, offset, null, StreamUploadJob.BlockSize);
                    ReadResult result = context.Exchange(message);
                    if (!result.Error.Succeeded)
                        return result.Error;
                    destination.Write(result.Data, 0, result.Data.Length);
                    offset += (uint)result.Data.Length;
                    report.Update((byte)(100L * offset / Math.Max(1, message.FileLength)));
                    if (result.Data.Length == 0)
                        break;
                }
                while (offset < message.FileLength);
                destination.Position = 0;
                return new OnlineError(true);
            });
        }
    }
}
