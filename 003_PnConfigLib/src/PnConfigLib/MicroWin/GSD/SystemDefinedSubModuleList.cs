/*
 * Groups one interface submodule item with the base info of each port submodule.
 */
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    public class SystemDefinedSubModuleList
    {
        public InterfaceSubModuleItem InterfaceSubModuleItem { get; set; }

        public List<SubMoudleBaseInfo> PortSubMoudleItem { get; set; }
    }
}
