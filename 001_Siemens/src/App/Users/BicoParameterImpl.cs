/*
 * Represents one parameter address (DO, number, index, bit) together with inversion data and a
 * data type. It encodes the parameter two ways: as three 32-bit words for a CCI request, or as
 * eight hex byte texts inside the line that BicoConnectionImpl.ToBinary builds. The text form
 * carries only the address; the inversion flag and data type travel in the connection's last
 * section.
 */
using Resources;
using Siemens.ES.CDParser.BICO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace App.Users
{
    internal sealed class BicoParameterImpl : IBicoParameter
    {
        /// <summary>
        /// These initial values never survive, because the only constructor assigns every field.
        /// </summary>
        ushort doId = 1; ushort number; ushort index; ushort bit = ushort.MaxValue;
        byte inversionBits; byte inversionFlag;
        eBicoDataType dataType;

        public override ushort DO { get => doId; set => doId = value; }
        public override ushort Number { get => number; set => this.number = value; }
        public override ushort Index { get => index; set => this.index = value; }
        public override ushort Bit { get => bit; set => this.bit = value; }

        public byte GetInversionBits()
        {
            return inversionBits;
        }

        public void SetInversionBits(byte value)
        {
            inversionBits = value;
        }

        public override byte InversionFlag { get => inversionFlag; set => inversionFlag = value; }
        public override eBicoDataType DataType { get => dataType; set => dataType = value; }
        public BicoParameterImpl(ushort doID, ushort number, ushort index, ushort bit, byte inversionBits = 0, byte inversionFlag = 0, eBicoDataType dataType = eBicoDataType.INVALID)
        {
            this.DO = doID; this.Number = number; this.Index = index; this.Bit = bit;
            this.DataType = dataType; this.SetInversionBits(inversionBits); this.InversionFlag = inversionFlag;
        }

        ///<summary>
        ///转换为CCI能用的参数
        ///</summary>
        public override List<uint> ToCCIArgument()
        {            
            var res = new List<uint>();
            //0 cci源类型+反向标志+长度
            uint arr1 = (uint)(int)this.DataType << 24 |
                            (uint)this.InversionFlag << 16 |
                            GetInversionBits();
            res.Add(arr1);
            //1 dataid编号
            uint arr2 = (uint)this.DO << 16 | this.Number;
            res.Add(arr2);
            //2 index bit
            uint arr3 = (uint)this.Index << 16 | this.Bit;
            res.Add(arr3);
            return res;
        }
        public override string ToBinary()
        {
            // Packs DO, Number, Index and Bit from high to low into 64 bits. BitConverter emits
            // the bytes in machine order, which on little-endian puts Bit's low byte first, the
            // order that BicoParserImpl.GetParameter reads.
            return BitConverter.ToString(BitConverter.GetBytes((UInt64)DO << 48 | (UInt64)Number << 32 | (UInt64)Index << 16 | Bit)).Replace(StringTable.GetString138(), StringTable.GetString3());
        }



    }

}
