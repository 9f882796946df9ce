/*
 * Builds a parameter segment as a 6-byte header followed by raw sub-blocks appended in call order.
 * The header holds type, length and version words at offsets 0, 2 and 4. AddSubblock grows the
 * length word, and ToByteArray concatenates everything into a new array.
 */
using System.Collections.Generic;

using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common {
    /// <summary>
    ///     ParameterDatenSatz-Sub-Header
    /// </summary>
    internal class ParameterDSSubBlockStruct
    {
        #region Instance Variables (2)

        private readonly IList<byte[]> listSubBlocks = new List<byte[]>();
        protected byte[] header = new byte[6];

        #endregion

        #region Constructors (1)

        /// <summary>
        ///     Constructor
        /// </summary>
        public ParameterDSSubBlockStruct()
        {
            // The length counts only the bytes after the length word, so it starts at 2 for the
            // version word.
            ParaBlockLength = 2;
        }

        #endregion

        #region Properties (4)

        /// <summary>
        ///     ParameterDatenSatz PARA_SEG_Length
        /// </summary>
        public int ParaBlockLength
        {
            get { return BufferManager.Read16(header, 2); }
            set { BufferManager.Write16(header, 2, value); }
        }

        /// <summary>
        ///     ParameterDatenSatz PARA_SEG_Type
        /// </summary>
        public int ParaBlockType
        {
            get { return BufferManager.Read16(header, 0); }
            set { BufferManager.Write16(header, 0, value); }
        }

        /// <summary>
        ///     ParameterDatenSatz PARA_SEG_Version
        /// </summary>
        public int ParaBlockVersion
        {
            get { return BufferManager.Read16(header, 4); }
            set { BufferManager.Write16(header, 4, value); }
        }

        public virtual byte[] ToByteArray
        {
            get
            {
                List<byte> ret = new List<byte>();
                ret.AddRange(header);
                foreach (byte[] baby in listSubBlocks)
                {
                    ret.AddRange(baby);
                }
                return ret.ToArray();
            }
        }

        #endregion

        #region Methods (1)

        public void AddSubblock(byte[] param)
        {
            listSubBlocks.Add(param);
            // The length grows by the array's size at call time, and the array itself is kept by
            // reference. Example: adding 6 bytes raises the length from 2 to 8, and ToByteArray
            // yields 6 + 6 = 12 bytes.
            ParaBlockLength += param.Length;
        }

        #endregion
    } //end class
} //end namespace
