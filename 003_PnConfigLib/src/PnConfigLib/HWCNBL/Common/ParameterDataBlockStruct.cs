/*
 * Assembles a parameter data block from a header and a list of datasets. The header holds a total
 * length word and a dataset count word, optionally followed by an 8-byte PrmID. After the header
 * come the serialized bytes of each ParameterDatasetStruct in list order. Datasets are added at
 * the end or at the front, and each add bumps the count and adds the dataset's ParaDSBlockLength
 * to the length. The restore constructor reads the short header big-endian from a BlobCreator and
 * hands the same reader to ParameterDatasetStruct for each dataset, so the blob is consumed
 * strictly in sequence.
 */
using System.Collections.Generic;

using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common {
    /// <summary>
    ///     PARM_DataBlock_Structure see
    /// </summary>
    internal class ParameterDataBlockStruct
    {

        #region Instance Variables (12)
        private readonly byte[] data;
        private readonly bool m_HasPrmId;
        private readonly IList<ParameterDatasetStruct> listSubBlocks = new List<ParameterDatasetStruct>();
        #endregion

        #region Constructors (3)

        /// <summary>
        ///     Constructor
        /// </summary>
        //empty short fassung, no prmid!
        public ParameterDataBlockStruct() : this(false) {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public ParameterDataBlockStruct(bool hasPrmID) {
            m_HasPrmId = hasPrmID;
            // Unlike the parameter record types, this length includes the header itself: 4 bytes
            // without a PrmID and 12 with one.
            if (hasPrmID) {
                data = new byte[12];
                BlockLength = 12;
            } else {
                data = new byte[4];
                BlockLength = 4;
            }
        }

        /// <summary>
        ///     Restore from serialized data
        /// </summary>
        public ParameterDataBlockStruct(byte[] _data) {

            // A restored block uses the short 4-byte header, so PrmID returns null, and the length
            // and count are taken from the blob as they are.
            this.m_HasPrmId = false;
            this.data = new byte[4];
            BlobCreator creator = new BlobCreator(_data);
            creator.BigEndian = true;
            this.BlockLength = creator.DeSerializeShort();
            this.ParamBlockCount = creator.DeSerializeShort();
            // Each dataset constructor switches the reader to big-endian for its own header and
            // back again afterward.
            creator.BigEndian = false;
            // The count read from the blob drives the loop. Datasets are added to the list
            // directly, not through AddParamDSBlock, so the count and length are not incremented a
            // second time.
            for (int i = 0; i < this.ParamBlockCount; i++) {
                this.listSubBlocks.Add(new ParameterDatasetStruct(creator));
            }
        }
        #endregion

        #region Properties (5)

        /// <summary>
        ///     REQUEST_DATA_PART_PLUG_CONFIG_LEN
        /// </summary>
        public int BlockLength
        {
            get { return BufferManager.Read16(data, 0); }
            set { BufferManager.Write16(data, 0, value); }
        }

        /// <summary>
        ///     PLUG_CONFIG_LEN
        /// </summary>
        public int ParamBlockCount
        {
            get { return BufferManager.Read16(data, 2); }
            set { BufferManager.Write16(data, 2, value); }
        }

        
        /// <summary>
        ///     REQUEST_DATA_PART_PRM_ID / CONTINUE_DATA_PART_STATIC_PARA_LOCATION
        /// </summary>
        public byte[] PrmID
        {
            // Only 12-byte blocks carry a PrmID; on a short block the getter returns null and the
            // setter ignores the value.
            get { return m_HasPrmId ? BufferManager.ReadBuffer(data, 4, 8) : null; }
            set { if (m_HasPrmId) BufferManager.WriteBuffer(data, 4, value, 8); }
        }


        public byte[] ToByteArray
        {
            get
            {
                List<byte> ret = new List<byte>();
                ret.AddRange(data);
                foreach (ParameterDatasetStruct paramBlock in listSubBlocks)
                {
                    ret.AddRange(paramBlock.ToByteArray);
                }
                return ret.ToArray();
            }
        }

        /// <summary>
        /// Returns the databytes of all paramdatasets without BlockLength and ParamBlockCount
        /// </summary>
        public byte[] ToByteArrayNetto
        {
            // Same as ToByteArray minus the 4- or 12-byte header, so any PrmID is dropped as well.
            get
            {
                List<byte> ret = new List<byte>();
                foreach (ParameterDatasetStruct paramBlock in listSubBlocks)
                {
                    ret.AddRange(paramBlock.ToByteArray);
                }
                return ret.ToArray();
            }
        }

        #endregion

        #region Methods (3)

        /// <summary>
        /// Add PARM_DataSet_Structure -> PARM_DataBlock_Structure see
        /// </summary>
        /// <param name="param"></param>
        public void AddFirstParamDSBlock(ParameterDatasetStruct param) {
            listSubBlocks.Insert(0, param);
            ParamBlockCount++;
            // The dataset's block length is read once, here. Growing or aligning that dataset
            // afterwards leaves this total unchanged, so finish each dataset before adding it.
            BlockLength += param.ParaDSBlockLength;
        }

        /// <summary>
        /// Add PARM_DataSet_Structure -> PARM_DataBlock_Structure see
        /// </summary>
        /// <param name="param"></param>
        public void AddParamDSBlock(ParameterDatasetStruct param) {
            listSubBlocks.Add(param);
            ParamBlockCount++;
            BlockLength += param.ParaDSBlockLength;
        }

        /// <summary>
        /// Get a dataset (@index)
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public ParameterDatasetStruct GetParamDataset(int idx) {
            return listSubBlocks[idx];
        }

        #endregion

    } //end class
} //end namespace
