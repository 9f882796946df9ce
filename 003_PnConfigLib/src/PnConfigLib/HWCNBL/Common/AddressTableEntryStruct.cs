/*
 * Wraps one fixed 44-byte address table entry and exposes its fields as typed properties that read
 * and write straight into ToByteArray through BufferManager at fixed offsets. The default
 * constructor builds a fresh entry with the length word set to 44 and byte 23 set to 255. The
 * byte-array constructor adopts a caller-built block as it is, so edits through the properties
 * land in the caller's array. The filled block leaves the object either through ToByteArray or
 * through CopyData into a caller buffer.
 */
using System;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common {

    class AddressTableEntryStruct {
        /// <summary>
        /// Fields left unset stay zero, since a new byte array starts zeroed.
        /// </summary>
        public AddressTableEntryStruct() {
            //Block-Länge
            ToByteArray = new byte[44];
            BlockLength = 44;

            // Byte 23 has no property of its own here; only this constructor sets it.
            ToByteArray[23] = 255;
        }

        /// <summary>
        /// Zum Parsen aus manuell gebauten ByteArrays
        /// </summary>
        /// <param name="dataBlock"></param>
        public AddressTableEntryStruct(byte[] dataBlock) {
            // The array is kept by reference, not copied, and its length is not checked, although
            // the properties reach up to byte 43.
            ToByteArray = dataBlock;
        }

        /// <summary>
        /// Spans bytes 30 to 33, and byte 33 also holds LogicalBaseAddress (bit 0) and
        /// ConfigDistribution (bit 1). Setting AddressFlags rewrites those bits too, so set the bit
        /// properties after it or they are lost.
        /// </summary>
        public uint AddressFlags
        {
            get { return BufferManager.Read32(ToByteArray, 30); }
            set { BufferManager.Write32(ToByteArray, 30, value); }
        }

        public int AlarmOBNr
        {
            get { return BufferManager.Read8(ToByteArray, 24); }
            set { BufferManager.Write8(ToByteArray, 24, value); }
        }

        /// <summary>
        /// SetAPIV100 writes bytes 38–41 and SetIOCSReferenceV100 writes bytes 40–41. The V102 pair
        /// swaps the positions, with the API at 40–43 and the IOCS reference at 38–39. Both
        /// versions share bytes 38–43, so an entry carries one version's layout, and a later write
        /// wins on any shared bytes.
        /// </summary>
        public void SetAPIV100(uint apiV100) {
            BufferManager.Write32(ToByteArray, 38, apiV100);
        }

        public void SetAPIV102(uint apiV102) {
            BufferManager.Write32(ToByteArray, 40, apiV102);
        }

        public int BlockLength
        {
            get { return BufferManager.Read16(ToByteArray, 0); }
            set { BufferManager.Write16(ToByteArray, 0, value); }
        }

        public int ConsistencyReference
        {
            get { return BufferManager.Read16(ToByteArray, 36); }
            set { BufferManager.Write16(ToByteArray, 36, value); }
        }

        public int ConsistencyUnit
        {
            get { return BufferManager.Read16(ToByteArray, 28); }
            set { BufferManager.Write16(ToByteArray, 28, value); }
        }

        public int DSNr
        {
            get { return BufferManager.Read16(ToByteArray, 12); }
            set { BufferManager.Write16(ToByteArray, 12, value); }
        }

        public void SetIOCSReferenceV100(int iocsReferenceV100) {
            BufferManager.Write16(ToByteArray, 40, iocsReferenceV100);
        }

        public void SetIOCSReferenceV102(int iocsReferenceV102) {
            BufferManager.Write16(ToByteArray, 38, iocsReferenceV102);
        }

        public int IODataReference
        {
            get { return BufferManager.Read16(ToByteArray, 34); }
            set { BufferManager.Write16(ToByteArray, 34, value); }
        }

        /// <summary>
        /// Bit 7 of byte 2, which lies inside the same word as LogicalAddress.
        /// </summary>
        public int IOIdentifier
        {
            get { return BufferManager.ReadBit(ToByteArray, 2, 7); }
            set { BufferManager.WriteBit(ToByteArray, 2, 7, value); }
        }

        public int LogicalAddress
        {
            get { return BufferManager.ReadBitfieldBased16(ToByteArray, 2, 0, 15); }
            set { BufferManager.WriteBitfieldBased16(ToByteArray, 2, 0, 15, value); }
        }

        /// <summary>
        /// Rebuilds the raw word by adding 0x8000 when IOIdentifier is non-zero. For example,
        /// LogicalAddress 0x0100 gives 0x8100 with IOIdentifier 1 and 0x0100 with IOIdentifier 0.
        /// </summary>
        public ushort LogicalAddressRaw
        {
            get { return (ushort)(LogicalAddress + (IOIdentifier == 0x0 ? 0 : 0x8000)); }
        }

        public int LogicalBaseAddress
        {
            get { return BufferManager.ReadBit(ToByteArray, 33, 0); }
            set { BufferManager.WriteBit(ToByteArray, 33, 0, value); }
        }

        public int ParameterDS
        {
            get { return BufferManager.Read16(ToByteArray, 26); }
            set { BufferManager.Write16(ToByteArray, 26, value); }
        }

        public int ConfigDistribution
        {
            get { return BufferManager.ReadBit(ToByteArray, 33, 1); }
            set { BufferManager.WriteBit(ToByteArray, 33, 1, value); }
        }

        public int SlotNumber
        {
            get { return BufferManager.Read16(ToByteArray, 4); }
            set { BufferManager.Write16(ToByteArray, 4, value); }
        }

        public int SubslotNumber
        {
            get { return BufferManager.Read16(ToByteArray, 6); }
            set { BufferManager.Write16(ToByteArray, 6, value); }
        }

        public byte[] ToByteArray { get; }

        public int TPANr
        {
            get { return BufferManager.Read8(ToByteArray, 25); }
            set { BufferManager.Write8(ToByteArray, 25, value); }
        }

        public int VirtualAddress
        {
            get { return BufferManager.Read16(ToByteArray, 8); }
            set { BufferManager.Write16(ToByteArray, 8, value); }
        }

        public int VirtualAddressIOCS
        {
            get { return BufferManager.Read16(ToByteArray, 18); }
            set { BufferManager.Write16(ToByteArray, 18, value); }
        }

        public int VirtualAddressIOCSLength
        {
            get { return BufferManager.Read16(ToByteArray, 20); }
            set { BufferManager.Write16(ToByteArray, 20, value); }
        }

        public int VirtualAddressIOPS
        {
            get { return BufferManager.Read16(ToByteArray, 14); }
            set { BufferManager.Write16(ToByteArray, 14, value); }
        }

        public int VirtualAddressIOPSLength
        {
            get { return BufferManager.Read16(ToByteArray, 16); }
            set { BufferManager.Write16(ToByteArray, 16, value); }
        }

        public int VirtualAddressLength
        {
            get { return BufferManager.Read16(ToByteArray, 10); }
            set { BufferManager.Write16(ToByteArray, 10, value); }
        }

        /// <summary>
        /// Copies exactly 44 bytes, so both ToByteArray and dest must hold at least 44 bytes or
        /// Array.Copy throws ArgumentException.
        /// </summary>
        public void CopyData(byte[] dest) { Array.Copy(ToByteArray, dest, 44); }

    } //end class
} //end namespace
