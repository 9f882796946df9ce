using System;
using System.Collections.Generic;
using System.Text;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Mrp
{
    /// <summary>
    ///     MrpManagerParams (0x0212): priority, topology change and test timings, then padding.
    /// </summary>
    internal class MrpManagerParamsSubBlockStruct : ParameterBlockStruct
    {
        public MrpManagerParamsSubBlockStruct() : base(0x0212, 14)
        {
        }

        public int MrpPrio { get { return BufferManager.Read16(body, 0); } set { BufferManager.Write16(body, 0, value); } }

        public int MrpTOPchgT { get { return BufferManager.Read16(body, 2); } set { BufferManager.Write16(body, 2, value); } }

        public int MrpTOPNRmax { get { return BufferManager.Read16(body, 4); } set { BufferManager.Write16(body, 4, value); } }

        public int MrpTSTshortT { get { return BufferManager.Read16(body, 6); } set { BufferManager.Write16(body, 6, value); } }

        public int MrpTSTdefaultT { get { return BufferManager.Read16(body, 8); } set { BufferManager.Write16(body, 8, value); } }

        public int MrpTSTNRmax { get { return BufferManager.Read16(body, 10); } set { BufferManager.Write16(body, 10, value); } }
    }

    /// <summary>
    ///     MrpClientParams (0x0217): link down and up times and the number of link changes.
    /// </summary>
    internal class MrpClientParamsSubBlockStruct : ParameterBlockStruct
    {
        public MrpClientParamsSubBlockStruct() : base(0x0217, 6)
        {
        }

        public int MrpLNKdownT { get { return BufferManager.Read16(body, 0); } set { BufferManager.Write16(body, 0, value); } }

        public int MrpLNKupT { get { return BufferManager.Read16(body, 2); } set { BufferManager.Write16(body, 2, value); } }

        public int MrpLNKNRmax { get { return BufferManager.Read16(body, 4); } set { BufferManager.Write16(body, 4, value); } }
    }

    /// <summary>
    ///     One ring instance of an interface: MrpInstanceDataAdjust (0x0231), or with its type set
    ///     to 0x0211 the single-instance PDInterfaceMrpDataAdjust, whose instance byte is padding.
    ///     Padding, instance, domain UUID, role, padding, the length and the domain name, padding
    ///     to 32 bits, then the manager or client parameters.
    /// </summary>
    internal class PDInterfaceMrpDataAdjustStruct : ParameterDSSubBlockStruct
    {
        public PDInterfaceMrpDataAdjustStruct()
        {
            ParaBlockType = 0x0231;
            ParaBlockVersion = 0x0100;
        }

        public byte MrpInstance { get; set; }

        public byte[] MrpDomainUUID { get; set; } = new byte[16];

        public int MrpRole { get; set; }

        public string MrpDomainName { get; set; } = string.Empty;

        public override byte[] ToByteArray
        {
            get
            {
                byte[] name = Encoding.ASCII.GetBytes(MrpDomainName ?? string.Empty);
                var fields = new List<byte> { 0, MrpInstance };
                fields.AddRange(Uuid(MrpDomainUUID));
                fields.Add((byte)(MrpRole >> 8));
                fields.Add((byte)MrpRole);
                fields.AddRange(new byte[2]);
                fields.Add((byte)name.Length);
                fields.AddRange(name);
                fields.AddRange(new byte[BufferManager.Alignment(header.Length + fields.Count, 4)]);
                byte[] headerAndSubBlocks = base.ToByteArray;
                BufferManager.Write16(headerAndSubBlocks, 2, ParaBlockLength + fields.Count);
                fields.InsertRange(0, new ArraySegment<byte>(headerAndSubBlocks, 0, header.Length));
                fields.AddRange(new ArraySegment<byte>(headerAndSubBlocks, header.Length, headerAndSubBlocks.Length - header.Length));
                return fields.ToArray();
            }
        }

        internal static byte[] Uuid(byte[] uuid)
        {
            var value = new byte[16];
            Array.Copy(uuid ?? value, value, Math.Min(16, (uuid ?? value).Length));
            return value;
        }
    }

    /// <summary>
    ///     One ring instance of an interface: MrpInstanceDataCheck (0x0233), or with its type set to
    ///     0x0213 the single-instance PDInterfaceMrpDataCheck. Padding, instance, domain UUID and
    ///     the check word (bit 0 media redundancy manager, bit 1 domain UUID).
    /// </summary>
    internal class PDInterfaceMrpDataCheckStruct : ParameterBlockStruct
    {
        public PDInterfaceMrpDataCheckStruct() : base(0x0233, 22)
        {
        }

        public byte MrpInstance { get { return body[1]; } set { body[1] = value; } }

        public byte[] MrpDomainUUID
        {
            get { return BufferManager.ReadBuffer(body, 2, 16); }
            set { BufferManager.WriteBuffer(body, 2, PDInterfaceMrpDataAdjustStruct.Uuid(value), 16); }
        }

        public bool MrpCheckMediaRedundancyManager
        {
            get { return BufferManager.ReadBit(body, 21, 0) == 1; }
            set { BufferManager.WriteBit(body, 21, 0, value ? 1 : 0); }
        }

        public bool MrpCheckMrpDomainUUID
        {
            get { return BufferManager.ReadBit(body, 21, 1) == 1; }
            set { BufferManager.WriteBit(body, 21, 1, value ? 1 : 0); }
        }
    }

    /// <summary>
    ///     PDInterfaceMrpDataAdjust version 1.1 (0x0211): padding, the number of instances, then one
    ///     MrpInstanceDataAdjust block each.
    /// </summary>
    internal class PdInterfaceMrpDataAdjustStructV11 : ParameterBlockStruct
    {
        public PdInterfaceMrpDataAdjustStructV11() : this(0x0211)
        {
        }

        protected PdInterfaceMrpDataAdjustStructV11(int blockType) : base(blockType, 2, 0x0101)
        {
        }

        public byte NumberOfMrpInstances { get { return body[1]; } set { body[1] = value; } }
    }

    /// <summary>
    ///     PDInterfaceMrpDataCheck version 1.1 (0x0213): padding, the number of instances, then one
    ///     MrpInstanceDataCheck block each.
    /// </summary>
    internal class PdInterfaceMrpDataCheckStructV11 : PdInterfaceMrpDataAdjustStructV11
    {
        public PdInterfaceMrpDataCheckStructV11() : base(0x0213)
        {
        }
    }

    /// <summary>
    ///     PDPortMrpDataAdjust (0x0214): padding, the instance (version 1.1; padding in 1.0) and the
    ///     domain UUID.
    /// </summary>
    internal class PDPortMrpDataAdjustStruct : ParameterBlockStruct
    {
        public PDPortMrpDataAdjustStruct() : base(0x0214, 18, 0x0101)
        {
        }

        public byte MrpInstance { get { return body[1]; } set { body[1] = value; } }

        public byte[] MrpDomainUUID
        {
            get { return BufferManager.ReadBuffer(body, 2, 16); }
            set { BufferManager.WriteBuffer(body, 2, PDInterfaceMrpDataAdjustStruct.Uuid(value), 16); }
        }
    }
}
