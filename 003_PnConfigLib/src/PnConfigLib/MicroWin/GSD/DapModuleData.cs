/*
 * ModuleDataBaseInfo gathers the identification fields a module carries, and DapModuleData
 * combines one such record with physical slot numbers and system-defined submodule lists.
 * PhysicalSlots starts as an empty list, while the submodule list starts null.
 */
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    public class ModuleDataBaseInfo
    {
        public string GsdID { get; set; }

        public string Name { get; set; }

        public string OrderNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public string SoftwareVerison { get; set; }

        public string Description { get; set; }

        public uint IdentNumber { get; set; }
    }

    public class DapModuleData
    {
        public ModuleDataBaseInfo DapBaseInfo { get; set; }

        public List<uint> PhysicalSlots { get; set; } = new List<uint>();

        public List<SystemDefinedSubModuleList> SystemDefinedSubModuleList { get; set; }
    }
}
