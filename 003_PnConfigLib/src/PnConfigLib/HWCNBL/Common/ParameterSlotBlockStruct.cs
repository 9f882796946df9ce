/*
 * Packs a slot's parameter datasets behind a 6-byte header. In that header, the low bits of byte 1
 * hold the transfer attribute, byte 3 the dataset count and bytes 4–5 the module type. All dataset
 * headers sit back to back after the block header, followed by all padded payloads. Each dataset
 * header points to its payload through its ParaDSOffset byte. Parsing walks this layout with short
 * or long dataset headers, and ToByteArray rebuilds it and rewrites every offset.
 */
using System;
using System.Collections.Generic;

using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common {
    /// <summary>
    ///     PARAMETER_SLOTBLOCK
    /// </summary>
    internal class ParameterSlotBlockStruct
    {
        #region Constants (1)

        private const int HeaderLength = 6;

        #endregion
        #region Instance Variables (2)

        private readonly byte[] m_header;

        /// <summary>
        /// Running size of the serialized block: the header plus each dataset's TotalLength.
        /// </summary>
        private int m_totalLength;

        #endregion

        #region Constructors (2)

        /// <summary>
        ///     Create empty instance
        /// </summary>
        public ParameterSlotBlockStruct()
        {
            m_header = new byte[HeaderLength];
            Datasets = new List<ParameterSlotDatasetStruct>();
            ParamBlockCount = 0;
            m_totalLength = HeaderLength;
        }

        /// <summary>
        ///     Create instance from byte array
        /// </summary>
        public ParameterSlotBlockStruct(byte[] parameterSlotBlockData, bool useLongHeader = false) : this()
        {

            // Sanity checks
            if (parameterSlotBlockData == null || parameterSlotBlockData.Length < HeaderLength) 
                return;

            // Decode header
            Array.Copy(parameterSlotBlockData, 0, m_header, 0, HeaderLength);
            // Null or too-short input has already returned, leaving the empty instance from
            // this(). The count is reset after the header copy because AddDataset increments it
            // once for each parsed dataset.
            ParamBlockCount = 0;

            // Decode blocks
            int dsHeaderOffset = HeaderLength;
            // Two cursors drive the loop. dsHeaderOffset steps through the consecutive dataset
            // headers, while i only counts consumed bytes (header plus padded payload) to decide
            // when to stop. The payload itself is located through each header's offset byte.
            for (int i = HeaderLength; i < parameterSlotBlockData.Length; )
            {
                ParameterSlotDatasetStruct ds;
                if (!useLongHeader)
                {
                    ds = new ParameterSlotDatasetStructShort();
                }
                else
                {
                    ds = new ParameterSlotDatasetStructLong();
                }
                ds.Parse(parameterSlotBlockData, dsHeaderOffset);
                AddDataset(ds);
                dsHeaderOffset += ds.HeaderLength;
                i += ds.TotalLength;
            }
        }

        #endregion

        #region Properties (5)

        /// <summary>
        ///     List of datasets
        /// </summary>
        public IList<ParameterSlotDatasetStruct> Datasets { get; }

        /// <summary>
        ///     Empty: HW_model
        ///     Exist: PLACEHOLDER
        /// </summary>
        public int ModuleType
        {
            get { return BufferManager.Read16(m_header, 4); }
            set { BufferManager.Write16(m_header, 4, value); }
        }

        /// <summary>
        ///     Number of parameter data sets
        /// </summary>
        public int ParamBlockCount
        {
            get { return BufferManager.Read8(m_header, 3); }
            set { BufferManager.Write8(m_header, 3, value); }
        }

        /// <summary>
        ///     Transfer attribute
        /// </summary>
        public int TransferAttribute
        {
            get { return BufferManager.ReadBitfieldBased8(m_header, 1, 0, 4); }
            set { BufferManager.WriteBitfieldBased8(m_header, 1, 0, 4, value); }
        }
        #endregion

        #region Methods (2)

        public void AddDataset(ParameterSlotDatasetStruct dataset)
        {
            ParamBlockCount++;
            Datasets.Add(dataset);
            m_totalLength += dataset.TotalLength;
        }

        public byte[] ToByteArray()
        {
            byte[] retVal = new byte[m_totalLength];
            Array.Copy(m_header, retVal, HeaderLength);
            if (Datasets.Count > 0)
            {
                // Payloads start after the block header and all dataset headers, sized by the
                // first dataset's header length, so every dataset must use the same header
                // variant. Example: two short datasets with NettoLength 8 and 12 get offsets 6 + 2
                // × 6 = 18 and 26, and the array ends at 26 + 12 = 38.
                int off = HeaderLength + Datasets.Count * Datasets[0].HeaderLength;
                for (int i = 0; i < Datasets.Count; i++)
                {
                    ParameterSlotDatasetStruct ds = Datasets[i];
                    // The offset is written into the dataset's own header, so serializing changes
                    // the datasets; it is stored in a single byte.
                    ds.ParaDSOffset = off;
                    Array.Copy(ds.HeaderByteArray, 0, retVal, HeaderLength + i * ds.HeaderLength, ds.HeaderLength);
                    Array.Copy(ds.NettoDataByteArray, 0, retVal, off, ds.NettoLength);
                    off += ds.NettoLength;
                }
            }
            return retVal;
        }
        #endregion
    }
}
