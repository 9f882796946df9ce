using System.Collections.Generic;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.Common
{
    // The PDIR records (IRT data of an interface) that the business logic builds from the
    // planner's results, in the PROFINET block layouts: a block header (type, length, version)
    // with two bytes after it, then the block's fields, big-endian.

    /// <summary>
    /// PDIRData (block 0x0205, version 1.1): slot and subslot of the interface, then the global
    /// data, frame data and begin/end data blocks.
    /// </summary>
    internal class PdIrData : ParameterDSStruct
    {
        private readonly byte[] m_Slots = new byte[4];

        public PdIrData()
        {
            ParaBlockType = 0x0205;
            ParaBlockVersion = 0x0101;
            AddSubblock(m_Slots);
        }

        public int SlotNumber
        {
            get { return BufferManager.Read16(m_Slots, 0); }
            set { BufferManager.Write16(m_Slots, 0, value); }
        }

        public int SubSlotNumber
        {
            get { return BufferManager.Read16(m_Slots, 2); }
            set { BufferManager.Write16(m_Slots, 2, value); }
        }

        public void AddRecordData(byte[] recordData)
        {
            AddSubblock(recordData);
        }
    }

    /// <summary>
    /// PDIRGlobalData (block 0x0206; version 1.1, or 1.2 with the line delays and yellow time):
    /// IRDataID, the bridge delay and the delays of each port.
    /// </summary>
    internal class PdIrGlobalData : ParameterDSStruct
    {
        private readonly byte[] m_Body = new byte[24];

        public PdIrGlobalData()
        {
            ParaBlockType = 0x0206;
            AddSubblock(m_Body);
        }

        /// <summary>
        /// The 16 bytes of the IR data UUID; null writes zeros.
        /// </summary>
        public byte[] IRDataID
        {
            get { return BufferManager.ReadBuffer(m_Body, 0, 16); }
            set { BufferManager.WriteBuffer(m_Body, 0, value ?? new byte[16], 16); }
        }

        public uint BridgeDelay
        {
            get { return BufferManager.Read32(m_Body, 16); }
            set { BufferManager.Write32(m_Body, 16, value); }
        }

        public void AddPortData(uint txDelay, uint rxDelay)
        {
            AddPort(txDelay, rxDelay);
        }

        public void AddPortData(uint txDelay, uint rxDelay, uint maxLineRxDelay, uint yellowTime)
        {
            AddPort(txDelay, rxDelay, maxLineRxDelay, yellowTime);
        }

        private void AddPort(params uint[] values)
        {
            byte[] port = new byte[values.Length * 4];
            for (int i = 0; i < values.Length; i++)
            {
                BufferManager.Write32(port, i * 4, values[i]);
            }

            AddSubblock(port);
            BufferManager.Write32(m_Body, 20, BufferManager.Read32(m_Body, 20) + 1);
        }
    }

    /// <summary>
    /// The FrameDataProperties of PDIRFrameData version 1.1: forwarding mode (bit 0), fast
    /// forwarding multicast MAC address (bits 1-2), fragmentation mode (bits 3-4).
    /// </summary>
    internal class PdIrFrameDataProperties
    {
        public int ForwardingMode { get; set; }
        public int FastForwardingMulticastMACAdd { get; set; }
        public int FragmentationMode { get; set; }

        public byte[] ToByteArray
        {
            get
            {
                byte[] data = new byte[4];
                BufferManager.Write32(data, 0, (uint)((ForwardingMode & 1) | ((FastForwardingMulticastMACAdd & 3) << 1) | ((FragmentationMode & 3) << 3)));
                return data;
            }
        }
    }

    /// <summary>
    /// One frame of PDIRFrameData: send offset, data length, reduction ratio, phase, frame id,
    /// EtherType, receive port, frame details (sync frame bits 0-1, meaning of the send offset
    /// bits 2-3, media redundancy watchdog bit 7), the transmit port groups, padded to 4 bytes.
    /// </summary>
    internal class PdIrFrameDataMain
    {
        private readonly List<PdIrFrameTxPortGroups> m_TxPortGroups = new List<PdIrFrameTxPortGroups>();

        public uint FrameSendOffset { get; set; }
        public int DataLength { get; set; }
        public int ReductionRatio { get; set; }
        public int Phase { get; set; }
        public int FrameID { get; set; }
        public int EtherType { get; set; }
        public int RxPort { get; set; }
        public int SyncFrame { get; set; }
        public int MeaningFrameSendOffset { get; set; }
        public int MediaRedundancyWatchdog { get; set; }
        public int NumTxPortGroups { get; set; }

        public void AddPortData(PdIrFrameTxPortGroups txPortGroup)
        {
            m_TxPortGroups.Add(txPortGroup);
        }

        public byte[] ToByteArray
        {
            get
            {
                int length = 17 + m_TxPortGroups.Count;
                byte[] data = new byte[length + BufferManager.Alignment(length, 4)];
                BufferManager.Write32(data, 0, FrameSendOffset);
                BufferManager.Write16(data, 4, DataLength);
                BufferManager.Write16(data, 6, ReductionRatio);
                BufferManager.Write16(data, 8, Phase);
                BufferManager.Write16(data, 10, FrameID);
                BufferManager.Write16(data, 12, EtherType);
                BufferManager.Write8(data, 14, RxPort);
                BufferManager.Write8(data, 15, (SyncFrame & 3) | ((MeaningFrameSendOffset & 3) << 2) | ((MediaRedundancyWatchdog & 1) << 7));
                BufferManager.Write8(data, 16, NumTxPortGroups);
                for (int i = 0; i < m_TxPortGroups.Count; i++)
                {
                    BufferManager.Write8(data, 17 + i, m_TxPortGroups[i].ToByte);
                }

                return data;
            }
        }
    }

    /// <summary>
    /// One byte of a frame's transmit port groups: in the first group bit 0 is the local
    /// interface and bits 1-7 ports 1-7; a later group holds eight ports from port 8 on.
    /// </summary>
    internal class PdIrFrameTxPortGroups
    {
        private int m_Ports;

        public int Local { get; set; }

        public void SetPorts(List<int> ports)
        {
            m_Ports = 0;
            foreach (int port in ports)
            {
                m_Ports |= 1 << (port < 8 ? port : (port - 8) % 8);
            }
        }

        public int ToByte
        {
            get { return m_Ports | (Local & 1); }
        }
    }

    /// <summary>
    /// PDIRBeginEndData (block 0x0208, version 1.0): the first and last red frame id, the number
    /// of ports, and per port its begin/end assignments and its phase assignments, each list after
    /// its count.
    /// </summary>
    internal class PdIrBeginEndData : ParameterDSStruct
    {
        private readonly byte[] m_Body = new byte[8];

        public PdIrBeginEndData()
        {
            ParaBlockType = 0x0208;
            ParaBlockVersion = 0x0100;
            AddSubblock(m_Body);
        }

        public void SetStartOfReqFrameID(int frameId)
        {
            BufferManager.Write16(m_Body, 0, frameId);
        }

        public void SetEndOfReqFrameID(int frameId)
        {
            BufferManager.Write16(m_Body, 2, frameId);
        }

        public void SetPortCount(uint count)
        {
            BufferManager.Write32(m_Body, 4, count);
        }

        public void SetAssignmentCount(uint count)
        {
            AddCount(count);
        }

        public void SetPhaseCount(uint count)
        {
            AddCount(count);
        }

        public void Add(byte[] data)
        {
            AddSubblock(data);
        }

        private void AddCount(uint count)
        {
            byte[] data = new byte[4];
            BufferManager.Write32(data, 0, count);
            AddSubblock(data);
        }
    }

    /// <summary>
    /// A begin/end assignment: for transmit, then receive, the begin of the red/orange period,
    /// the begin of the orange period and the begin of the green period (the red/orange end).
    /// </summary>
    internal class PdIrBeginEndAssignment
    {
        public uint TX_RedPeriodBegin { get; set; }
        public uint TX_OrangePeriodBegin { get; set; }
        public uint TX_RedOrangePeriodEnd { get; set; }
        public uint RX_RedPeriodBegin { get; set; }
        public uint RX_OrangePeriodBegin { get; set; }
        public uint RX_RedOrangePeriodEnd { get; set; }

        public byte[] ToByteArray
        {
            get
            {
                byte[] data = new byte[24];
                uint[] values = { TX_RedPeriodBegin, TX_OrangePeriodBegin, TX_RedOrangePeriodEnd, RX_RedPeriodBegin, RX_OrangePeriodBegin, RX_RedOrangePeriodEnd };
                for (int i = 0; i < values.Length; i++)
                {
                    BufferManager.Write32(data, i * 4, values[i]);
                }

                return data;
            }
        }
    }

    /// <summary>
    /// A phase assignment: for transmit, then receive, 16 bits with the begin/end assignment
    /// numbers of the reserved begin (bits 0-3), the orange begin (bits 4-7) and the reserved end
    /// (bits 8-11), and the phase (bits 12-15).
    /// </summary>
    internal class PdIrPhaseAssignment
    {
        public int TX_Phase { get; set; }
        public int TX_ReservedBegin { get; set; }
        public int TX_OrangeBegin { get; set; }
        public int TX_ReservedEnd { get; set; }
        public int RX_Phase { get; set; }
        public int RX_ReservedBegin { get; set; }
        public int RX_OrangeBegin { get; set; }
        public int RX_ReservedEnd { get; set; }

        public byte[] ToByteArray
        {
            get
            {
                byte[] data = new byte[4];
                BufferManager.Write16(data, 0, Pack(TX_ReservedBegin, TX_OrangeBegin, TX_ReservedEnd, TX_Phase));
                BufferManager.Write16(data, 2, Pack(RX_ReservedBegin, RX_OrangeBegin, RX_ReservedEnd, RX_Phase));
                return data;
            }
        }

        private static int Pack(int reservedBegin, int orangeBegin, int reservedEnd, int phase)
        {
            return (reservedBegin & 0xF) | ((orangeBegin & 0xF) << 4) | ((reservedEnd & 0xF) << 8) | ((phase & 0xF) << 12);
        }
    }

    /// <summary>
    /// PDIRSubframeData (block 0x022A, version 1.0): the number of subframe blocks, then the
    /// blocks, one per DFP frame.
    /// </summary>
    internal class PdirSubframeData : ParameterDSStruct
    {
        public PdirSubframeData()
        {
            ParaBlockType = 0x022A;
            ParaBlockVersion = 0x0100;
        }

        public int NumberOfSubframeBlocks
        {
            get { return ParaBlockReserve; }
        }

        public void AddSubframeBlock(SubframeBlock subframeBlock)
        {
            AddSubblock(subframeBlock.ToByteArray);
            ParaBlockReserve++;
        }
    }

    /// <summary>
    /// A SubframeBlock (block 0x022B, version 1.0): the DFP frame's id, its SFIOCR properties
    /// and one SubframeData per subframe.
    /// </summary>
    internal class SubframeBlock
    {
        private readonly List<SubframeData> m_SubframeData = new List<SubframeData>();

        public int FrameID { get; set; }

        public SfiocrProperties Properties { get; } = new SfiocrProperties();

        public void AddSubframeData(SubframeData subframeData)
        {
            m_SubframeData.Add(subframeData);
        }

        public byte[] ToByteArray
        {
            get
            {
                ParameterDSStruct block = new ParameterDSStruct { ParaBlockType = 0x022B, ParaBlockVersion = 0x0100, ParaBlockReserve = FrameID };
                block.AddSubblock(Properties.ToByteArray);
                m_SubframeData.ForEach(data => block.AddSubblock(data.ToByteArray));
                return block.ToByteArray;
            }
        }
    }

    /// <summary>
    /// The SFIOCR properties: distributed watchdog factor (bits 0-7), restart factor for the
    /// distributed watchdog (bits 8-15), DFP mode (bits 16-23), DFP type (bit 28), redundant path
    /// layout (bit 29), SFCRC16 (bit 30).
    /// </summary>
    internal class SfiocrProperties
    {
        public int DistributedWatchDogFactor { get; set; }
        public int RestartFactorForDistributedWD { get; set; }
        public int DFPMode { get; set; }
        public int DFPType { get; set; }
        public int DFPRedundantPathLayout { get; set; }
        public int SFCRC16 { get; set; }

        public byte[] ToByteArray
        {
            get
            {
                byte[] data = new byte[4];
                BufferManager.Write32(data, 0, (uint)((DistributedWatchDogFactor & 0xFF) | ((RestartFactorForDistributedWD & 0xFF) << 8) | ((DFPMode & 0xFF) << 16)
                    | ((DFPType & 1) << 28) | ((DFPRedundantPathLayout & 1) << 29) | ((SFCRC16 & 1) << 30)));
                return data;
            }
        }
    }

    /// <summary>
    /// One subframe of a subframe block: its position (bits 0-6) and data length (bits 8-15).
    /// </summary>
    internal class SubframeData
    {
        public int Position { get; set; }
        public int DataLength { get; set; }

        public byte[] ToByteArray
        {
            get
            {
                byte[] data = new byte[4];
                BufferManager.Write32(data, 0, (uint)((Position & 0x7F) | ((DataLength & 0xFF) << 8)));
                return data;
            }
        }
    }
}
