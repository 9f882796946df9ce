/*
 * Groups one PlugModuleDataItem and its sub-items with a virSubmoduleRefId and a virSubSlotNumber.
 */
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    public class FlatDapModuleContext
    {
        public string virSubmoduleRefId { get; set; }

        public uint virSubSlotNumber { get; set; }

        public PlugModuleDataItem Item { get; set; }

        public List<PlugModuleDataItem> SubItems { get; set; }
    }
}
