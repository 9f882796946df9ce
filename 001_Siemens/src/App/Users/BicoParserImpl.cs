/*
 * Rebuilds connections from two encodings: a nine-word CCI response, or text in which each line
 * holds one connection as written by BicoConnectionImpl.ToBinary. Text goes line by line through
 * GetSingleBico, which splits the four sections, decodes both addresses with GetParameter and
 * decodes the packed quality field with GetQuality. Lines that fail to parse are skipped instead
 * of stopping the parse.
 */
using Resources;
using Siemens.ES.CDParser.BICO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace App.Users
{
    internal sealed class BicoParserImpl : IBicoParser
    {

        public override IBicoConnection FromCCIResponse(List<uint> cciRes)
        {
            // Words 0-2 describe the sink, 3-5 the source, 6 the quality and 7-8 the spare value,
            // so any other count gives null.
            if (cciRes ==null || cciRes.Count() != 9)
            {
                return null;
            }
            // The top byte becomes the inversion bits, bits 8-15 the inversion flag and the low
            // byte the data type.
            var arr_1_2 = (byte)((cciRes[0] >> 24)&0xFF);
            var arr_1_3 = (byte)((cciRes[0] >> 8)&0xFF);
            var arr_1_4 = (eBicoDataType)(byte)(cciRes[0]&0xFF);

            var do_1 = (ushort)(cciRes[1] >> 16);
            var number_1 = (ushort)(cciRes[1] & 0xFFFF);
            var index_1 = (ushort)(cciRes[2] >> 16);
            var bit_1 = (ushort)(cciRes[2] & 0xFFFF);
            var res1 = new BicoParameterImpl(do_1, number_1, index_1, bit_1, arr_1_2, arr_1_3, arr_1_4);

            var arr_2_2 = (byte)((cciRes[3] >> 24)&0xFF);
            var arr_2_3 = (byte)((cciRes[3] >> 8) & 0xFF);
            var arr_2_4 = (eBicoDataType)(byte)(cciRes[3]&0xFF);

            var do_2 = (ushort)(cciRes[4] >> 16);
            var number_2 = (ushort)(cciRes[4] & 0xFFFF);
            var index_2 = (ushort)(cciRes[5] >> 16);
            var bit_2 = (ushort)(cciRes[5] & 0xFFFF);
            var res2 = new BicoParameterImpl(do_2, number_2, index_2, bit_2, arr_2_2, arr_2_3, arr_2_4);

            // Only the low byte of word 6 is kept.
            var quality_3 = (byte)cciRes[6];
            var bytes_3 = new byte[8];
            // Word 8 fills bytes 0-3 and word 7 fills bytes 4-7, each in machine byte order. On
            // little-endian, words [2, 1] give spare bytes 01 00 00 00 02 00 00 00, which is the
            // inverse of BicoConnectionImpl.SpareValueToCCI.
            BitConverter.GetBytes(cciRes[8]).CopyTo(bytes_3, 0);
            BitConverter.GetBytes(cciRes[7]).CopyTo(bytes_3, 4);

            return new BicoConnectionImpl(res1, res2, bytes_3, quality_3);
        }

        public override List<IBicoConnection> ToESVersion(string binary)
        {
            var res = new List<IBicoConnection>();
            // Empty lines are dropped, and a trailing carriage return is removed later by Trim in
            // GetSingleBico.
            var split1 = binary.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var str1 in split1)
            {
                var conn = GetSingleBico(str1);
                if (conn != null)
                {
                    res.Add(conn);
                }
            }
            return res;
        }

        static BicoConnectionImpl GetSingleBico(string str)
        {
            // The sections are sink, source, spare value and the packed quality field, in that
            // order.
            var split1 = str.Trim().Split(new string[] { StringTable.GetString1() }, StringSplitOptions.RemoveEmptyEntries);
            if (split1.Length != 4)
            {
                return null;
            }

            // Any exception from hex parsing or a wrong part count becomes null, so ToESVersion
            // skips the line.
            try
            {
                var param1 = GetParameter(split1[0]);
                var param2 = GetParameter(split1[1]);
              
                var spd = split1[2].Trim();
                var (quality, inversionFlag, dataTypeC) = GetQuality(split1[3]);
                // The packed field holds one inversion flag, which goes to the source, and one
                // data type, which goes to both parameters. Inversion bits stay 0.
                param2.InversionFlag = inversionFlag;
                param1.DataType = (eBicoDataType)dataTypeC;
                param2.DataType = (eBicoDataType)dataTypeC;
                return new BicoConnectionImpl(param1, param2, spd, quality);
            }
            catch
            { 
                return null;
            }
        }

        static BicoParameterImpl GetParameter(string str)
        {
            var arr = str.Split(new string[] { StringTable.GetString3() }, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length != 8)
            {
                throw new FormatException();
            }
            // Parts are bytes in low-to-high order, so the higher index of each pair is the high
            // byte. For example, parts 05 00 02 00 34 12 01 00 give DO 1, number 0x1234, index 2
            // and bit 5.
            var doid = GetUInt16(arr[7], arr[6]);
            var number = GetUInt16(arr[5], arr[4]);
            var index = GetUInt16(arr[3], arr[2]);
            var bit = GetUInt16(arr[1], arr[0]);
            return new BicoParameterImpl(doid, number, index, bit, 0);
        }

        static (byte quality, byte inversionFlag, byte dataType) GetQuality(string str)
        {
            var arr = str.Split(new string[] { StringTable.GetString3() }, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length != 8)
            {
                throw new FormatException();
            }
            // Reversal puts the most significant byte first, so the joined text parses as one
            // number. For example, 0x21A yields quality 10, flag 1 and type 2.
            Array.Reverse(arr);
            var res = Convert.ToUInt64(string.Join(StringTable.GetString110(), arr), 16);
            var quality = (byte)(res & 0x0f);
            var invFlag = (byte)((res & 0x10) >> 4);
            var dataType = (byte)((res & 0x700) >> 8);
            return (quality, invFlag, dataType);
        }

        static UInt16 GetUInt16(string high, string low)
        {
            // Each part must be two hex digits for the concatenation to keep byte positions.
            // Non-hex text or more than four digits throws, and GetSingleBico catches it.
            return Convert.ToUInt16(high + low, 16);
        }
    }
}
