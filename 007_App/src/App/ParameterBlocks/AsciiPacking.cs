/*
 * Packs an ASCII string into 32-bit words and turns them back into a string, and reads a word as a
 * float. ToWords zero-pads the encoded bytes to a multiple of four with PaddedLength, then cuts
 * them into words in BitConverter's machine byte order. FromWords lays the words out in the same
 * order and drops trailing zero bytes, so the padding is gone after a round trip.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ParameterValues;

namespace App.ParameterBlocks
{
internal static class AsciiPacking
{
    private const int WordSize = 4;

    /// <summary>
    /// An empty string gives an empty list, and "ABCDE" gives two words, the second holding E and
    /// three zero bytes.
    /// </summary>
    public static List<uint> ToWords(string dataString)
    {
        var list = new List<uint>();
        byte[] bytes = new ASCIIEncoding().GetBytes(dataString);
        byte[] array = new byte[PaddedLength(bytes)];
        Array.Copy(bytes, array, bytes.Length);
        for (int i = 0; i <= array.Length - 4; i += 4)
        {
            uint item = BitConverter.ToUInt32(array, i);
            list.Add(item);
        }
        return list;
    }

    public static string FromWords(List<uint> uintList)
    {
        byte[] array = new byte[uintList.Count * 4];
        int num = 0;
        foreach (uint item in uintList)
        {
            byte[] bytes = BitConverter.GetBytes(item);
            for (int i = 0; i < 4; i++)
            {
                array[num + i] = bytes[i];
            }
            num += 4;
        }
        int length;
        // Every trailing zero byte is trimmed, so zero characters at the end of the original
        // string are lost as well.
        for (length = array.Length; length > 0 && array[length - 1] == 0; length--)
        {
        }
        byte[] array2 = new byte[length];
        Array.Copy(array, array2, array2.Length);
        return new ASCIIEncoding().GetString(array2);
    }

    private static int PaddedLength(byte[] bytes)
    {
        int num = bytes.Length;
        if (bytes.Length % 4 == 0)
        {
            return num;
        }
        // Rounds up to the next multiple of four: 5 bytes become (5 / 4 + 1) * 4 = 8.
        return (num / 4 + 1) * 4;
    }

    public static float WordToSingle(uint dec)
    {
        // Formats the word with a format string from StringTable, parses that text back as
        // hexadecimal, and reinterprets its four bytes as a float.
        byte[] bytes = BitConverter.GetBytes(uint.Parse(dec.ToString(StringTable.GetString33()), System.Globalization.NumberStyles.HexNumber));
        return BitConverter.ToSingle(bytes, 0);
    }
}
}
