using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// A ModuleItem: its subslots, its own virtual submodules, the pluggable submodules its
    /// UseableSubmodules allow (with their plug data) and its system-defined submodules.
    /// </summary>
    public class Module : ModuleObject
    {
        private readonly Dictionary<string, ModulePlugData> m_SubmodulePlugData = new Dictionary<string, ModulePlugData>();
        private readonly List<ModuleObject> m_UseableSubmodules = new List<ModuleObject>();

        internal Module(XElement element, GsdDescription description) : base(element, description)
        {
            XNamespace ns = GsdDescription.Ns;
            PhysicalSubslots = GsdDescription.Values(element, "PhysicalSubslots");
            Subslots = element.Elements(ns + "SubslotList").Elements(ns + "SubslotItem")
                .Select(item => new Subslot(GsdDescription.Number(item, "SubslotNumber"), description.TextOf(item))).ToArray();
            VirtualSubmodules = element.Elements(ns + "VirtualSubmoduleList").Elements(ns + "VirtualSubmoduleItem")
                .Select(item => new VirtualSubmodule(item, description)).ToArray();
            foreach (XElement reference in element.Elements(ns + "UseableSubmodules").Elements(ns + "SubmoduleItemRef"))
            {
                string target = (string)reference.Attribute("SubmoduleItemTarget");
                if (target == null || !description.Submodules.TryGetValue(target, out ModuleObject submodule))
                {
                    continue;
                }

                m_UseableSubmodules.Add(submodule);
                m_SubmodulePlugData[target] = new ModulePlugData(
                    GsdDescription.Values(reference, "AllowedInSubslots"),
                    GsdDescription.Values(reference, "FixedInSubslots"),
                    GsdDescription.Values(reference, "UsedInSubslots"));
            }

            PhysicalSubmodules = m_UseableSubmodules.OfType<VirtualSubmodule>().ToArray();
            XElement systemDefined = element.Element(ns + "SystemDefinedSubmoduleList");
            InterfaceSubmodules = systemDefined?.Elements(ns + "InterfaceSubmoduleItem").Select(item => new InterfaceSubmodule(item, description)).ToArray()
                ?? new InterfaceSubmodule[0];
            PortSubmodules = systemDefined?.Elements(ns + "PortSubmoduleItem").Select(item => new PortSubmodule(item, description)).ToArray()
                ?? new PortSubmodule[0];
        }

        /// <summary>
        /// Subslot numbers (uint) of the PhysicalSubslots attribute; null when it is missing.
        /// </summary>
        public Array PhysicalSubslots { get; }

        /// <summary>
        /// The named subslots (<see cref="Subslot"/>) of the SubslotList.
        /// </summary>
        public Array Subslots { get; }

        /// <summary>
        /// The item's own <see cref="VirtualSubmodule"/>s.
        /// </summary>
        public Array VirtualSubmodules { get; }

        /// <summary>
        /// The pluggable submodules (<see cref="VirtualSubmodule"/>) that UseableSubmodules allows;
        /// pluggable ports are left out here but have plug data.
        /// </summary>
        public Array PhysicalSubmodules { get; }

        internal InterfaceSubmodule[] InterfaceSubmodules { get; }

        internal PortSubmodule[] PortSubmodules { get; }

        /// <summary>
        /// A virtual submodule or a useable submodule (port included) by ID, or null.
        /// </summary>
        public ModuleObject GetSubmodule(string gsdId)
        {
            return VirtualSubmodules.Cast<ModuleObject>().Concat(m_UseableSubmodules).FirstOrDefault(sub => sub.GsdID == gsdId);
        }

        /// <summary>
        /// Where a useable submodule may be plugged; for a virtual submodule, its own fixed
        /// subslots. Null for a submodule this item does not know.
        /// </summary>
        public ModulePlugData GetSubmodulePlugData(string gsdId)
        {
            if (gsdId != null && m_SubmodulePlugData.TryGetValue(gsdId, out ModulePlugData plugData))
            {
                return plugData;
            }

            return VirtualSubmodules.Cast<VirtualSubmodule>().FirstOrDefault(sub => sub.GsdID == gsdId)?.PlugData;
        }

        public bool HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes type)
        {
            return GetSystemDefinedSubmodules(type) != null;
        }

        /// <summary>
        /// The interface submodules (AnyInterfaceSubmodule, isochrone) or the port submodules
        /// (AnyPortSubmodule, port) of the SystemDefinedSubmoduleList; null when there are none.
        /// </summary>
        public Array GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes type)
        {
            Array submodules = type == SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule || type == SystemDefinedSubmoduleTypes.isochrone
                ? InterfaceSubmodules
                : PortSubmodules;
            return submodules.Length > 0 ? submodules : null;
        }
    }

    /// <summary>
    /// A DeviceAccessPointItem: a module in its fixed slot that also says which modules may be
    /// plugged into the device (UseableModules) and where.
    /// </summary>
    public class DeviceAccessPoint : Module
    {
        private readonly List<Module> m_Modules = new List<Module>();
        private readonly Dictionary<string, ModulePlugData> m_ModulePlugData = new Dictionary<string, ModulePlugData>();

        internal DeviceAccessPoint(XElement element, GsdDescription description) : base(element, description)
        {
            XNamespace ns = GsdDescription.Ns;
            PhysicalSlots = GsdDescription.Values(element, "PhysicalSlots");
            uint[] fixedInSlots = GsdDescription.Values(element, "FixedInSlots");
            PlugData = new ModulePlugData(fixedInSlots, fixedInSlots, null);
            DNSCompatibleName = (string)element.Attribute("DNS_CompatibleName");
            MinDeviceInterval = GsdDescription.Number(element, "MinDeviceInterval");
            Slots = element.Elements(ns + "SlotList").Elements(ns + "SlotItem")
                .Select(item => new Slot(GsdDescription.Number(item, "SlotNumber"), description.TextOf(item))).ToArray();
            XElement ioConfigData = element.Element(ns + "IOConfigData");
            IOConfigData = ioConfigData == null ? null : new IOConfigData(ioConfigData);
            XElement relations = element.Element(ns + "ApplicationRelations");
            ApplicationRelations = relations == null ? null : new ApplicationRelations(relations);
            AddressAssignment = GsdDescription.Tokens(element, "AddressAssignment");
            IsExtendedAddressAssignmentSupported = GsdDescription.Flag(element, "ExtendedAddressAssignmentSupported");
            IsCheckDeviceIDAllowed = GsdDescription.Flag(element, "CheckDeviceID_Allowed");
            IsIOXSRequired = GsdDescription.Flag(element, "IOXS_Required", true);
            IsLldpnoDSupported = GsdDescription.Flag(element, "LLDP_NoD_Supported");
            IsMultipleWriteSupported = GsdDescription.Flag(element, "MultipleWriteSupported");
            IsNameOfStationNotTransferable = GsdDescription.Flag(element, "NameOfStationNotTransferable");
            IsParameterizationSpeedupSupported = GsdDescription.Flag(element, "ParameterizationSpeedupSupported");
            IsSharedDeviceSupported = GsdDescription.Flag(element, "SharedDeviceSupported");
            MaxSupportedRecordSize = GsdDescription.Number(element, "MaxSupportedRecordSize");
            NumberOfSubmodules = GsdDescription.Number(element, "NumberOfSubmodules");
            ObjectUUIDLocalIndex = GsdDescription.Number(element, "ObjectUUID_LocalIndex");
            foreach (XElement reference in element.Elements(ns + "UseableModules").Elements(ns + "ModuleItemRef"))
            {
                string target = (string)reference.Attribute("ModuleItemTarget");
                if (target == null || !description.Modules.TryGetValue(target, out Module module))
                {
                    continue;
                }

                m_Modules.Add(module);
                m_ModulePlugData[target] = new ModulePlugData(
                    GsdDescription.Values(reference, "AllowedInSlots"),
                    GsdDescription.Values(reference, "FixedInSlots"),
                    GsdDescription.Values(reference, "UsedInSlots"));
            }
        }

        /// <summary>
        /// Slot numbers (uint) of the device.
        /// </summary>
        public Array PhysicalSlots { get; }

        /// <summary>
        /// The slot the access point is fixed in.
        /// </summary>
        public ModulePlugData PlugData { get; }

        public string DNSCompatibleName { get; }

        /// <summary>
        /// The shortest update time in 31.25 µs units.
        /// </summary>
        public uint MinDeviceInterval { get; }

        /// <summary>
        /// The named slots (<see cref="Slot"/>) of the SlotList.
        /// </summary>
        public Array Slots { get; }

        /// <summary>
        /// The largest IO data of the device; null when the item gives none.
        /// </summary>
        public IOConfigData IOConfigData { get; }

        /// <summary>
        /// The ApplicationRelations of older descriptions, given on the access point; null when
        /// not given.
        /// </summary>
        public ApplicationRelations ApplicationRelations { get; }

        /// <summary>
        /// The IP address assignments (e.g. "DCP", "DHCP", "LOCAL"); null when not given.
        /// </summary>
        public string[] AddressAssignment { get; }

        public bool IsExtendedAddressAssignmentSupported { get; }

        public bool IsCheckDeviceIDAllowed { get; }

        public bool IsIOXSRequired { get; }

        public bool IsLldpnoDSupported { get; }

        public bool IsMultipleWriteSupported { get; }

        public bool IsNameOfStationNotTransferable { get; }

        public bool IsParameterizationSpeedupSupported { get; }

        public bool IsSharedDeviceSupported { get; }

        public uint MaxSupportedRecordSize { get; }

        public uint NumberOfSubmodules { get; }

        public uint ObjectUUIDLocalIndex { get; }

        /// <summary>
        /// The <see cref="Module"/>s that may be plugged into this device.
        /// </summary>
        public Array Modules => m_Modules.ToArray();

        public Module GetModule(string gsdId)
        {
            return m_Modules.FirstOrDefault(module => module.GsdID == gsdId);
        }

        public ModulePlugData GetModulePlugData(string gsdId)
        {
            return gsdId != null && m_ModulePlugData.TryGetValue(gsdId, out ModulePlugData plugData) ? plugData : null;
        }

        /// <summary>
        /// The modules plugged by default: those with fixed or used slots.
        /// </summary>
        public Array GetDefaultModules()
        {
            return m_Modules.Where(module => m_ModulePlugData[module.GsdID].FixedInSlots != null || m_ModulePlugData[module.GsdID].UsedInSlots != null).ToArray();
        }
    }

    /// <summary>
    /// Where an item may be plugged (AllowedInSlots), must be plugged (FixedInSlots) and is
    /// plugged by default (UsedInSlots); slot or subslot numbers as uint, null when not given.
    /// </summary>
    public class ModulePlugData
    {
        internal ModulePlugData(uint[] allowedInSlots, uint[] fixedInSlots, uint[] usedInSlots)
        {
            AllowedInSlots = allowedInSlots;
            FixedInSlots = fixedInSlots;
            UsedInSlots = usedInSlots;
        }

        public uint[] AllowedInSlots { get; }

        public uint[] FixedInSlots { get; }

        public uint[] UsedInSlots { get; }
    }

    /// <summary>
    /// The IOConfigData of an access point: the largest input, output and total IO data of the
    /// device in bytes, with and without the status bytes (the application lengths).
    /// </summary>
    public class IOConfigData
    {
        internal IOConfigData(XElement element)
        {
            MaxInputLength = GsdDescription.Number(element, "MaxInputLength");
            MaxOutputLength = GsdDescription.Number(element, "MaxOutputLength");
            MaxDataLength = GsdDescription.Number(element, "MaxDataLength", MaxInputLength + MaxOutputLength);
            IsMaxApplicationInputLength = element.Attribute("MaxApplicationInputLength") != null;
            IsMaxApplicationOutputLength = element.Attribute("MaxApplicationOutputLength") != null;
            MaxApplicationInputLength = GsdDescription.Number(element, "MaxApplicationInputLength");
            MaxApplicationOutputLength = GsdDescription.Number(element, "MaxApplicationOutputLength");
            MaxApplicationDataLength = GsdDescription.Number(element, "MaxApplicationDataLength");
            ApplicationLengthIncludesIoxS = GsdDescription.Flag(element, "ApplicationLengthIncludesIOxS");
        }

        public uint MaxInputLength { get; }

        public uint MaxOutputLength { get; }

        /// <summary>
        /// Defaults to the sum of the input and output lengths.
        /// </summary>
        public uint MaxDataLength { get; }

        public bool IsMaxApplicationInputLength { get; }

        public bool IsMaxApplicationOutputLength { get; }

        public long MaxApplicationInputLength { get; }

        public long MaxApplicationOutputLength { get; }

        /// <summary>
        /// 0 when not given.
        /// </summary>
        public long MaxApplicationDataLength { get; }

        public bool ApplicationLengthIncludesIoxS { get; }
    }

    /// <summary>
    /// A SlotItem: a slot number with its name.
    /// </summary>
    public class Slot
    {
        internal Slot(uint slotNumber, string name)
        {
            SlotNumber = slotNumber;
            Name = name;
        }

        public uint SlotNumber { get; }

        public string Name { get; }
    }

    /// <summary>
    /// A SubslotItem: a subslot number with its name.
    /// </summary>
    public class Subslot
    {
        internal Subslot(uint subslotNumber, string name)
        {
            SubslotNumber = subslotNumber;
            Name = name;
        }

        public uint SubslotNumber { get; }

        public string Name { get; }
    }
}
