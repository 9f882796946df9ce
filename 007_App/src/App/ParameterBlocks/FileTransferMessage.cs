using System;
using System.Text;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// One block of a file transfer, on channel 0x50. The payload is u16 operation (1 writes the
    /// block to the drive file, 2 reads one), u32 offset, u16 path byte count, the UTF-8 path, u16
    /// data byte count and the data (a read sends the count it wants and no data). The answer is
    /// u32 file length, u16 data byte count and the data read.
    /// </summary>
    internal class FileTransferMessage : MessageCodec<ReadResult>
    {
        internal const ushort WriteBlock = 1;
        internal const ushort ReadBlock = 2;
        private readonly ushort operation;
        private readonly uint offset;
        private readonly string path;
        private readonly byte[] data;
        private readonly ushort readCount;

        internal FileTransferMessage(ushort operation, string path, uint offset, byte[] data, ushort readCount = 0)
        {
            this.operation = operation;
            this.path = path;
            this.offset = offset;
            this.data = data ?? new byte[0];
            this.readCount = readCount;
        }

        /// <summary>The drive file's length, from the answer.</summary>
        internal uint FileLength { get; private set; }

        protected override byte GetProtocolVersion()
        {
            return 1;
        }

        protected override byte GetChannelFlags()
        {
            return 0x50;
        }

        internal override ReadResult ErrorResult(OnlineError error)
        {
            return new ReadResult(error);
        }

        protected override byte[] BuildPayload()
        {
            byte[] pathBytes = Encoding.UTF8.GetBytes(path);
            byte[] payload = BitConverter.GetBytes(operation);
            AppendBytes(ref payload, BitConverter.GetBytes(offset));
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)pathBytes.Length));
            AppendBytes(ref payload, pathBytes);
            AppendBytes(ref payload, BitConverter.GetBytes(operation == ReadBlock ? readCount : (ushort)data.Length));
            AppendBytes(ref payload, data);
            return payload;
        }

        protected override bool IsAcceptedStatus(byte status)
        {
            return 2 == status;
        }

        protected override ReadResult ParsePayload(byte[] response, int offset)
        {
            if (!TryReadField(response, ref offset, out uint fileLength) || !TryReadField(response, ref offset, out ushort count)
                || count > response.Length - offset)
            {
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            }
            FileLength = fileLength;
            return new ReadResult(response.AsSpan(offset, count).ToArray(), new OnlineError(true));
        }
    }
}
