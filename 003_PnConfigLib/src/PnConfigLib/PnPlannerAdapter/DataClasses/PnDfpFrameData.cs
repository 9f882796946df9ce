using System.Collections.Generic;
using PnConfigLib.HWCNBL;
using PnConfigLib.HWCNBL.PnFrameGeneration;

namespace PnConfigLib.BusinessLogic.PnPlannerAdapter.DataClasses
{
    /// <summary>
    /// A DFP frame the planner packed: it stands for the frames of several IO devices, whose core
    /// ids it holds, and carries one subframe for each of them.
    /// </summary>
    internal class PnDfpFrameData : PnFrameData, IPnDfpFrameData
    {
        public PnDfpFrameData(List<int> coreIds) : base(coreIds ?? new List<int>())
        {
        }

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
