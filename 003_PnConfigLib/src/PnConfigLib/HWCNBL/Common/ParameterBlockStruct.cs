using System;
using System.Collections.Generic;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common
{
    /// <summary>
    ///     A PROFINET record block: the block header (type, length, version), a body of fixed
    ///     length and the sub-blocks after it; the length counts from the version word on.
    /// </summary>
    internal class ParameterBlockStruct : ParameterDSSubBlockStruct
    {
        protected readonly byte[] body;

        public ParameterBlockStruct(int blockType, int bodyLength, int blockVersion = 0x0100)
        {
            body = new byte[bodyLength];
            ParaBlockType = blockType;
            ParaBlockVersion = blockVersion;
            ParaBlockLength += bodyLength;
        }

        public override byte[] ToByteArray
        {
            get
            {
                byte[] headerAndSubBlocks = base.ToByteArray;
                var ret = new List<byte>(headerAndSubBlocks.Length + body.Length);
                ret.AddRange(header);
                ret.AddRange(body);
                ret.AddRange(new ArraySegment<byte>(headerAndSubBlocks, header.Length, headerAndSubBlocks.Length - header.Length));
                return ret.ToArray();
            }
        }
    }

    /// <summary>
    ///     PDPortDataCheck (0x0200) or PDPortDataAdjust (0x0202): slot and subslot of the port, then
    ///     the check or adjust sub-blocks.
    /// </summary>
    internal class TlvParamSubBlockStruct : ParameterBlockStruct
    {
        public TlvParamSubBlockStruct() : base(0x0202, 6)
        {
        }

        public ushort TLVParamSlotNumber
        {
            get { return (ushort)BufferManager.Read16(body, 2); }
            set { BufferManager.Write16(body, 2, value); }
        }

        public ushort TLVParamSubSlotNumber
        {
            get { return (ushort)BufferManager.Read16(body, 4); }
            set { BufferManager.Write16(body, 4, value); }
        }
    }

    /// <summary>
    ///     AdjustDomainBoundary (0x0209, version 1.1): ingress and egress boundary.
    /// </summary>
    internal class AdjustDomainBoundarySubBlockStruct : ParameterBlockStruct
    {
        public AdjustDomainBoundarySubBlockStruct() : base(0x0209, 14, 0x0101)
        {
        }

        public uint DomainBoundaryIngress
        {
            get { return BufferManager.Read32(body, 2); }
            set { BufferManager.Write32(body, 2, value); }
        }

        public uint DomainBoundaryEgress
        {
            get { return BufferManager.Read32(body, 6); }
            set { BufferManager.Write32(body, 6, value); }
        }

        public int AdjustProperties
        {
            get { return BufferManager.Read16(body, 10); }
            set { BufferManager.Write16(body, 10, value); }
        }
    }

    /// <summary>
    ///     AdjustMAUType (0x020E) and, with its type set to 0x021B, AdjustPortState: one word
    ///     and the adjust properties.
    /// </summary>
    internal class AdjustMauTypeSubBlockStruct : ParameterBlockStruct
    {
        public AdjustMauTypeSubBlockStruct() : base(0x020E, 6)
        {
        }

        public int MAUType
        {
            get { return BufferManager.Read16(body, 2); }
            set { BufferManager.Write16(body, 2, value); }
        }

        public int AdjustProperties
        {
            get { return BufferManager.Read16(body, 4); }
            set { BufferManager.Write16(body, 4, value); }
        }
    }

    /// <summary>
    ///     AdjustPeerToPeerBoundary (0x0224).
    /// </summary>
    internal class AdjustPeerToPeerBoundarySubBlockStruct : ParameterBlockStruct
    {
        public AdjustPeerToPeerBoundarySubBlockStruct() : base(0x0224, 10)
        {
        }

        public uint PeerToPeerBoundary
        {
            get { return BufferManager.Read32(body, 2); }
            set { BufferManager.Write32(body, 2, value); }
        }

        public int AdjustProperties
        {
            get { return BufferManager.Read16(body, 6); }
            set { BufferManager.Write16(body, 6, value); }
        }
    }

    /// <summary>
    ///     AdjustDCPBoundary (0x0225).
    /// </summary>
    internal class AdjustDcpBoundarySubBlockStruct : ParameterBlockStruct
    {
        public AdjustDcpBoundarySubBlockStruct() : base(0x0225, 10)
        {
        }

        public uint DCPBoundary
        {
            get { return BufferManager.Read32(body, 2); }
            set { BufferManager.Write32(body, 2, value); }
        }

        public int AdjustProperties
        {
            get { return BufferManager.Read16(body, 6); }
            set { BufferManager.Write16(body, 6, value); }
        }
    }

    /// <summary>
    ///     AdjustPreambleLength (0x0226).
    /// </summary>
    internal class AdjustPreambleLengthSubBlockStruct : ParameterBlockStruct
    {
        public AdjustPreambleLengthSubBlockStruct() : base(0x0226, 6)
        {
        }

        public int PreambleLength
        {
            get { return BufferManager.Read16(body, 2); }
            set { BufferManager.Write16(body, 2, value); }
        }

        public int AdjustProperties
        {
            get { return BufferManager.Read16(body, 4); }
            set { BufferManager.Write16(body, 4, value); }
        }
    }

    /// <summary>
    ///     CheckPeers (0x020A): the number of peers; each peer's port ID and station name follow
    ///     as sub-blocks.
    /// </summary>
    internal class CheckPeersSubBlockStruct : ParameterBlockStruct
    {
        public CheckPeersSubBlockStruct() : base(0x020A, 1)
        {
        }

        public int NumberOfPeerPorts
        {
            get { return BufferManager.Read8(body, 0); }
            set { BufferManager.Write8(body, 0, value); }
        }
    }

    /// <summary>
    ///     CheckLineDelay (0x020B).
    /// </summary>
    internal class CheckLineDelaySubBlockStruct : ParameterBlockStruct
    {
        public CheckLineDelaySubBlockStruct() : base(0x020B, 6)
        {
        }

        public uint LineDelay
        {
            get { return BufferManager.Read32(body, 2); }
            set { BufferManager.Write32(body, 2, value); }
        }
    }

    /// <summary>
    ///     CheckMAUType (0x020C), and with another type CheckLinkState (0x021C) or
    ///     CheckMAUTypeDifference (0x021F): one word.
    /// </summary>
    internal class CheckMauTypeSubBlockStruct : ParameterBlockStruct
    {
        public CheckMauTypeSubBlockStruct() : base(0x020C, 2)
        {
        }

        public int MAUType
        {
            get { return BufferManager.Read16(body, 0); }
            set { BufferManager.Write16(body, 0, value); }
        }
    }

    /// <summary>
    ///     CheckSyncDifference (0x021E): the check-sync mode word, bit 0 cable delay, bit 1 sync
    ///     master.
    /// </summary>
    internal class CheckSyncDifferenceSubBlockStruct : ParameterBlockStruct
    {
        public CheckSyncDifferenceSubBlockStruct() : base(0x021E, 2)
        {
        }

        public void SetCableDelay(int value)
        {
            BufferManager.WriteBitfieldBased16(body, 0, 0, 1, value);
        }

        public void SetSyncMaster(int value)
        {
            BufferManager.WriteBitfieldBased16(body, 0, 1, 1, value);
        }
    }

    /// <summary>
    ///     PDPortFODataAdjust (0x0222).
    /// </summary>
    internal class PDPortFODataAdjustStruct : ParameterBlockStruct
    {
        public PDPortFODataAdjustStruct() : base(0x0222, 10)
        {
        }

        public uint FiberOpticType
        {
            get { return BufferManager.Read32(body, 2); }
            set { BufferManager.Write32(body, 2, value); }
        }

        public uint FiberOpticCableType
        {
            get { return BufferManager.Read32(body, 6); }
            set { BufferManager.Write32(body, 6, value); }
        }
    }

    /// <summary>
    ///     Three budgets after two bytes of padding: PDPortFODataCheck (0x0223) and PDNCDataCheck
    ///     (0x0230).
    /// </summary>
    internal class BudgetCheckStruct : ParameterBlockStruct
    {
        protected BudgetCheckStruct(int blockType) : base(blockType, 14)
        {
        }

        protected uint MaintenanceRequired
        {
            get { return BufferManager.Read32(body, 2); }
            set { BufferManager.Write32(body, 2, value); }
        }

        protected uint MaintenanceDemanded
        {
            get { return BufferManager.Read32(body, 6); }
            set { BufferManager.Write32(body, 6, value); }
        }

        protected uint Error
        {
            get { return BufferManager.Read32(body, 10); }
            set { BufferManager.Write32(body, 10, value); }
        }
    }

    internal class PDPortFODataCheckStruct : BudgetCheckStruct
    {
        public PDPortFODataCheckStruct() : base(0x0223)
        {
        }

        public uint MaintenanceRequiredPowerBudget { get { return MaintenanceRequired; } set { MaintenanceRequired = value; } }

        public uint MaintenanceDemandedPowerBudget { get { return MaintenanceDemanded; } set { MaintenanceDemanded = value; } }

        public uint ErrorPowerBudget { get { return Error; } set { Error = value; } }
    }

    internal class PdncDataCheckStruct : BudgetCheckStruct
    {
        public PdncDataCheckStruct() : base(0x0230)
        {
        }

        public uint MaintenanceRequiredDropBudget { get { return MaintenanceRequired; } set { MaintenanceRequired = value; } }

        public uint MaintenanceDemandedDropBudget { get { return MaintenanceDemanded; } set { MaintenanceDemanded = value; } }

        public uint ErrorDropBudget { get { return Error; } set { Error = value; } }
    }

    /// <summary>
    ///     PDInterfaceAdjust (0x0250): the multiple interface mode, bit 0 name of device.
    /// </summary>
    internal class PDInterfaceAdjustStruct : ParameterBlockStruct
    {
        public PDInterfaceAdjustStruct() : base(0x0250, 6)
        {
        }

        public int MultiInterfaceModeNameOfDevice
        {
            get { return BufferManager.ReadBitfieldBased8(body, 5, 0, 1); }
            set { BufferManager.WriteBitfieldBased8(body, 5, 0, 1, value); }
        }
    }

    /// <summary>
    ///     IsochronousModeData (0x0204): padding, slot and subslot, the controller application
    ///     cycle factor, the time data cycle, then the IO input and output times and their valid
    ///     times, in ns.
    /// </summary>
    internal class IsochronousModeDataStruct : ParameterBlockStruct
    {
        public IsochronousModeDataStruct() : base(0x0204, 26)
        {
        }

        public int SlotNumber { set { BufferManager.Write16(body, 2, value); } }

        public int SubslotNumber { set { BufferManager.Write16(body, 4, value); } }

        public int ControllerApplicationCycleFactor { set { BufferManager.Write16(body, 6, value); } }

        public int TimeDataCycle { set { BufferManager.Write16(body, 8, value); } }

        public uint TimeIOInput { set { BufferManager.Write32(body, 10, value); } }

        public uint TimeIOOutput { set { BufferManager.Write32(body, 14, value); } }

        public uint TimeIOInputValid { set { BufferManager.Write32(body, 18, value); } }

        public uint TimeIOOutputValid { set { BufferManager.Write32(body, 22, value); } }
    }

    /// <summary>
    ///     ExpectedSubmoduleBlockReq (0x0104) for one API and one slot: the number of APIs, the API,
    ///     slot, module ident number and properties, the number of submodules, then per submodule
    ///     its subslot, ident number and properties and one data description (input, no data, one
    ///     byte each of IOCS and IOPS), as a submodule without IO data has.
    /// </summary>
    internal class ExpectedSubmoduleBlockStruct : ParameterBlockStruct
    {
        public ExpectedSubmoduleBlockStruct(int slotNumber, uint moduleIdentNumber, IList<KeyValuePair<int, uint>> submodules)
            : base(0x0104, 16 + 14 * submodules.Count)
        {
            BufferManager.Write16(body, 0, 1);
            BufferManager.Write16(body, 6, slotNumber);
            BufferManager.Write32(body, 8, moduleIdentNumber);
            BufferManager.Write16(body, 14, submodules.Count);
            for (int i = 0; i < submodules.Count; i++)
            {
                int offset = 16 + 14 * i;
                BufferManager.Write16(body, offset, submodules[i].Key);
                BufferManager.Write32(body, offset + 2, submodules[i].Value);
                BufferManager.Write16(body, offset + 8, 1);
                BufferManager.Write8(body, offset + 12, 1);
                BufferManager.Write8(body, offset + 13, 1);
            }
        }
    }

    /// <summary>
    ///     The identification of an interface: vendor, device and instance ID, one word each.
    /// </summary>
    internal class IdentificationBlock
    {
        private readonly byte[] data = new byte[6];

        public int VendorID
        {
            get { return BufferManager.Read16(data, 0); }
            set { BufferManager.Write16(data, 0, value); }
        }

        public int DeviceID
        {
            get { return BufferManager.Read16(data, 2); }
            set { BufferManager.Write16(data, 2, value); }
        }

        public int InstanceID
        {
            get { return BufferManager.Read16(data, 4); }
            set { BufferManager.Write16(data, 4, value); }
        }

        public byte[] ToByteArray => (byte[])data.Clone();
    }

    /// <summary>
    ///     A DFP entry of the IR info block: IOCR reference, subframe offset and subframe data
    ///     (bits 0-6 position, bits 8-15 data length).
    /// </summary>
    internal class DfpIocrEntryStruct
    {
        public ushort IOCRReference { get; set; }

        public ushort SubframeOffset { get; set; }

        public SubframeDataField SubFrameData { get; } = new SubframeDataField();

        public byte[] ToByteArray
        {
            get
            {
                var data = new byte[8];
                BufferManager.Write16(data, 0, IOCRReference);
                BufferManager.Write16(data, 2, SubframeOffset);
                BufferManager.Write32(data, 4, (uint)((SubFrameData.Position & 0x7F) | ((SubFrameData.DataLength & 0xFF) << 8)));
                return data;
            }
        }

        internal class SubframeDataField
        {
            public int Position { get; set; }

            public int DataLength { get; set; }
        }
    }

    /// <summary>
    ///     The resource partitioning config block, 28 bytes: block ID, length, send clock format
    ///     and send clock, the number of applications, then the IO and the CBA application, each
    ///     an ID word, a reserved word and its phases as a bit mask (phase n in bit n-1).
    /// </summary>
    internal class ResourcePartitioningStruct
    {
        private readonly byte[] data = new byte[28];

        public int SendClockFormat
        {
            get { return BufferManager.Read16(data, 4); }
            set { BufferManager.Write16(data, 4, value); }
        }

        public int SendClock
        {
            get { return BufferManager.Read16(data, 6); }
            set { BufferManager.Write16(data, 6, value); }
        }

        public int[] IOApplicationPhases
        {
            set { BufferManager.Write32(data, 16, PhaseMask(value)); }
        }

        public byte[] ToByteArray => (byte[])data.Clone();

        public void SetParameterBlockId(int id)
        {
            BufferManager.Write16(data, 0, id);
        }

        public void SetBlockLength(int length)
        {
            BufferManager.Write16(data, 2, length);
        }

        public void SetNumberOfApplications(int count)
        {
            BufferManager.Write16(data, 8, count);
        }

        public void SetIOApplicationId(int id)
        {
            BufferManager.Write16(data, 12, id);
        }

        public void SetCbaApplicationId(int id)
        {
            BufferManager.Write16(data, 20, id);
        }

        public void SetCbaApplicationPhases(int[] phases)
        {
            BufferManager.Write32(data, 24, PhaseMask(phases));
        }

        private static uint PhaseMask(int[] phases)
        {
            uint mask = 0;
            foreach (int phase in phases ?? new int[0])
            {
                mask |= 1u << (phase - 1);
            }

            return mask;
        }
    }

    /// <summary>
    ///     The application IDs of the resource partitioning block.
    /// </summary>
    internal enum ApplicationIds
    {
        IOCentral_Decentral = 1,
        CBA = 2
    }

    /// <summary>
    ///     Block versions of the data records (high byte major, low byte minor).
    /// </summary>
    internal enum RecordBlockVersion
    {
        Version256 = 0x0100,
        Version257 = 0x0101,
        Version258 = 0x0102
    }
}
