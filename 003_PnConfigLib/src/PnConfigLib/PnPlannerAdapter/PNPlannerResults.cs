using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.DomainManagement;

namespace PnConfigLib.PnPlannerAdapter
{
    /// <summary>
    /// What the planner's output gives a sync domain: bandwidths, and per IRT switch (by its name)
    /// the frame, begin/end and phase blocks of its records.
    /// </summary>
    internal class PNPlannerResults
    {
        /// <summary>
        /// The IRT top ports of each switch interface, keyed by the interface's hash code.
        /// </summary>
        public Dictionary<int, HashSet<PortElement>> AllIrtTopPorts { get; } = new Dictionary<int, HashSet<PortElement>>();

        /// <summary>
        /// The bandwidths of the phases, per controller interface (name with container and station).
        /// </summary>
        public Dictionary<string, List<IPnPlannerOutputBandwidthsForPhases>> BandwidthsForPhases { get; } = new Dictionary<string, List<IPnPlannerOutputBandwidthsForPhases>>();

        public long CalculatedPartIrt { get; set; }

        public long CalculatedPartRt { get; set; }

        public Dictionary<string, Dictionary<int, List<IPnPlannerOutputBeginEndAssignment>>> Config2008BeginEndAssigmentBlocks { get; } = new Dictionary<string, Dictionary<int, List<IPnPlannerOutputBeginEndAssignment>>>();

        public Dictionary<string, List<IPnPlannerOutputFrame>> Config2008FramesBlocks { get; } = new Dictionary<string, List<IPnPlannerOutputFrame>>();

        public Dictionary<string, Dictionary<int, int>> Config2008MaxLineRxDelays { get; } = new Dictionary<string, Dictionary<int, int>>();

        public Dictionary<string, Dictionary<int, List<IPnPlannerOutputPhaseAssignment>>> Config2008PhaseAssigmentBlocks { get; } = new Dictionary<string, Dictionary<int, List<IPnPlannerOutputPhaseAssignment>>>();

        /// <summary>
        /// The end of the local RTC3 period of each switch that is not synchronized.
        /// </summary>
        public Dictionary<Interface, long> LocalRxPeriodNoSyncValues { get; } = new Dictionary<Interface, long>();

        public int MaxRTC12FrameLength { get; set; }

        /// <summary>
        /// The number of phases the phase assignments cover: the highest reduction ratio of the
        /// switches' frames, at least 1.
        /// </summary>
        public int MaxReductionRatio
        {
            get { return Config2008FramesBlocks.Values.SelectMany(frames => frames).Select(frame => frame.ReductionRatio).DefaultIfEmpty(1).Max(); }
        }

        public string PnPlannerOutputFingerprint { get; set; }
    }

    /// <summary>
    /// A port of an IRT switch the planner names: its number (counted from 1) and whether it uses
    /// the short preamble.
    /// </summary>
    internal class PortElement
    {
        public PortElement(int nr)
        {
            Nr = nr;
        }

        public int Nr { get; }

        public bool UsingShortPreamble { get; set; }

        public override bool Equals(object obj)
        {
            return obj is PortElement other && other.Nr == Nr;
        }

        public override int GetHashCode()
        {
            return Nr;
        }
    }

    /// <summary>
    /// The frames of each interface of a sync domain (the controllers', and the switches' of an IRT
    /// top island).
    /// </summary>
    internal class InterfaceFrameDataList
    {
        public InterfaceFrameDataList(Dictionary<Interface, List<HWCNBL.IPnFrameData>> allPnFrames)
        {
            AllPnFrames = allPnFrames;
        }

        public Dictionary<Interface, List<HWCNBL.IPnFrameData>> AllPnFrames { get; private set; }

        /// <summary>
        /// Takes over the frames of the other list.
        /// </summary>
        public void SetAllPnFrames(InterfaceFrameDataList other)
        {
            AllPnFrames = other.AllPnFrames;
        }
    }
}
