/*
 * Describes one pluggable item: its type, identification info, IO data, whether it is mandatory,
 * and its slot number and name.
 */
namespace PnConfigLib.MicroWin.GSD
{
    public class PlugModuleDataItem
    {
        public PlugModuleType Type { get; set; }

        public ModuleDataBaseInfo Info { get; set; }

        public IoData IoData { get; set; }

        public bool IsMandatory { get; set; }

        public uint SlotNumber { get; set; }

        public string SlotName { get; set; }
    }
}
