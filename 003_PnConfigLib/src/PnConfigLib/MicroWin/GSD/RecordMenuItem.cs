/*
 * Forms a menu tree in which each item has a name, a GSD ID, its own record fields and nested
 * child items.
 */
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    public class RecordMenuItem
    {
        public string Name { get; set; }
        public string GsdId { get; set; }
        public List<RecordData> RecordDataList { get; set; }
        public List<RecordMenuItem> MenuItems { get; set; }
    }
}
