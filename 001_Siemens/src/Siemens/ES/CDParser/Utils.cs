using Resources;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Siemens.ES.CDParser
{
    /// <summary>
    /// Text helpers shared by the trace and user/role readers and writers.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Joins the formatted bytes of a binary record, separated by one space.
        /// </summary>
        public static string FormatBinaryString(List<string> byteTexts)
        {
            return string.Join(" ", byteTexts);
        }

        /// <summary>
        /// The inverse of FormatBinaryString: each token is the text of one byte in the writers'
        /// format, matched regardless of case. Empty text, or the writers' text for an empty list,
        /// gives no bytes; an unknown token throws FormatException.
        /// </summary>
        public static byte[] ParseBinaryString(string text)
        {
            if (string.IsNullOrEmpty(text) || text == StringTable.GetString110())
            {
                return Array.Empty<byte>();
            }

            var values = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase);
            for (int b = 0; b <= byte.MaxValue; b++)
            {
                values[((byte)b).ToString(StringTable.GetString139())] = (byte)b;
            }

            var bytes = new List<byte>();
            foreach (var token in text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!values.TryGetValue(token, out byte value))
                {
                    throw new FormatException();
                }
                bytes.Add(value);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Reads a decimal or a 0x-prefixed hexadecimal value; anything else gives 0, as the other
        /// numeric fields do.
        /// </summary>
        public static ushort ConvertValueToUshort(string value)
        {
            value = value?.Trim() ?? string.Empty;
            if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return ushort.TryParse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort hex) ? hex : (ushort)0;
            }
            return ushort.TryParse(value, out ushort number) ? number : (ushort)0;
        }
    }
}
