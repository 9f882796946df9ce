using System.Collections.Generic;
using System.Linq;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common
{
    /// <summary>
    ///     The IR info block of an IO device's application relation: block type 0x0109, its
    ///     length (the bytes after type and length), version 1.0, then the body.
    /// </summary>
    internal class IRInfoBlockStructPlus
    {
        private const int s_BlockType = 0x0109;

        private int m_BlockLength;

        public IRInfoBlockStructBody irInfoStructBody { get; } = new IRInfoBlockStructBody();

        public void UpdateBlockLength()
        {
            m_BlockLength = 2 + irInfoStructBody.ToByteArray.Length;
        }

        public byte[] ToByteArray
        {
            get
            {
                byte[] body = irInfoStructBody.ToByteArray;
                var data = new byte[6 + body.Length];
                BufferManager.Write16(data, 0, s_BlockType);
                BufferManager.Write16(data, 2, m_BlockLength);
                data[4] = 1;
                BufferManager.WriteBuffer(data, 6, body, body.Length);
                return data;
            }
        }
    }

    /// <summary>
    ///     The body of the IR info block: two padding bytes, the IR data UUID (16 bytes, zero
    ///     when the device has none), two padding bytes, the number of IOCR entries, then each
    ///     DFP IOCR entry (8 bytes).
    /// </summary>
    internal class IRInfoBlockStructBody
    {
        private readonly List<DfpIocrEntryStruct> m_DfpIocrEntries = new List<DfpIocrEntryStruct>();

        public byte[] IRDataUUID { get; set; }

        public void AddDfpIocrEntry(DfpIocrEntryStruct entry)
        {
            m_DfpIocrEntries.Add(entry);
        }

        public byte[] ToByteArray
        {
            get
            {
                var data = new byte[22 + 8 * m_DfpIocrEntries.Count];
                if (IRDataUUID != null)
                {
                    BufferManager.WriteBuffer(data, 2, IRDataUUID, System.Math.Min(16, IRDataUUID.Length));
                }

                BufferManager.Write16(data, 20, m_DfpIocrEntries.Count);
                foreach ((DfpIocrEntryStruct entry, int index) in m_DfpIocrEntries.Select((entry, index) => (entry, index)))
                {
                    BufferManager.WriteBuffer(data, 22 + 8 * index, entry.ToByteArray, 8);
                }

                return data;
            }
        }
    }
}
