using System.Collections.Generic;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common
{
    /// <summary>
    ///     The IR info block (0x0600) of an IO device's connect: the block header, padding, the
    ///     IR data UUID, padding, the number of DFP IOCR entries and the entries.
    /// </summary>
    internal class IRInfoBlockStructPlus
    {
        private readonly byte[] header = new byte[6];

        public IRInfoBlockStructPlus()
        {
            BufferManager.Write16(header, 0, 0x0600);
            BufferManager.Write16(header, 4, 0x0100);
            UpdateBlockLength();
        }

        // the name the callers use
        public IRInfoBlockStructBody irInfoStructBody { get; } = new IRInfoBlockStructBody();

        public byte[] ToByteArray
        {
            get
            {
                var ret = new List<byte>(header);
                ret.AddRange(irInfoStructBody.ToByteArray);
                return ret.ToArray();
            }
        }

        /// <summary>
        ///     The block length: the version word and the body.
        /// </summary>
        public void UpdateBlockLength()
        {
            BufferManager.Write16(header, 2, 2 + irInfoStructBody.ToByteArray.Length);
        }
    }

    /// <summary>
    ///     The body of the IR info block.
    /// </summary>
    internal class IRInfoBlockStructBody
    {
        private readonly List<DfpIocrEntryStruct> m_Entries = new List<DfpIocrEntryStruct>();

        public byte[] IRDataUUID { get; set; } = new byte[16];

        public void AddDfpIocrEntry(DfpIocrEntryStruct entry)
        {
            m_Entries.Add(entry);
        }

        public byte[] ToByteArray
        {
            get
            {
                var data = new byte[2 + 16 + 2 + 2];
                BufferManager.WriteBuffer(data, 2, IRDataUUID ?? new byte[16], System.Math.Min(16, (IRDataUUID ?? new byte[16]).Length));
                BufferManager.Write16(data, 20, m_Entries.Count);
                var ret = new List<byte>(data);
                foreach (DfpIocrEntryStruct entry in m_Entries)
                {
                    ret.AddRange(entry.ToByteArray);
                }

                return ret.ToArray();
            }
        }
    }
}
