using System.Collections.Generic;
using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.GSDImport.Helper
{
    /// <summary>
    /// The subslot layout of one module or access point, collected while it is converted: its
    /// physical and system-defined subslots, its submodules with their plug data, and the names of
    /// its subslots.
    /// </summary>
    internal class SubslotHelper
    {
        /// <summary>
        /// Subslot numbers from 32768 on, which the interface and ports take.
        /// </summary>
        public List<uint> SystemDefinedSubslots { get; } = new List<uint>();

        public List<uint> PhysicalSubslots { get; } = new List<uint>();

        public Dictionary<string, ModuleObject> PhysicalSubmodules { get; } = new Dictionary<string, ModuleObject>();

        public Dictionary<string, ModulePlugData> PhysicalSubmodulePlugData { get; } = new Dictionary<string, ModulePlugData>();

        public Dictionary<string, VirtualSubmodule> VirtualSubmodules { get; } = new Dictionary<string, VirtualSubmodule>();

        public Dictionary<string, ModulePlugData> VirtualSubmodulePlugData { get; } = new Dictionary<string, ModulePlugData>();

        public List<SystemDefinedSubmoduleObject> SystemDefinedSubmodules { get; } = new List<SystemDefinedSubmoduleObject>();

        /// <summary>
        /// The names of the subslots, by subslot number.
        /// </summary>
        public Dictionary<uint, string> SubslotDescriptions { get; } = new Dictionary<uint, string>();

        public void AddAllPhysicalSubslots(IEnumerable<uint> subslots)
        {
            PhysicalSubslots.AddRange(subslots);
        }

        public void AddPhysicalSubmodule(string gsdId, ModuleObject submodule)
        {
            PhysicalSubmodules[gsdId] = submodule;
        }

        public void AddPhysicalSubmodulePlugData(string gsdId, ModulePlugData plugData)
        {
            PhysicalSubmodulePlugData[gsdId] = plugData;
        }

        public void AddVirtualSubmodule(string gsdId, VirtualSubmodule submodule)
        {
            VirtualSubmodules[gsdId] = submodule;
        }

        public void AddVirtualSubmodulePlugData(string gsdId, ModulePlugData plugData)
        {
            VirtualSubmodulePlugData[gsdId] = plugData;
        }

        public void AddSystemDefinedSubmodule(SystemDefinedSubmoduleObject submodule)
        {
            SystemDefinedSubmodules.Add(submodule);
        }

        public void AddSubslotDescription(Subslot subslot)
        {
            SubslotDescriptions[subslot.SubslotNumber] = subslot.Name;
        }
    }
}
