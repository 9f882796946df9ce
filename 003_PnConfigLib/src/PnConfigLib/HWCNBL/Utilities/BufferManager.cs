using System;

namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// Reads and writes the fields of PROFINET data records: words in network byte order
    /// (big-endian), single bits and bit fields counted from the lowest bit.
    /// </summary>
    internal static class BufferManager
    {
        public static int Read8(byte[] buffer, int offset)
        {
            return buffer[offset];
        }

        public static void Write8(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)value;
        }

        public static int Read16(byte[] buffer, int offset)
        {
            // High byte first: bytes 0x12, 0x34 read as 0x1234.
            return (buffer[offset] << 8) | buffer[offset + 1];
        }

        public static void Write16(byte[] buffer, int offset, int value)
        {
            // Only the low 16 bits of value are written; higher bits are dropped.
            buffer[offset] = (byte)(value >> 8);
            buffer[offset + 1] = (byte)value;
        }

        public static uint Read32(byte[] buffer, int offset)
        {
            // Bytes 0x12, 0x34, 0x56, 0x78 read as 0x12345678.
            return ((uint)Read16(buffer, offset) << 16) | (uint)Read16(buffer, offset + 2);
        }

        public static void Write32(byte[] buffer, int offset, uint value)
        {
            Write16(buffer, offset, (int)(value >> 16));
            Write16(buffer, offset + 2, (int)(value & 0xFFFF));
        }

        public static int ReadBit(byte[] buffer, int offset, int bit)
        {
            return (buffer[offset] >> bit) & 1;
        }

        public static void WriteBit(byte[] buffer, int offset, int bit, int value)
        {
            // Only the lowest bit of value is stored, and the other seven bits of the byte keep
            // their value.
            WriteBitfieldBased8(buffer, offset, bit, 1, value);
        }

        public static int ReadBitfieldBased8(byte[] buffer, int offset, int firstBit, int bitCount)
        {
            return (Read8(buffer, offset) >> firstBit) & ((1 << bitCount) - 1);
        }

        public static void WriteBitfieldBased8(byte[] buffer, int offset, int firstBit, int bitCount, int value)
        {
            // With firstBit 2 and bitCount 3 the mask is 0x1C. Bits outside the mask are kept, and
            // bits of value beyond bitCount are cut off.
            int mask = ((1 << bitCount) - 1) << firstBit;
            Write8(buffer, offset, (Read8(buffer, offset) & ~mask) | ((value << firstBit) & mask));
        }

        public static int ReadBitfieldBased16(byte[] buffer, int offset, int firstBit, int bitCount)
        {
            // Bits count from the lowest bit of the big-endian word, so bit 8 is the lowest bit of
            // the byte at offset.
            return (Read16(buffer, offset) >> firstBit) & ((1 << bitCount) - 1);
        }

        public static void WriteBitfieldBased16(byte[] buffer, int offset, int firstBit, int bitCount, int value)
        {
            int mask = ((1 << bitCount) - 1) << firstBit;
            Write16(buffer, offset, (Read16(buffer, offset) & ~mask) | ((value << firstBit) & mask));
        }

        public static byte[] ReadBuffer(byte[] buffer, int offset, int length)
        {
            var result = new byte[length];
            // Array.Copy throws when offset plus length runs past the source.
            Array.Copy(buffer, offset, result, 0, length);
            return result;
        }

        public static void WriteBuffer(byte[] buffer, int offset, byte[] value, int length)
        {
            Array.Copy(value, 0, buffer, offset, length);
        }

        /// <summary>
        /// The bytes to add to a length to reach the next multiple of the alignment.
        /// </summary>
        public static int Alignment(int length, int alignment)
        {
            // For length 10 and alignment 4 this gives 2. An already aligned length gives 0, not
            // 4. An alignment of 0 throws DivideByZeroException.
            return (alignment - length % alignment) % alignment;
        }
    }

    /// <summary>
    /// Reads values one after the other from a byte array.
    /// </summary>
    internal class BlobCreator
    {
        private readonly byte[] m_Data;
        /// <summary>
        /// Reading starts at index 0, and each read moves the position past what it took.
        /// </summary>
        private int m_Position;

        public BlobCreator(byte[] data)
        {
            m_Data = data;
        }

        /// <summary>
        /// Words are read big-endian while set, little-endian otherwise.
        /// </summary>
        public bool BigEndian { get; set; }

        public int DeSerializeShort()
        {
            // The position is not checked, so reading past the end throws
            // IndexOutOfRangeException.
            int value = BigEndian
                ? (m_Data[m_Position] << 8) | m_Data[m_Position + 1]
                : m_Data[m_Position] | (m_Data[m_Position + 1] << 8);
            m_Position += 2;
            return value;
        }

        public byte[] DeSerializeByteArrayOfKnownSize(int size)
        {
            byte[] value = BufferManager.ReadBuffer(m_Data, m_Position, size);
            m_Position += size;
            return value;
        }
    }
}
