using System.Collections.Generic;
using System.Xml.Serialization;

// The parts of the configuration model the input checks (Consistency/XmlChecker*) read: media
// redundancy rings, interface options, IO communication and IO cycle, shared devices, router
// settings and the parameter records of modules and submodules. An options element the file
// leaves out reads as its defaults.
namespace PnConfigLib.ConfigReader.Configuration
{
    public partial class CentralAdvancedOptionsType
    {
        public CentralDeviceInterfaceOptionsType InterfaceOptions { get; set; } = new CentralDeviceInterfaceOptionsType();

        [XmlElement("MediaRedundancy")]
        public List<MrpRingType> MediaRedundancy { get; set; }
    }

    public class CentralDeviceInterfaceOptionsType
    {
        [XmlAttribute]
        public bool SupportDeviceReplacementWithoutExchangeableMedium { get; set; }

        [XmlAttribute]
        public bool PermitOverwritingOfDeviceNamesOfAllAssignedIODevices { get; set; }
    }

    public partial class CentralAdvancedOptionsTypeRealTimeSettings
    {
        public CentralAdvancedOptionsTypeRealTimeSettingsIOCommunication IOCommunication { get; set; } = new CentralAdvancedOptionsTypeRealTimeSettingsIOCommunication();
    }

    /// <summary>
    /// The send clock of a controller's own IO communication, outside a sync domain's.
    /// </summary>
    public class CentralAdvancedOptionsTypeRealTimeSettingsIOCommunication
    {
        [XmlAttribute]
        public float SendClock { get; set; }

        [XmlIgnore]
        public bool SendClockSpecified { get; set; }
    }

    public partial class DecentralAdvancedOptionsType
    {
        [XmlElement("MediaRedundancy")]
        public List<MrpRingType> MediaRedundancy { get; set; }
    }

    public partial class DecentralAdvancedOptionsTypeRealTimeSettings
    {
        public IOCycleType IOCycle { get; set; } = new IOCycleType();
    }

    public class IOCycleType
    {
        public IOCycleTypeSharedDevicePart SharedDevicePart { get; set; } = new IOCycleTypeSharedDevicePart();

        public IOCycleTypeUpdateTime UpdateTime { get; set; } = new IOCycleTypeUpdateTime();
    }

    public class IOCycleTypeSharedDevicePart
    {
        [XmlAttribute]
        public uint IOControllerOutsideProjectWithAccessToThisIODevice { get; set; }

        [XmlAttribute]
        public float IODeviceSendClock { get; set; }
    }

    /// <summary>
    /// A Value of 0 means none is given.
    /// </summary>
    public class IOCycleTypeUpdateTime
    {
        [XmlAttribute]
        public IOCycleTypeUpdateTimeMode Mode { get; set; }

        [XmlIgnore]
        public bool ModeSpecified { get; set; }

        [XmlAttribute]
        public float Value { get; set; }
    }

    public partial class DecentralDeviceType
    {
        /// <summary>
        /// The controllers that share the device, each with the modules and submodules it gets.
        /// </summary>
        [XmlElement("SharedDevice")]
        public List<SharedDeviceType> SharedDevice { get; set; }
    }

    public class SharedDeviceType
    {
        [XmlElement("SharedModule")]
        public List<SharedModuleType> SharedModule { get; set; }

        /// <summary>
        /// The central device the device is shared with.
        /// </summary>
        [XmlAttribute]
        public string DeviceRefID { get; set; }

        [XmlAttribute]
        public bool IsPDEVShared { get; set; }
    }

    /// <summary>
    /// A ModuleRefID equal to the device's own ID stands for the head module.
    /// </summary>
    public class SharedModuleType
    {
        [XmlElement("SharedSubmodule")]
        public List<SharedSubmoduleType> SharedSubmodule { get; set; }

        [XmlAttribute]
        public string ModuleRefID { get; set; }
    }

    public class SharedSubmoduleType
    {
        [XmlAttribute]
        public string SubmoduleRefID { get; set; }
    }

    public partial class DecentralIPProtocolTypeSetInTheProject
    {
        [XmlAttribute]
        public string RouterAddress { get; set; }

        [XmlAttribute]
        public bool SynchronizeRouterSettingsWithIOController { get; set; }
    }

    public partial class SubnetDomainManagement
    {
        [XmlArrayItem("MrpDomain")]
        public List<MrpDomainType> MrpDomains { get; set; }

        [XmlIgnore]
        public bool MrpDomainsSpecified => MrpDomains != null && MrpDomains.Count != 0;
    }

    public partial class ModuleType
    {
        [XmlArrayItem("ParameterRecordDataItem")]
        public List<ParameterRecordDataItemsTypeParameterRecordDataItem> ParameterRecordDataItems { get; set; }

        [XmlIgnore]
        public bool ParameterRecordDataItemsSpecified => ParameterRecordDataItems != null && ParameterRecordDataItems.Count != 0;
    }

    public partial class ModuleTypeSubmodule
    {
        [XmlArrayItem("ParameterRecordDataItem")]
        public List<ParameterRecordDataItemsTypeParameterRecordDataItem> ParameterRecordDataItems { get; set; }

        [XmlIgnore]
        public bool ParameterRecordDataItemsSpecified => ParameterRecordDataItems != null && ParameterRecordDataItems.Count != 0;
    }
}
