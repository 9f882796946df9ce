/*
 * Defines one parameter dataset inside a slot block as a header byte array plus a padded payload
 * byte array. Short (6-byte) and long (8-byte) header variants place the index, length and
 * creation-id fields at different offsets and widths. Both variants parse the same way: they read
 * index and length from the source header, follow the header's byte-1 offset to the payload, then
 * store a padded copy through SetDataset. ParameterSlotBlockStruct sizes and places datasets using
 * HeaderLength, TotalLength and NettoLength, and writes ParaDSOffset back when serializing.
 */
using System;

using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common {
    /// <summary>
    ///     ParameterDatenSatz
    /// </summary>
    internal abstract class ParameterSlotDatasetStruct
    {
        #region Instance Variables (4)

        protected byte[] m_headerByteArray;
        /// <summary>
        /// Null until SetDataset or Parse runs, so NettoLength and TotalLength cannot be read
        /// before then.
        /// </summary>
        protected byte[] m_nettoDataByteArray;

        #endregion

        #region Properties (7)

        /// <summary>
        ///     ParameterDatenSatz HeaderLänge
        /// </summary>
        public abstract int HeaderLength { get; }

        public abstract int ParaDSNumber { get; set; }

        public abstract int ParaDSLength { get; set; }

        public abstract int ParaDSErstellungsKennung { get; set; }

        #endregion

        #region Methods (3)

        #region Public Methods

        //parst Header und Netto-Daten
        public abstract void Parse(byte[] parameterSlotDatasetData, int headerOffset);

        #endregion Public Methods

        #region Protected Methods

        protected ParameterSlotDatasetStruct(int headerLength)
        {
            // The header length passed by the subclass fixes the size of the header array that all
            // field offsets address.
            m_headerByteArray = new byte[headerLength];
        }

        /// <summary>
        ///     ParameterDatensatz und zugehörige Länge anhängen
        /// </summary>
        public void SetDataset(byte[] nettoData, int datasetNumber)
        {
            // The copy is extended by BufferManager.Alignment's result for a 4-byte alignment, and
            // the extra bytes stay zero. ParaDSLength records the unpadded length, while
            // NettoLength reports the padded one.
            int paddedLen = nettoData.Length + BufferManager.Alignment(nettoData.Length, 4);
            m_nettoDataByteArray = new byte[paddedLen];
            Array.Copy(nettoData, m_nettoDataByteArray, nettoData.Length);

            // Länge und Nummer rein
            ParaDSLength = nettoData.Length;
            ParaDSNumber = datasetNumber;
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        ///     use this method for header + daten
        /// </summary>
        protected void ParseNettoData(byte[] parameterSlotDatasetData, int headerOffset, int nettoDsLen, int nettoDsNum)
        {
            // The offset in header byte 1 counts from the start of the array passed in, which in
            // slot block parsing is the whole block rather than the dataset header. Only index and
            // length come from the source header. The new header's other bytes, including
            // ParaDSErstellungsKennung and ParaDSOffset, stay 0 until set.
            byte[] nettoData = new byte[nettoDsLen];
            int offset = BufferManager.Read8(parameterSlotDatasetData, headerOffset + 1);
            Array.Copy(parameterSlotDatasetData, offset, nettoData, 0, nettoDsLen);
            SetDataset(nettoData, nettoDsNum);
        }

        #endregion Private Methods

        #endregion Methods

        public int ParaDSOffset
        {
            get { return BufferManager.Read8(m_headerByteArray, 1); }
            set { BufferManager.Write8(m_headerByteArray, 1, value); }
        }

        public int NettoLength
        {
            get { return m_nettoDataByteArray.Length; }
        }

        public int TotalLength
        {
            // Header plus padded payload; the slot block parser advances by this amount.
            get { return m_headerByteArray.Length + m_nettoDataByteArray.Length; }
        }

        public byte[] HeaderByteArray
        {
            get { return m_headerByteArray; }
        }

        public byte[] NettoDataByteArray
        {
            get { return m_nettoDataByteArray; }
        }

    }

    /// <summary>
    ///     ParameterDatenSatz Version mit kurzem Header (6 Bytes)
    /// </summary>
    internal class ParameterSlotDatasetStructShort : ParameterSlotDatasetStruct
    {
        #region Constants (1)
        private const int c_headerLength = 6;
        #endregion
        #region Constructors (1)

        public ParameterSlotDatasetStructShort() : base(c_headerLength)
        {
        }

        /// <summary>
        /// Returns the same value as c_headerLength, which sized the header array through the base
        /// constructor.
        /// </summary>
        public override int HeaderLength
        {
            get { return 6; }
        }

        #endregion
        #region Properties (3)

        public override int ParaDSNumber
        {
            get { return BufferManager.Read8(m_headerByteArray, 2); }
            set { BufferManager.Write8(m_headerByteArray, 2, value); }
        }

        /// <summary>
        /// Stored in one byte, so the short variant records lengths from 0 to 255.
        /// </summary>
        public override int ParaDSLength
        {
            get { return BufferManager.Read8(m_headerByteArray, 3); }
            set { BufferManager.Write8(m_headerByteArray, 3, value); }
        }

        public override int ParaDSErstellungsKennung
        {
            get { return BufferManager.Read8(m_headerByteArray, 5); }
            set { BufferManager.Write8(m_headerByteArray, 5, value); }
        }
        #endregion
        #region Methods (1)

        public override void Parse(byte[] parameterSlotDatasetData, int headerOffset)
        {
            int dsNum = BufferManager.Read8(parameterSlotDatasetData, headerOffset + 2);
            int nettoLen = BufferManager.Read8(parameterSlotDatasetData, headerOffset + 3);
            ParseNettoData(parameterSlotDatasetData, headerOffset, nettoLen, dsNum);
        }

        #endregion
    }

    /// <summary>
    ///     ParameterDatenSatz Version mit langem Header (8 Bytes)
    /// </summary>
    internal class ParameterSlotDatasetStructLong : ParameterSlotDatasetStruct
    {
        #region Constants (1)
        private const int c_headerLength = 8;
        #endregion
        #region Constructors (1)

        public ParameterSlotDatasetStructLong() : base(c_headerLength)
        {
        }

        public override int HeaderLength
        {
            get { return 8; }
        }

        #endregion
        #region Properties (3)

        public override int ParaDSNumber
        {
            get { return BufferManager.Read16(m_headerByteArray, 2); }
            set { BufferManager.Write16(m_headerByteArray, 2, value); }
        }

        public override int ParaDSLength
        {
            get { return BufferManager.Read16(m_headerByteArray, 4); }
            set { BufferManager.Write16(m_headerByteArray, 4, value); }
        }

        public override int ParaDSErstellungsKennung
        {
            get { return BufferManager.Read8(m_headerByteArray, 7); }
            set { BufferManager.Write8(m_headerByteArray, 7, value); }
        }
        #endregion
        #region Methods (1)

        public override void Parse(byte[] parameterSlotDatasetData, int headerOffset)
        {
            // The long variant reads index and length as 16-bit words at offsets 2 and 4, so its
            // fields can hold values beyond the one-byte range of the short variant.
            int dsNum = BufferManager.Read16(parameterSlotDatasetData, headerOffset + 2);
            int nettoLen = BufferManager.Read16(parameterSlotDatasetData, headerOffset + 4);
            ParseNettoData(parameterSlotDatasetData, headerOffset, nettoLen, dsNum);
        }

        #endregion
    }
}
