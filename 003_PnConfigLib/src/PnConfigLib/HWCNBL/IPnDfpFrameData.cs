using System.Collections.Generic;

namespace PnConfigLib.HWCNBL
{
  /// <summary>
  /// A dynamic frame packing (DFP) frame: one frame that carries the subframes of several devices,
  /// keyed by subframe id.
  /// </summary>
  public interface IPnDfpFrameData : IPnFrameData
  {
    bool DfpRedundantPathLayout { get; }
    uint DistributedRestartFactor { get; set; }
    uint DistributedWdFactor { get; }
    bool SfCrc16 { get; set; }
    SortedList<int, IPnSubframeData> Subframes { get; }
  }
}
