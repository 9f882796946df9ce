/*
 * Builds one parameter dataset from an 8-byte header followed by payload sub-blocks and optional
 * zero padding. The header holds four words: block length, data length, index and object id, at
 * offsets 0, 2, 4 and 6. ParaDSBlockLength counts header, payload and padding, while ParaDSLength
 * counts payload only. AddParaBlock grows both lengths, but AlignDS grows only the block length.
 * Instances are created empty, from a BlobCreator positioned at a header, or from a record whose
 * first 8 bytes are skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common {
    /// <summary>
    ///     PARM_DataSet_Structure see
    /// </summary>
    internal class ParameterDatasetStruct
    {

        #region Instance Variables (2)

        private byte[] data = new byte[8];

        private IList<byte[]> listSubBlocks = new List<byte[]>();
        #endregion

        #region Constructors (3)

        /// <summary>
        ///     Constructor
        /// </summary>
        public ParameterDatasetStruct() {
            ParaDSBlockLength = 8; //wichtig, der Headerlänge, daher muss head geladen sein, und alle weiteren anderen
        }

        /// <summary>
        ///     Restore from serialized data
        /// </summary>
        public ParameterDatasetStruct(BlobCreator creator) {
            creator.BigEndian = true;
            this.ParaDSBlockLength = (ushort)creator.DeSerializeShort();
            this.ParaDSLength = (ushort)creator.DeSerializeShort();
            this.ParaDSNumber = (ushort)creator.DeSerializeShort();
            this.ParaDSIdentifier = (ushort)creator.DeSerializeShort();
            creator.BigEndian = false;
            // The payload becomes one sub-block, or none when the data length is 0. Any bytes the
            // block length counts beyond the header and payload are then read and dropped to move
            // the reader past the padding. A restored instance's ToByteArray is therefore shorter
            // than its ParaDSBlockLength by that amount.
            if (this.ParaDSLength > 0) this.listSubBlocks.Add(creator.DeSerializeByteArrayOfKnownSize(this.ParaDSLength));
            //read dummy
            if (this.ParaDSBlockLength - 8 > this.ParaDSLength) creator.DeSerializeByteArrayOfKnownSize(this.ParaDSBlockLength - 8 - this.ParaDSLength);
        }

        /// <summary>
        ///     fillData is the (partly?) complete PWS record, we skip the 8 byte header (first 8 bytes)
        /// </summary>
        public ParameterDatasetStruct(byte[] fillData) {
            // The assert runs only in debug builds. An 8-byte input gives an empty payload, while
            // a shorter one makes the copy size negative and throws. The source header bytes are
            // not copied, so index and identifier stay 0. Example: 20 bytes in gives a 12-byte
            // payload, a data length of 12 and a block length of 20.
            Debug.Assert(fillData.Length > 8); //vorne sind 8 bytes header
            this.ParaDSBlockLength = 8;
            int payloadLength = fillData.Length - 8; //vorne sind 8 bytes header

            byte[] copyArr = new byte[payloadLength];
            Array.Copy(fillData, 8, copyArr, 0, payloadLength);
            this.AddParaBlock(copyArr);
        }


        #endregion

        #region Properties (6)

        /// <summary>
        ///     PARM_DataSet_Structure:PARM_DATASET_LEN
        /// </summary>
        public int ParaDSBlockLength
        {
            get { return BufferManager.Read16(data, 0); }
            set { BufferManager.Write16(data, 0, value); }
        }

        
        /// <summary>
        ///     PARM_DataSet_Structure:PARM_DATA_OBJ_ID
        /// </summary>
        public int ParaDSIdentifier
        {
            get { return BufferManager.Read16(data, 6); }
            set { BufferManager.Write16(data, 6, value); }
        }

        /// <summary>
        ///     PARM_DataSet_Structure: PARM_DATA_LEN
        /// </summary>
        public int ParaDSLength
        {
            get { return BufferManager.Read16(data, 2); }
            set { BufferManager.Write16(data, 2, value); }
        }

        /// <summary>
        ///     PARM_DataSet_Structure:PARM_DATA_INDEX
        /// </summary>
        public int ParaDSNumber
        {
            get { return BufferManager.Read16(data, 4); }
            set { BufferManager.Write16(data, 4, value); }
        }

        public int ParamSubBlockCount
        {
            get { return listSubBlocks.Count; }
        }

        public byte[] ToByteArray
        {
            get
            {
                List<byte> ret = new List<byte>();
                ret.AddRange(data);
                foreach (byte[] baby in listSubBlocks)
                {
                    ret.AddRange(baby);
                }
                return ret.ToArray();
            }
        }
        #endregion

        #region Methods (3)

        //append the Byte-Block
        public void AddParaBlock(byte[] param) {
            listSubBlocks.Add(param);
            this.ParaDSLength += param.Length;
            ParaDSBlockLength += param.Length;
        }

        public void AlignDS(int alignmentLength) {
            // Padding brings the block length up to the next multiple of alignmentLength. For
            // example, a block length of 13 with alignment 4 gives 13 % 4 = 1, a pad of 3 and a
            // new length of 16. An already aligned length still appends an empty sub-block, which
            // ParamSubBlockCount counts. An alignmentLength of 0 throws DivideByZeroException.
            int padlen = (ParaDSBlockLength % alignmentLength == 0) ? 0 : alignmentLength - (ParaDSBlockLength % alignmentLength);
            listSubBlocks.Add(new byte[padlen]);
            ParaDSBlockLength += padlen;
        }

        public byte[] GetParaBlock(int idx) {
            // The index runs over payload and padding sub-blocks in the order they were added; an
            // out-of-range index throws.
            return listSubBlocks[idx];
        }

        #endregion

    } //end class
} //end namespace
