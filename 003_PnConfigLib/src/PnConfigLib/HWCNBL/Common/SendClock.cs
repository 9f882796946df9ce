using PnConfigLib.HWCNBL.AdapterFramework.Utilities;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common
{
    /// <summary>
    ///     The send clock block (0x3020): the block header, the send clock factor, the send clock
    ///     properties and the length of extra data, one word each.
    /// </summary>
    internal class SendClock
    {
        private readonly byte[] data = new byte[12];

        public SendClock()
        {
            BufferManager.Write16(data, 0, DataRecords.BlockTypes.SendClock);
            BufferManager.Write16(data, 4, 0x0100);
            ParaBlockLength = 8;
        }

        public int ParaBlockLength
        {
            get { return BufferManager.Read16(data, 2); }
            set { BufferManager.Write16(data, 2, value); }
        }

        public int SendClockFactor
        {
            get { return BufferManager.Read16(data, 6); }
            set { BufferManager.Write16(data, 6, value); }
        }

        public int SendClockProperties
        {
            get { return BufferManager.Read16(data, 8); }
            set { BufferManager.Write16(data, 8, value); }
        }

        public int ExtraDataLength
        {
            get { return BufferManager.Read16(data, 10); }
            set { BufferManager.Write16(data, 10, value); }
        }

        public byte[] ToByteArray => (byte[])data.Clone();
    }
}
