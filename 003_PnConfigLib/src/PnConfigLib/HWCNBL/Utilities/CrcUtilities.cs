/*
 * Computes a two-byte checksum over a byte array with a table-driven loop. Starting from zero,
 * each input byte is folded into the running value by shifting that value right eight bits and
 * XOR-ing in the table entry picked by its low byte XOR the input byte. The 256-entry table is a
 * static field that the loop only reads, so calls share no changing state.
 */
namespace PnConfigLib.HWCNBL.Utilities
{
    using System;

    /// <summary>
    /// Helper methods for calculations of the crc
    /// </summary>
    internal static class CrcUtilities
    {
        /// <summary>
        /// Calculates a table driven crc over all bytes of the input and keeps the low word.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>Returns two byte crc</returns>
        internal static ulong CalculateCrc(Byte[] input)
        {
            // A null array is rejected up front; an empty array skips the loop and returns the
            // start value 0.
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            const ulong m_CrcStartValue = 0;

                ulong crc = m_CrcStartValue;
                
            // calculate crc on all bytes of input array
            for (int i = 0; i < input.Length; i++)
            {
                // The index (crc & 0xff) ^ input[i] is always between 0 and 255, so it stays
                // inside the 256 entries. For a single input byte 0x01 starting from 0, the index
                // is 0 ^ 1 = 1, table[1] is 0xC0C1, and crc becomes 0 ^ 0xC0C1 = 0xC0C1.
                crc = (crc >> 8) ^ m_CrcTable[(crc & 0xff) ^ input[i]];
            }

                // FinalizeCRC: use only the low word of the CRC.
                crc &= 0x0000ffff;

                // Every table entry fits in 16 bits, and shifting a 16-bit value right by eight
                // leaves at most 8 bits, so with a start value of 0 the running value stays within
                // 0xFFFF; the low-word mask above still bounds the result to two bytes if the
                // start value or table were changed.
                return crc;
        } // CalculateCRC

