/*
 * Describes one module: its identification info, physical subslot numbers, IO data and built-in
 * submodules.
 */
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    public class ModuleData
    {
        public ModuleDataBaseInfo ModuleBaseInfo { get; set; }

        public List<uint> PhysicalSubSlots { get; set; }

        public IoData IoData { get; set; }

        public List<SubModuleItem> BuildInSubModuleList { get; set; }
    }
}
