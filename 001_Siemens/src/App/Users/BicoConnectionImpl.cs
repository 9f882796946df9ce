/*
 * Holds one connection between a sink and a source parameter, with an eight-byte spare value and a
 * quality byte. It turns that data into a text line that BicoParserImpl.ToESVersion reads back, or
 * into two words for a CCI request. ToBinary joins four sections with the StringTable.GetString1
 * separator: sink text, source text, spare-value hex and a packed quality/flag/type field. The
 * parser expects exactly those four sections.
 */
using Resources;
using Siemens.ES.CDParser.BICO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace App.Users
{
    internal sealed class BicoConnectionImpl : IBicoConnection
    {
        private IBicoParameter sink;
        private IBicoParameter source;

        /// <summary>
        /// The text constructor fills this eight-byte array, and SpareValueToCCI reads all eight
        /// bytes. GetSpareValue returns the array itself, and the byte[] constructor stores the
        /// caller's array.
        /// </summary>
        byte[] spareValue = new byte[8];

        public byte[] GetSpareValue()
        {
            return spareValue;
        }
        
        public override IBicoParameter Sink {
            get => sink; 
            set => this.sink = value;
        }
        public override IBicoParameter Source { 
            get => source; 
            set => this.source = value;
        }

        private byte quality = 10;

        public BicoConnectionImpl(IBicoParameter sink, IBicoParameter source, string spareValueBinary, byte quality)
        {
            this.sink = sink;
            this.source = source;
            this.quality = quality;
            // Each hex part fills the next byte, so fewer than eight parts leave the rest zero.
            // More than eight parts throw IndexOutOfRangeException.
            var byStrs = spareValueBinary.Split(new string[] { StringTable.GetString3() }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < byStrs.Length; i++)
            {
                spareValue[i] = Convert.ToByte(byStrs[i], 16);
            }
        }
     
        public BicoConnectionImpl(IBicoParameter sink, IBicoParameter source, byte[] spareValue, byte quality)
        {
            this.sink = sink;
            this.source = source;
            this.quality = quality;
            this.spareValue = spareValue;
        }

        public override string ToBinary()
        {
            StringBuilder sf = new StringBuilder();
            sf.Append(this.sink.ToBinary()).Append(StringTable.GetString1()).Append(this.source.ToBinary()).Append(StringTable.GetString1())
              .Append(BitConverter.ToString(spareValue).Replace(StringTable.GetString138(), StringTable.GetString3())).Append(StringTable.GetString1())
              .Append(LengthAndFlagsMode());
            return sf.ToString();
        }

        private string LengthAndFlagsMode() {
            // Packs quality into bits 0-3, the source's inversion flag at bit 4 and the sink's
            // data type from bit 8. For example, quality 10, flag 1 and type 2 give 0x21A.
            // BicoParserImpl.GetQuality masks back only 0x0F, 0x10 and 0x700, so only quality up
            // to 15, flag 0 or 1 and type up to 7 come back intact.
            var lengthAndFlag = quality |
                                       ((ulong)this.source.InversionFlag << 4) |
                                       ((ulong)(int)this.sink.DataType << 8);

            byte[] bytes = BitConverter.GetBytes(lengthAndFlag);
            return BitConverter.ToString(bytes).Replace(StringTable.GetString138(), StringTable.GetString3());
        }


        public override List<uint> SpareValueToCCI()
        {
            var res = new List<uint>();
            var arr = (byte[])spareValue.Clone();
            // 高低顺序掉转
            Array.Reverse(arr);
            // After the reversal, the first word comes from original bytes 7 down to 4 and the
            // second from bytes 3 down to 0, parsed as hex text. For example, spare bytes 01 00 00
            // 00 02 00 00 00 give [2, 1].
            var hexStr = BitConverter.ToString(arr, 0, 4).Replace(StringTable.GetString138(), StringTable.GetString110());
            res.Add(Convert.ToUInt32(hexStr, 16));
            hexStr = BitConverter.ToString(arr, 4, 4).Replace(StringTable.GetString138(), StringTable.GetString110());
            res.Add(Convert.ToUInt32(hexStr, 16));
            return res;
        }

       
        public override int SpareValueToInt()
        {
            var arr = (byte[])spareValue.Clone();
            // 高低顺序掉转
            Array.Reverse(arr);
            // Reads reversed bytes 0-3, which are original bytes 7 down to 4, in the machine's
            // byte order. On a little-endian machine, spare byte 7 becomes the lowest byte of the
            // result.
            return BitConverter.ToInt32(arr,0);
        }
    }
}
