using System;
using System.Collections.Generic;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.DataModel.PCLCatalogObjects
{
    /// <summary>
    /// A catalogue entry: the attributes an object made from it starts with.
    /// </summary>
    public class PclCatalogObject
    {
        public AttributeAccess AttributeAccess { get; } = new AttributeAccess();
    }

    public class SubmoduleCatalog : PclCatalogObject
    {
        /// <summary>
        /// The <see cref="ParameterRecordData"/> of the description; null when it has none.
        /// </summary>
        public Array ParameterRecordDataList { get; set; }

        public IOData IOData { get; set; }
    }

    public class PortCatalog : PclCatalogObject
    {
        public string GsdId { get; set; }

        /// <summary>
        /// The business-logic classes an object made from the entry is decorated with.
        /// </summary>
        public List<Type> DecorationList { get; } = new List<Type>();

        public Array ParameterRecordDataList { get; set; }
    }

    /// <summary>
    /// A PROFINET interface entry with its ports.
    /// </summary>
    public class InterfaceCatalog : PclCatalogObject
    {
        public List<PortCatalog> PortList { get; } = new List<PortCatalog>();

        public List<Type> DecorationList { get; } = new List<Type>();

        public Array ParameterRecordDataList { get; set; }
    }

    /// <summary>
    /// A module entry with the virtual submodules every such module holds.
    /// </summary>
    public class ModuleCatalog : PclCatalogObject
    {
        public List<SubmoduleCatalog> VirtualSubmoduleList { get; set; } = new List<SubmoduleCatalog>();

        /// <summary>
        /// The physical subslot numbers of the description, its available subslots.
        /// </summary>
        public Array AvailableSubSlots { get; set; }

        /// <summary>
        /// Where each pluggable submodule may be plugged, by its ID.
        /// </summary>
        public Dictionary<string, ModulePlugData> PluggableSubmoduleList { get; } = new Dictionary<string, ModulePlugData>();

        /// <summary>
        /// The ports the module brings, by subslot number.
        /// </summary>
        public Dictionary<uint, PortCatalog> SystemDefinedPorts { get; } = new Dictionary<uint, PortCatalog>();

        /// <summary>
        /// The pluggable port submodules the module takes, by ID.
        /// </summary>
        public Dictionary<string, PortCatalog> PluggablePorts { get; } = new Dictionary<string, PortCatalog>();
    }

    /// <summary>
    /// An IO device entry: its head module and its interface.
    /// </summary>
    public class DecentralDeviceCatalog : ModuleCatalog
    {
        public InterfaceCatalog Interface { get; set; }

        /// <summary>
        /// The named slots (<see cref="Slot"/>) of the device.
        /// </summary>
        public Array AvailableSlots { get; set; }

        public List<uint> PhysicalSubslotList { get; } = new List<uint>();

        /// <summary>
        /// Where each module may be plugged, by its ID.
        /// </summary>
        public Dictionary<string, ModulePlugData> PluggableModuleList { get; } = new Dictionary<string, ModulePlugData>();

        /// <summary>
        /// The interface and port submodules of the access point.
        /// </summary>
        public List<SystemDefinedSubmoduleObject> SystemDefinedSubmoduleList { get; } = new List<SystemDefinedSubmoduleObject>();
    }

    /// <summary>
    /// An IO controller entry: the station and its interface.
    /// </summary>
    public class CentralDeviceCatalog : PclCatalogObject
    {
        public InterfaceCatalog Interface { get; set; }
    }
}