        /// <summary>
        /// Lookup table of 256 entries, eight per row, each below 0x10000, indexed by the low byte
        /// of the running value combined with the current input byte. As a static field initializer
        /// it is filled before CalculateCrc first reads it, although it is declared after the
        /// method.
        /// </summary>
        private static ulong[] m_CrcTable = 
        {
            0x00000000, 0x0000C0C1, 0x0000C181, 0x00000140, 0x0000C301, 0x000003C0, 0x00000280, 0x0000C241, 
            0x0000C601, 0x000006C0, 0x00000780, 0x0000C741, 0x00000500, 0x0000C5C1, 0x0000C481, 0x00000440, 
            0x0000CC01, 0x00000CC0, 0x00000D80, 0x0000CD41, 0x00000F00, 0x0000CFC1, 0x0000CE81, 0x00000E40, 
            0x00000A00, 0x0000CAC1, 0x0000CB81, 0x00000B40, 0x0000C901, 0x000009C0, 0x00000880, 0x0000C841, 
            0x0000D801, 0x000018C0, 0x00001980, 0x0000D941, 0x00001B00, 0x0000DBC1, 0x0000DA81, 0x00001A40, 
            0x00001E00, 0x0000DEC1, 0x0000DF81, 0x00001F40, 0x0000DD01, 0x00001DC0, 0x00001C80, 0x0000DC41, 
            0x00001400, 0x0000D4C1, 0x0000D581, 0x00001540, 0x0000D701, 0x000017C0, 0x00001680, 0x0000D641, 
            0x0000D201, 0x000012C0, 0x00001380, 0x0000D341, 0x00001100, 0x0000D1C1, 0x0000D081, 0x00001040, 
            0x0000F001, 0x000030C0, 0x00003180, 0x0000F141, 0x00003300, 0x0000F3C1, 0x0000F281, 0x00003240, 
            0x00003600, 0x0000F6C1, 0x0000F781, 0x00003740, 0x0000F501, 0x000035C0, 0x00003480, 0x0000F441, 
            0x00003C00, 0x0000FCC1, 0x0000FD81, 0x00003D40, 0x0000FF01, 0x00003FC0, 0x00003E80, 0x0000FE41, 
            0x0000FA01, 0x00003AC0, 0x00003B80, 0x0000FB41, 0x00003900, 0x0000F9C1, 0x0000F881, 0x00003840, 
            0x00002800, 0x0000E8C1, 0x0000E981, 0x00002940, 0x0000EB01, 0x00002BC0, 0x00002A80, 0x0000EA41, 
            0x0000EE01, 0x00002EC0, 0x00002F80, 0x0000EF41, 0x00002D00, 0x0000EDC1, 0x0000EC81, 0x00002C40, 
            0x0000E401, 0x000024C0, 0x00002580, 0x0000E541, 0x00002700, 0x0000E7C1, 0x0000E681, 0x00002640, 
            0x00002200, 0x0000E2C1, 0x0000E381, 0x00002340, 0x0000E101, 0x000021C0, 0x00002080, 0x0000E041, 
            0x0000A001, 0x000060C0, 0x00006180, 0x0000A141, 0x00006300, 0x0000A3C1, 0x0000A281, 0x00006240, 
            0x00006600, 0x0000A6C1, 0x0000A781, 0x00006740, 0x0000A501, 0x000065C0, 0x00006480, 0x0000A441, 
            0x00006C00, 0x0000ACC1, 0x0000AD81, 0x00006D40, 0x0000AF01, 0x00006FC0, 0x00006E80, 0x0000AE41, 
            0x0000AA01, 0x00006AC0, 0x00006B80, 0x0000AB41, 0x00006900, 0x0000A9C1, 0x0000A881, 0x00006840, 
            0x00007800, 0x0000B8C1, 0x0000B981, 0x00007940, 0x0000BB01, 0x00007BC0, 0x00007A80, 0x0000BA41, 
            0x0000BE01, 0x00007EC0, 0x00007F80, 0x0000BF41, 0x00007D00, 0x0000BDC1, 0x0000BC81, 0x00007C40, 
            0x0000B401, 0x000074C0, 0x00007580, 0x0000B541, 0x00007700, 0x0000B7C1, 0x0000B681, 0x00007640, 
            0x00007200, 0x0000B2C1, 0x0000B381, 0x00007340, 0x0000B101, 0x000071C0, 0x00007080, 0x0000B041, 
            0x00005000, 0x000090C1, 0x00009181, 0x00005140, 0x00009301, 0x000053C0, 0x00005280, 0x00009241, 
            0x00009601, 0x000056C0, 0x00005780, 0x00009741, 0x00005500, 0x000095C1, 0x00009481, 0x00005440, 
            0x00009C01, 0x00005CC0, 0x00005D80, 0x00009D41, 0x00005F00, 0x00009FC1, 0x00009E81, 0x00005E40, 
            0x00005A00, 0x00009AC1, 0x00009B81, 0x00005B40, 0x00009901, 0x000059C0, 0x00005880, 0x00009841, 
            0x00008801, 0x000048C0, 0x00004980, 0x00008941, 0x00004B00, 0x00008BC1, 0x00008A81, 0x00004A40, 
            0x00004E00, 0x00008EC1, 0x00008F81, 0x00004F40, 0x00008D01, 0x00004DC0, 0x00004C80, 0x00008C41, 
            0x00004400, 0x000084C1, 0x00008581, 0x00004540, 0x00008701, 0x000047C0, 0x00004680, 0x00008641, 
            0x00008201, 0x000042C0, 0x00004380, 0x00008341, 0x00004100, 0x000081C1, 0x00008081, 0x00004040
        };
    } /* class CrcUtilities */
} /* namespace PnConfigLib.HWCNBL.Utilities */
