using System.Collections.Generic;
using PnConfigLib.HWCNBL;

namespace PnConfigLib.BusinessLogic.PnPlannerAdapter.DataClasses
{
    /// <summary>
    /// A DFP frame the planner packed: it stands for the frames of several IO devices, whose core
    /// ids it holds, and carries one subframe for each of them.
    /// </summary>
    internal class PnDfpFrameData : IPnDfpFrameData
    {
        public PnDfpFrameData(List<int> coreIds)
        {
            CoreIds = coreIds ?? new List<int>();
        }

        /// <summary>
        /// The frame's length on the wire: preamble (one byte when the short preamble is used for
        /// an RTC3 frame, else eight), Ethernet header with VLAN tag (18), frame id (2), the data
        /// (at least 40 bytes), the APDU status (4) and the frame check sequence (4).
        /// </summary>
        public long GetTotalFrameLength(bool useShortPreambleForRTC3)
        {
            long preamble = useShortPreambleForRTC3 && FrameClass == 3 ? 1 : 8;
            return preamble + 18 + 2 + System.Math.Max(DataLength, 40) + 4 + 4;
        }

        public IList<int> CoreIds { get; }
        public int CoreId { get { return CoreIds.Count > 0 ? CoreIds[0] : 0; } }
        public string Version { get; set; }
        public long FrameID { get; set; }
        public long RedundantFrameID { get; set; }
        public int StationNumber { get; set; }
        public long FrameType { get; set; }
        public byte FrameDirection { get; set; }
        public long FrameClass { get; set; }
        public long DataLength { get; set; }
        public long SharedDataLength { get; set; }
        public long DeviceLocalReductionRatio { get; set; }
        public int ReductionGranularity { get; set; }
        public long SendClockFactor { get; set; }
        public long ControllerLocalReductionRatio { get; set; }
        public long DeviceLocalPhase { get; set; }
        public long ControllerLocalPhase { get; set; }
        public long MinFrameIntervall { get; set; }
        public uint NumberOfARs { get; set; }
        public long Sequence { get; set; }
        public bool HasNotAssignedSubmodule { get; set; }
        public IList<long> SuppRRPow { get; } = new List<long>();
        public IList<long> SuppRRNonPow { get; } = new List<long>();
        public IList<long> SuppSendClockFactors { get; } = new List<long>();
        public byte UpdateTimeMode { get; set; }
        public byte IoSyncRole { get; set; }
        public bool HasUsingData { get; set; }
        public int FrameMultiplier { get; set; } = 1;
        public long DataHoldFactor { get; set; }
        public long WatchdogFactor { get; set; }
        public long FixedPhaseNumber { get; set; }
        public int ProxyNumber { get; set; }
        public int MinAutomaticUnsyncUpdateTime { get; set; }
        public int GroupNo { get; set; }
        public int IOCRReferenceNo { get; set; }
        public int SlotNumber { get; set; }
        public int SubSlotNumber { get; set; }
        public IList<long> PossibleReductionRatios { get; } = new List<long>();

        public void SetPossibleReductionRatios(IEnumerable<long> list)
        {
            PossibleReductionRatios.Clear();
            foreach (long ratio in list)
            {
                PossibleReductionRatios.Add(ratio);
            }
        }

        public bool FrameIdSet { get; set; }
        public bool DfpRedundantPathLayout { get; set; }
        public uint DistributedRestartFactor { get; set; }
        public uint DistributedWdFactor { get; set; }
        public bool SfCrc16 { get; set; }

        /// <summary>
        /// The subframes, by subframe id.
        /// </summary>
        public SortedList<int, IPnSubframeData> Subframes { get; } = new SortedList<int, IPnSubframeData>();
    }

    /// <summary>
    /// One device's subframe in a DFP frame, and the frame it came from.
    /// </summary>
    internal class PnSubframeData : IPnSubframeData
    {
        public PnSubframeData(int coreId)
        {
            CoreId = coreId;
        }

        public int CoreId { get; }
        public int SubframeId { get; set; }
        public int SubframeLength { get; set; }

        /// <summary>
        /// Bytes that pad the subframe's data to an even length.
        /// </summary>
        public int AlignmentByteCount { get { return SubframeLength % 2; } }

        public long OriginalFrameId { get; set; }
        public long SharedDataLength { get; set; }
        public uint NumberOfARs { get; set; }
        public int StationNumber { get; set; }
    }
}
