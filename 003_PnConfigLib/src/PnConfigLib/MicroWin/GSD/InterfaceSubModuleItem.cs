/*
 * SendClockFactor gathers lists of send clocks and of reduction ratios (all, power-of-two and
 * non-power-of-two), plus a maximum isochronous-mode ratio. InterfaceSubModuleItem holds submodule
 * base info, a general and an RT class 3 timing set, and a parameterization-disallowed flag.
 */
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    public class SendClockFactor
    {
        public List<uint> SendClock { get; set; }

        public List<uint> ReductionRatio { get; set; }

        public List<uint> ReductionRatioPow2 { get; set; }

        public List<uint> ReductionRatioNonPow2 { get; set; }

        public uint MaxReductionRatioIsochroneMode { get; set; }
    }

    public class InterfaceSubModuleItem
    {
        public SubMoudleBaseInfo SubModuleBaseInfo { get; set; }

        public SendClockFactor TimingProperties { get; set; }

        public SendClockFactor RT_Class3TimingProperties { get; set; }

        public bool ParamterlizationDisallowed { get; set; }
    }
}
