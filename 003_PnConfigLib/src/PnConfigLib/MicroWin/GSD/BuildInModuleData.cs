/*
 * Groups one DapModuleData with a list of ModuleData entries and holds no logic.
 */
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    public class BuildInModuleData
    {
        public DapModuleData DapModuleData { get; set; }
        public List<ModuleData> ModuleData { get; set; }
    }
}
