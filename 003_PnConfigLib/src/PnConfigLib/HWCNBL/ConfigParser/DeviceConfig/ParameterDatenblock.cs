using System;
using System.Collections.Generic;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.ConfigParser.DeviceConfig
{
    /// <summary>
    /// A parameter block read from a buffer: a 4-byte header (block length, data set count) and
    /// the data sets after it, each with an 8-byte header (block length, data length, record
    /// number, identifier), all words big-endian.
    /// </summary>
    public class ParameterDatenblock : IParameterDatenblock
    {
        private readonly byte[] m_Data;
        private readonly List<IDataset> m_Datasets = new List<IDataset>();

        public ParameterDatenblock(byte[] data, int blockOffset, int blockLength, int blockIdentifier)
        {
            m_Data = data;
            BlockOffset = blockOffset;
            BlockLength = blockLength;
            BlockIdentifier = blockIdentifier;

            int count = BufferManager.Read16(data, blockOffset + 2);
            int offset = blockOffset + 4;
            for (int index = 0; index < count; index++)
            {
                var dataset = new Dataset(data, offset);
                m_Datasets.Add(dataset);
                offset += dataset.BlockLength;
            }
        }

        public int BlockLength { get; }

        public int BlockOffset { get; }

        /// <summary>
        /// The identifier the block was read under.
        /// </summary>
        public int BlockIdentifier { get; }

        public IEnumerable<IDataset> Datasets => m_Datasets;

        public byte[] GetCompleteDataBlock()
        {
            return BufferManager.ReadBuffer(m_Data, BlockOffset, BlockLength);
        }

        public byte[] GetData()
        {
            return BufferManager.ReadBuffer(m_Data, BlockOffset + 4, BlockLength - 4);
        }
    }

    /// <summary>
    /// One data set of a parameter block, read in place from the block's buffer.
    /// </summary>
    public class Dataset : IDataset
    {
        public Dataset(byte[] data, int blockOffset)
        {
            Data = data;
            BlockOffset = blockOffset;
        }

        /// <summary>
        /// The whole buffer the data set was read from.
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// Where the data set's header starts in Data.
        /// </summary>
        public int BlockOffset { get; }

        public int BlockLength => BufferManager.Read16(Data, BlockOffset);

        public ushort ParaDS_Len => (ushort)BufferManager.Read16(Data, BlockOffset + 2);

        public uint ParaDS_Nr => (uint)BufferManager.Read16(Data, BlockOffset + 4);

        public byte[] GetCompleteDataBlock()
        {
            return BufferManager.ReadBuffer(Data, BlockOffset, BlockLength);
        }

        public byte[] GetDatasetNetto()
        {
            return BufferManager.ReadBuffer(Data, BlockOffset + 8, ParaDS_Len);
        }
    }
}
