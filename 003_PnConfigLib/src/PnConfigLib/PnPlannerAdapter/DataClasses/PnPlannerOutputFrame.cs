using System.Collections.Generic;
using PnConfigLib.HWCNBL.DomainManagement;

namespace PnConfigLib.PnPlannerAdapter.DataClasses
{
    /// <summary>
    /// A frame as the planner's output gives it: a planned frame of the Frames section, or a
    /// message of an IRT switch (RxPortMsg, TxLocalMsg).
    /// </summary>
    internal class PnPlannerOutputFrame : IPnPlannerOutputFrame
    {
        public int ControllerLocalPhase { get; set; }
        public int ControllerLocalReductionRatio { get; set; }
        public int DeviceLocalPhase { get; set; }
        public int DeviceLocalReductionRatio { get; set; }
        public int EtherType { get; set; }
        public int FrameID { get; set; }
        public uint FrameSendOffset { get; set; }
        public int Length { get; set; }
        public int Local { get; set; }
        public int MeaningFrameSendOffset { get; set; }
        public int OriginalFrameID { get; set; }
        public int Padding { get; set; }
        public int Phase { get; set; }
        public IList<int> Ports { get; } = new List<int>();
        public IList<long> PossibleReductionRatios { get; } = new List<long>();
        public int ReductionRatio { get; set; }
        public int RedundantFrameID { get; set; }
        public int RxPort { get; set; }
        public int SendclockFactor { get; set; }
        public bool SfCrc16 { get; set; }

        /// <summary>
        /// The DFP subframes; null for a frame without any.
        /// </summary>
        public IList<IPnPlannerOutputSubframe> Subframes { get; set; }

        public int SyncFrame { get; set; }
    }

    /// <summary>
    /// A DFP subframe of a planned frame (DfpSubFrame).
    /// </summary>
    internal class PnPlannerOutputSubframe : IPnPlannerOutputSubframe
    {
        public int SubframeId { get; set; }
        public int Length { get; set; }
        public int Padding { get; set; }
        public int MsgId { get; set; }
        public int SFLength { get; set; }
    }

    /// <summary>
    /// The red and orange period bounds of one begin/end assignment of a port.
    /// </summary>
    internal class PnPlannerOutputBeginEndAssignment : IPnPlannerOutputBeginEndAssignment
    {
        public uint RX_OrangePeriodBegin { get; set; }
        public uint RX_RedOrangePeriodEnd { get; set; }
        public uint RX_RedPeriodBegin { get; set; }
        public uint TX_OrangePeriodBegin { get; set; }
        public uint TX_RedOrangePeriodEnd { get; set; }
        public uint TX_RedPeriodBegin { get; set; }
    }

    /// <summary>
    /// The begin/end assignment numbers one phase of a port refers to; -1 until a period group
    /// names the phase in that direction.
    /// </summary>
    internal class PnPlannerOutputPhaseAssignment : IPnPlannerOutputPhaseAssignment
    {
        public int Phase { get; set; }
        public int RX_OrangeBegin { get; set; } = -1;
        public int RX_ReservedBegin { get; set; } = -1;
        public int RX_ReservedEnd { get; set; } = -1;
        public int TX_OrangeBegin { get; set; } = -1;
        public int TX_ReservedBegin { get; set; } = -1;
        public int TX_ReservedEnd { get; set; } = -1;
    }

    /// <summary>
    /// The input and output bandwidth of one phase.
    /// </summary>
    internal class PnPlannerOutputBandwidthsForPhases : IPnPlannerOutputBandwidthsForPhases
    {
        public int InputBandwidth { get; set; }
        public int OutputBandwidth { get; set; }
        public int Phase { get; set; }
    }

    /// <summary>
    /// A DFP frame the planner made and the original frames it replaces.
    /// </summary>
    internal class DfpFrameModification
    {
        public DfpFrameModification(List<HWCNBL.IPnFrameData> originalFrames, HWCNBL.IPnDfpFrameData dfpFrame)
        {
            OriginalFrames = originalFrames;
            DfpFrame = dfpFrame;
        }

        public List<HWCNBL.IPnFrameData> OriginalFrames { get; }

        public HWCNBL.IPnDfpFrameData DfpFrame { get; }
    }
}
