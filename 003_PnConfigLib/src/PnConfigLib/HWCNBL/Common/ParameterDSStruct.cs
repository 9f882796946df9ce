/*
 * Builds a parameter data record as an 8-byte header followed by raw sub-blocks appended in call
 * order. The header holds type, length, version and reserve words at offsets 0, 2, 4 and 6.
 * AddSubblock keeps the length word in step with the appended bytes. ToByteArray concatenates the
 * header and sub-blocks into a new array on each call.
 */
using System.Collections.Generic;

using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common
{
    /// <summary>
    ///     Struktur ParameterDatenSatz-ParameterDatenHeader
    /// </summary>
    internal class ParameterDSStruct
    {
        #region Instance Variables (2)

        private readonly IList<byte[]> listSubBlocks = new List<byte[]>();
        protected byte[] header = new byte[8];

        #endregion

        #region Constructors (1)

        /// <summary>
        ///     Constructor
        /// </summary>
        public ParameterDSStruct()
        {
            // The length counts only the bytes after the length word, so it starts at 4 for the
            // version and reserve words, and the output size is 4 + ParaBlockLength.
            ParaBlockLength = 4; //so as der standard. 
        }

        #endregion

        #region Properties (5)

        /// <summary>
        ///     ParameterDatenSatz PARA_Layer_Length
        /// </summary>
        public int ParaBlockLength
        {
            get { return BufferManager.Read16(header, 2); }
            set { BufferManager.Write16(header, 2, value); }
        }

        /// <summary>
        ///     ParameterDatenSatz PARA_Layer_Reserve
        /// </summary>
        public int ParaBlockReserve
        {
            get { return BufferManager.Read16(header, 6); }
            set { BufferManager.Write16(header, 6, value); }
        }

        /// <summary>
        ///     ParameterDatenSatz PARA_Layer_Type
        /// </summary>
        public int ParaBlockType
        {
            get { return BufferManager.Read16(header, 0); }
            set { BufferManager.Write16(header, 0, value); }
        }

        /// <summary>
        ///     ParameterDatenSatz PARA_Layer_Version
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
            // The array is stored by reference, and its length is counted at this moment. Later
            // changes to its contents therefore show up in ToByteArray but not in the length.
            // Example: one 10-byte sub-block raises the length from 4 to 14, and ToByteArray then
            // returns 4 + 14 = 18 bytes.
            listSubBlocks.Add(param);
            ParaBlockLength += param.Length;
        }

        #endregion
    } //end class
} //end namespace
