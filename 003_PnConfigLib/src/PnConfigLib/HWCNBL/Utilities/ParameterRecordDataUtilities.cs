/*
 * Serializes parameter record data into a byte buffer that the caller allocates. FillBytes copies
 * each constant's values as raw bytes and then writes every reference's default value.
 * FillCustomRefs then overwrites selected references with values from a configuration item, so it
 * must run after FillBytes or the defaults would replace the custom values. Both pass each
 * reference, by data type, to the same private writers, which parse text and store bits, numbers,
 * ASCII text, hex octets or a seven-byte date at fixed offsets without growing the buffer.
 */
using GSDI = PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.HWCNBL.Utilities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using PnConfigLib.ConfigReader.Configuration;
    using PnConfigLib.Gsd.Interpreter.Common;
    using DataTypes = GSDI.DataTypes;

    internal static class ParameterRecordDataUtilities
    {
        #region Fields

        /// <summary>
        /// Radix 16 for Convert.ToInt32 when parsing each octet-string part, so "0A" becomes 10.
        /// </summary>
        private static readonly int s_HexadecimalValue = 0x10;
        /// <summary>
        /// Compared with == against Boolean values, which is case-sensitive: only the exact text
        /// "true" writes 1, while "True" or "1" write 0.
        /// </summary>
        private static readonly string s_TrueString = "true";
        /// <summary>
        /// Byte width of an Unsigned8 field, used to step past an Unsigned8 part of a composite
        /// value.
        /// </summary>
        private static readonly uint s_GSDUnsigned8Length = 0x1;
        /// <summary>
        /// Byte width of a Float32 field, so the Unsigned8 part of a Float32_Unsigned8 value lands
        /// four bytes after its start.
        /// </summary>
        private static readonly uint s_GSDFloat32Length = 0x4;
        /// <summary>
        /// Count of leading characters dropped before a part is parsed with NumberStyles.HexNumber,
        /// which accepts no prefix; "0x1F" is read as "1F", which is 31.
        /// </summary>
        private static readonly int s_HexadecimalPartLength = 0x2;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// A null record returns with data untouched. Refs are written after Consts, so where both
        /// cover the same byte, the reference value is what remains.
        /// </summary>
        public static void FillBytes(ParameterRecordData parameterRecordData, Byte[] data)
        {
            if (parameterRecordData == null)
            {
                return;
            }

            #region Constants

            if (parameterRecordData.Consts != null)
            {
                foreach (var constData in parameterRecordData.Consts)
                {
                    if (constData == null)
                    {
                        continue;
                    }

                    // A constant's values fill consecutive bytes from its ByteOffset, so three
                    // values at offset 4 fill bytes 4, 5 and 6.
                    UInt32 index = constData.ByteOffset;
                    foreach (object value in constData.Values)
                    {
                        // Each value is parsed as a decimal byte; text outside 0 to 255, such as
                        // "-1" or "256", throws OverflowException.
                        Byte constValue = Byte.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        data[index] = constValue;
                        ++index;
                    }
                }
            }

            #endregion Constants

            #region Refs

            if (parameterRecordData.Refs == null)
            {
                return;
            }

            foreach (var refData in parameterRecordData.Refs)
            {
                if (refData == null)
                {
                    continue;
                }

                // An unknown data type throws after earlier references were already written, which
                // can leave data partly filled.
                switch (refData.DataType)
                {
                    case DataTypes.Bit:
                        WriteBit(data, refData.ByteOffset, refData.BitOffset, refData.DefaultValue);
                        break;
                    case DataTypes.BitArea:
                        WriteBitArea(data, refData.ByteOffset, refData.BitOffset, refData.BitLength, refData.DefaultValue);
                        break;
                    case DataTypes.Integer8:
                    case DataTypes.Integer16:
                    case DataTypes.Integer32:
                    case DataTypes.Unsigned8:
                    case DataTypes.Unsigned16:
                    case DataTypes.Unsigned32:
                    case DataTypes.Float32:
                    case DataTypes.Float64:
                    case DataTypes.Integer64:
                    case DataTypes.Unsigned64:
                    case DataTypes.N2:
                    case DataTypes.N4:
                    case DataTypes.R2:
                    case DataTypes.T2:
                    case DataTypes.T4:
                    case DataTypes.D2:
                    case DataTypes.X2:
                    case DataTypes.X4:
                        WriteBytes(data, refData.ByteOffset, refData.DefaultValue, refData.DataType);
                        break;
                    case DataTypes.VisibleString:
                        WriteBytesOfVisibleString(data, refData.ByteOffset, refData.DefaultValue);
                        break;
                    case DataTypes.OctetString:
                        WriteBytesOfOctetString(data, refData.ByteOffset, refData.DefaultValue);
                        break;
                    case DataTypes.Unsigned8_Unsigned8:
                        DivideAndWriteUnsigned8Unsigned8(data, refData.ByteOffset, refData.DefaultValue);
                        break;
                    case DataTypes.Float32_Unsigned8:
                        DivideAndWriteFloat32Unsigned8(data, refData.ByteOffset, refData.DefaultValue);
                        break;
                    case DataTypes.Boolean:
                        // The default is cast to string, so a non-string default throws
                        // InvalidCastException. The result is stored as a bit area of the
                        // reference's BitLength, which must be 1 to 15 or GetBitAreaMaximumValue
                        // throws.
                        WriteBitArea(data, refData.ByteOffset, refData.BitOffset, refData.BitLength, (string)refData.DefaultValue == s_TrueString ? 1u : 0u);
                        break;
                    case DataTypes.Date:
                        WriteBytesOfDate(data, refData.ByteOffset, refData.DefaultValue);
                        break;
                    case DataTypes.OctetString2_Unsigned8:
                        DivideAndWriteOctetString2Unsigned8(data, refData.ByteOffset, refData.DefaultValue);
                        break;
                    default:
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not implemented data type: {0}", refData.DataType));
                }
            }

            #endregion Refs
        }

        /// <summary>
        /// Position, bit length and data type come from the matching reference in
        /// parameterRecordData; only the value comes from the item, so the same writers and range
        /// checks as in FillBytes apply.
        /// </summary>
        public static void FillCustomRefs(ParameterRecordDataItemsTypeParameterRecordDataItem customParameterRecordDataItem, ParameterRecordData parameterRecordData, Byte[] parameterRecordDataBytes)
        {
            foreach (var xmlRef in customParameterRecordDataItem.Ref)
            {
                RefData originalRef = null;
                foreach (var originalRefCandidate in parameterRecordData.Refs)
                {
                    // A match needs the same ByteOffset and, only when the item specifies a bit
                    // offset, the same BitOffset. The first match wins: given references at byte 2
                    // bit 0 and byte 2 bit 4, an item at byte 2 with no bit offset updates the bit
                    // 0 reference.
                    if (xmlRef.ByteOffset == originalRefCandidate.ByteOffset && (false == xmlRef.BitOffsetSpecified || xmlRef.BitOffset == originalRefCandidate.BitOffset))
                    {
                        originalRef = originalRefCandidate;
                        break;
                    }
                }

                if (originalRef == null)
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Can not find ref with the given id: {0}", xmlRef.ByteOffset));
                }

                switch (originalRef.DataType)
                {
                    case DataTypes.Bit:
                        WriteBit(parameterRecordDataBytes, originalRef.ByteOffset, originalRef.BitOffset, xmlRef.Value);
                        break;
                    case DataTypes.BitArea:
                        WriteBitArea(parameterRecordDataBytes, originalRef.ByteOffset, originalRef.BitOffset, originalRef.BitLength, xmlRef.Value);
                        break;
                    case DataTypes.Integer8:
                    case DataTypes.Integer16:
                    case DataTypes.Integer32:
                    case DataTypes.Unsigned8:
                    case DataTypes.Unsigned16:
                    case DataTypes.Unsigned32:
                    case DataTypes.Float32:
                    case DataTypes.Float64:
                    case DataTypes.Integer64:
                    case DataTypes.Unsigned64:
                    case DataTypes.N2:
                    case DataTypes.N4:
                    case DataTypes.R2:
                    case DataTypes.T2:
                    case DataTypes.T4:
                    case DataTypes.D2:
                    case DataTypes.X2:
                    case DataTypes.X4:
                        WriteBytes(parameterRecordDataBytes, originalRef.ByteOffset, xmlRef.Value, originalRef.DataType);
                        break;
                    case DataTypes.VisibleString:
                        WriteBytesOfVisibleString(parameterRecordDataBytes, originalRef.ByteOffset, xmlRef.Value);
                        break;
                    case DataTypes.OctetString:
                        WriteBytesOfOctetString(parameterRecordDataBytes, originalRef.ByteOffset, xmlRef.Value);
                        break;
                    case DataTypes.Unsigned8_Unsigned8:
                        DivideAndWriteUnsigned8Unsigned8(parameterRecordDataBytes, originalRef.ByteOffset, xmlRef.Value);
                        break;
                    case DataTypes.Float32_Unsigned8:
                        DivideAndWriteFloat32Unsigned8(parameterRecordDataBytes, originalRef.ByteOffset, xmlRef.Value);
                        break;
                    case DataTypes.Boolean:
                        // The item's value is compared as text with "true"; any other text writes
                        // 0.
                        WriteBitArea(parameterRecordDataBytes, originalRef.ByteOffset, originalRef.BitOffset, originalRef.BitLength, xmlRef.Value == s_TrueString ? 1u : 0u);
                        break;
                    case DataTypes.Date:
                        WriteBytesOfDate(parameterRecordDataBytes, originalRef.ByteOffset, xmlRef.Value);
                        break;
                    case DataTypes.OctetString2_Unsigned8:
                        DivideAndWriteOctetString2Unsigned8(parameterRecordDataBytes, originalRef.ByteOffset, xmlRef.Value);
                        break;
                    default:
                        throw new InvalidOperationException(
                            string.Format(CultureInfo.InvariantCulture, "Not implemented data type: {0}", originalRef.DataType));
                }
            }
        }

        #endregion Public Methods

        #region Internal Methods

        #region Helpers

        /// <summary>
        /// Returns 2^n − 1 for a field of n bits, so a length of 4 gives 15. Lengths of 0 and of 16
        /// or more throw, so the result is at most 32767.
        /// </summary>
        private static UInt32 GetBitAreaMaximumValue(UInt32 bitLength)
        {
            if (bitLength == 0x0)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Incorrect bitLength: {0}", bitLength));
            }

            if (bitLength > 0x0 && bitLength < 0x10)
            {
                return (UInt32)(Math.Pow(0x2, bitLength) - 0x1);
            }

            throw new InvalidOperationException(
                string.Format(CultureInfo.InvariantCulture, "Incorrect bit length: {0}", bitLength));
        }

        #region Write

        /// <summary>
        /// Sets or clears one bit and leaves the other seven as they were. The offset counts from
        /// the least significant bit, so offset 3 with value 1 turns 0x00 into 0x08. Values other
        /// than 0 or 1, and offsets above 7, throw.
        /// </summary>
        private static void WriteBit(Byte[] data, UInt32 byteOffset, UInt32 bitOffset, object value)
        {
            if (bitOffset > 0x7)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Incorrect value for BitOffset while writing Bit: {0}", bitOffset));
            }

            UInt32 dataValue = UInt32.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            if (dataValue > 1)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Incorrect value for bit: {0}", dataValue));
            }

            Byte actualValue = data[byteOffset];
            if (dataValue == 0x0)
            {
                // ~(1 << 3) becomes 0xF7 after the cast to byte, so the AND clears only bit 3.
                actualValue &= (Byte)(~(1 << (Int32)bitOffset));
            }
            else
            {
                actualValue |= (Byte)(1 << (Int32)bitOffset);
            }

            data[byteOffset] = actualValue;
        }

        /// <summary>
        /// Stores value in bitLength consecutive bits, starting bitOffset bits above the least
        /// significant bit of data[byteOffset] and carrying into the next byte. The checks keep
        /// bitOffset + bitLength within 16, so the field never reaches past byteOffset + 1.
        /// </summary>
        private static void WriteBitArea(Byte[] data, UInt32 byteOffset, UInt32 bitOffset, UInt32 bitLength, object value)
        {
            if (bitLength > 0xF)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Incorrect value for BitLength while writing BitArea: {0}", bitLength));
            }
            if (bitOffset > 0xF)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Incorrect value for BitOffset while writing BitArea: {0}", bitOffset));
            }
            if (bitLength + bitOffset > 0x10)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Incorrect BitLength and BitOffset value combination; BitLength: {0} - BitOffset: {1}", bitLength, bitOffset));
            }

            UInt32 dataValue = UInt32.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture);

            UInt32 maxValue = GetBitAreaMaximumValue(bitLength);
            if (dataValue > maxValue)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Incorrect value for BitArea; BitLength: {0} - MaxValue: {1} - Value: {2}", bitLength, maxValue, dataValue));
            }

            // The whole buffer is turned into bits and copied back at the end, so only the field's
            // bits change and every other bit is written back as it was.
            BitArray fieldBits = new BitArray(data);
            // BitArray numbers bits from the least significant bit of each byte, and of this int,
            // so dataBits[i] is bit i of the value.
            BitArray dataBits = new BitArray(new int[] { (int)dataValue });

            // For byteOffset 1, bitOffset 6, bitLength 4 and value 11 (binary 1011), the indices
            // are 14 to 17. Bits 6 and 7 of data[1] are set, and in data[2] bit 0 is cleared and
            // bit 1 is set.
            int fieldIndex = (int)byteOffset * 8 + (int)bitOffset;
            for (int i = 0; i < bitLength; i++)
            {
                fieldBits[fieldIndex] = dataBits[i];
                ++fieldIndex;
            }

            fieldBits.CopyTo(data, 0);
        }

        /// <summary>
        /// N2 and X2 are parsed as Int16; R2, T2 and D2 as UInt16; N4 and X4 as Int32; T4 as
        /// UInt32. A value outside the chosen range throws OverflowException. Callers may pass an
        /// int, which is turned back into text and parsed again.
        /// </summary>
        private static void WriteBytes(Byte[] data, UInt32 byteOffset, object value, DataTypes dataType)
        {
            Byte[] array;
            switch (dataType)
            {
                case DataTypes.Unsigned8:
                    array = new Byte[1] { Byte.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture) };
                    break;
                case DataTypes.Integer8:
                    // Negative Integer8 values keep their two's complement byte, so -1 is written
                    // as 0xFF.
                    array = new Byte[1] { (Byte)SByte.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture) };
                    break;
                case DataTypes.Integer16:
                case DataTypes.N2:
                case DataTypes.X2:
                    array = BitConverter.GetBytes(Int16.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture));
                    break;
                case DataTypes.Unsigned16:
                case DataTypes.R2:
                case DataTypes.T2:
                case DataTypes.D2:
                    array = BitConverter.GetBytes(UInt16.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture));
                    break;
                case DataTypes.Integer32:
                case DataTypes.N4:
                case DataTypes.X4:
                    array = BitConverter.GetBytes(Int32.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture));
                    break;
                case DataTypes.Unsigned32:
                case DataTypes.T4:
                    array = BitConverter.GetBytes(UInt32.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture));
                    break;
                case DataTypes.Integer64:
                    array = BitConverter.GetBytes(Int64.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture));
                    break;
                case DataTypes.Unsigned64:
                    array = BitConverter.GetBytes(UInt64.Parse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture));
                    break;
                case DataTypes.Float32:
                    array = BitConverter.GetBytes(Single.Parse(value.ToString(), CultureInfo.InvariantCulture));
                    break;
                case DataTypes.Float64:
                    array = BitConverter.GetBytes(Double.Parse(value.ToString(), CultureInfo.InvariantCulture));
                    break;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unsupported type while writing bytes: {0}", dataType));
            }

            // BitConverter returns the host's byte order, and reversing it on a little-endian host
            // puts the most significant byte first: Unsigned16 4660 (0x1234) is written as 0x12,
            // 0x34.
            array = array.Reverse().ToArray();

            foreach (Byte b in array)
            {
                data[byteOffset] = b;
                ++byteOffset;
            }
        }

        /// <summary>
        /// Writes one ASCII byte per character, with no length, padding or terminator, so bytes
        /// after the text keep their content. The ASCII encoding replaces characters outside ASCII
        /// with '?'.
        /// </summary>
        private static void WriteBytesOfVisibleString(Byte[] data, UInt32 byteOffset, object value)
        {
            Byte[] array = System.Text.Encoding.ASCII.GetBytes(value.ToString());

            foreach (Byte b in array)
            {
                data[byteOffset] = b;
                ++byteOffset;
            }
        }

        /// <summary>
        /// Writes one byte per comma-separated hex part, so "0A,FF" writes 0x0A and then 0xFF.
        /// </summary>
        private static void WriteBytesOfOctetString(Byte[] data, UInt32 byteOffset, object value)
        {
            String[] subValues = value.ToString().Split(',');

            foreach (String subValue in subValues)
            {
                data[byteOffset] = (Byte)Convert.ToInt32(subValue, s_HexadecimalValue);
                ++byteOffset;
            }
        }

        /// <summary>
        /// For "a,b", a is written as a decimal Unsigned8 at byteOffset and b, minus its two
        /// leading characters, as hex at byteOffset + 1; "5,0x1F" writes 0x05, 0x1F. Text without a
        /// comma throws IndexOutOfRangeException.
        /// </summary>
        private static void DivideAndWriteUnsigned8Unsigned8(Byte[] data, UInt32 byteOffset, object value)
        {
            var subValues = value.ToString().Split(',');
            WriteBytes(data, byteOffset, subValues[0], DataTypes.Unsigned8);
            WriteBytes(data, byteOffset + s_GSDUnsigned8Length, Int32.Parse(subValues[1].Substring(s_HexadecimalPartLength), NumberStyles.HexNumber, CultureInfo.InvariantCulture), DataTypes.Unsigned8);
        }

        /// <summary>
        /// The first part is a four-byte Float32, so "1.5,0x02" writes 0x3F, 0xC0, 0x00, 0x00 on
        /// little-endian hosts and then 0x02 at byteOffset + 4.
        /// </summary>
        private static void DivideAndWriteFloat32Unsigned8(Byte[] data, UInt32 byteOffset, object value)
        {
            var subValues = value.ToString().Split(',');
            WriteBytes(data, byteOffset, subValues[0], DataTypes.Float32);
            WriteBytes(data, byteOffset + s_GSDFloat32Length, Int32.Parse(subValues[1].Substring(s_HexadecimalPartLength), NumberStyles.HexNumber, CultureInfo.InvariantCulture), DataTypes.Unsigned8);
        }

        private static void DivideAndWriteOctetString2Unsigned8(Byte[] data, UInt32 byteOffset, object value)
        {
            // Spaces are removed first, so "0x01, 0xA0" splits into "0x01" and "0xA0" and is
            // written as 0x01, 0xA0 at consecutive offsets.
            value = (value.ToString()).Replace(" ", "");
            var subValues = value.ToString().Split(',');
            UInt32 byteOffsetLocal = 0;
            foreach (var subValue in subValues)
            {
                WriteBytes(data, byteOffset + byteOffsetLocal, Int32.Parse(subValue.Substring(s_HexadecimalPartLength), NumberStyles.HexNumber, CultureInfo.InvariantCulture), DataTypes.Unsigned8);
                byteOffsetLocal = byteOffsetLocal +s_GSDUnsigned8Length;
            }
        }

        /// <summary>
        /// Accepts yyyy-MM-dd with an optional HH:mm:ss or HH:mm:ss.fff part, and uses midnight
        /// when the time is missing. Parts that are not numbers throw FormatException, wrong part
        /// counts throw through CheckDateFormat, and impossible values such as month 13 throw when
        /// the DateTime is built.
        /// </summary>
        private static void WriteBytesOfDate(Byte[] data, UInt32 byteOffset, object value)
        {
            // Both 'T' and space then act as the separator. Two spaces yield extra parts, which
            // are rejected.
            value = value.ToString().Replace('T', ' ');
            var parts = value.ToString().Split(' ');
            CheckDateFormat(parts, 1, 2, value.ToString());
            var datePart = parts[0];
            var subDateParts = datePart.Split('-');
            CheckDateFormat(subDateParts, 3, 3, value.ToString());
            int year = Convert.ToInt16(subDateParts[0], CultureInfo.InvariantCulture);
            int month = Convert.ToInt16(subDateParts[1], CultureInfo.InvariantCulture);
            int day = Convert.ToInt16(subDateParts[2], CultureInfo.InvariantCulture);
            var timePart = parts.Length == 2 ? parts[1] : "00:00:00.000";
            var timeParts = timePart.Split(':');
            CheckDateFormat(timeParts, 3, 3, value.ToString());
            int hour = Convert.ToInt16(timeParts[0], CultureInfo.InvariantCulture);
            int minute = Convert.ToInt16(timeParts[1], CultureInfo.InvariantCulture);

            //Second and millisecond in the same field.
            var seconds = timeParts[2].Split('.');
            CheckDateFormat(seconds, 1, 2, value.ToString());
            int second = Convert.ToInt16(seconds[0], CultureInfo.InvariantCulture);
            var millisecond = 0;
            if (seconds.Length == 2)
            {
                // The fraction is scaled by its digit count: ".5" gives 5 × 100 = 500 and ".25"
                // gives 25 × 10 = 250.
                millisecond = Convert.ToInt16(seconds[1], CultureInfo.InvariantCulture) * (int)Math.Pow(10, 3 - seconds[1].Length);
            }

            DateTime firstPart = new DateTime(year, month, day, hour, minute, second);
            DateTime date = firstPart.AddMilliseconds(millisecond);

            Byte[] array = new Byte[7];
            // Milliseconds since the start of the minute are at most 59999, so the UInt16 cast
            // does not wrap; 12.345 seconds gives 12345.
            var millisecondTotal = date.Millisecond + (second * 1000);

            var dayOfWeek = (int)date.DayOfWeek;
            var dayOfMonth = date.Day;
            // The value is treated as local time here, so the hour byte depends on the host's time
            // zone.
            var isDaylightSavingsTime = date.IsDaylightSavingTime();

            if (isDaylightSavingsTime)
            {
                // Adding 128 sets the top bit of the hour byte as the daylight-saving flag; hours
                // 0 to 23 stay in the low bits.
                hour = hour + 128;
            }
            // Only the last two decimal digits of the year are stored.
            var yearValue = year % 100;

            // first byte start
            Byte[] millisecondBytes = BitConverter.GetBytes((UInt16)millisecondTotal);
            // Unlike WriteBytes, this order is not reversed, so on little-endian hosts 12345
            // (0x3039) is stored as 0x39, 0x30.
            array[0] = millisecondBytes[0];
            // first byte end

            // second byte start
            array[1] = millisecondBytes[1];
            // second byte end

            //third byte
            array[2] = (Byte)(minute);
            //third byte end

            //fourth byte
            array[3] = (Byte)(hour);
            //fourth byte end

            //fifth byte
            array[4] = (Byte)(dayOfMonth);
            // The day of the week, 0 for Sunday to 6 for Saturday, goes in bits 5 to 7 above the
            // day of the month; day 15 on a Wednesday (3) gives 15 + 96 = 111.
            array[4] = (Byte)(array[4] + (Byte)(dayOfWeek << 5));
            //fifth byte end

            //sixth byte
            array[5] = (Byte)(month);
            //sixth byte

            //seventh byte
            array[6] = (Byte)(yearValue);

            foreach (Byte b in array)
            {
                data[byteOffset] = b;
                ++byteOffset;
            }
        }

        /// <summary>
        /// Throws when a split gave fewer than minLength or more than maxLength parts. The date and
        /// time need exactly 3 parts; the date/time and seconds splits allow 1 or 2.
        /// </summary>
        private static void CheckDateFormat(string[] datePart, int minLength, int maxLength, string dateValue)
        {
            if (datePart.Length < minLength || datePart.Length > maxLength)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Incorrect date value for : {0}", dateValue));
            }
        }

        #endregion Write

        #endregion Helpers

        #endregion Internal Methods
    }
}
