using System.Collections.Generic;
using System.Xml.Serialization;

// The input model of the configuration XML file, in the form a schema tool generates: optional
// values and wrapped lists carry a ...Specified flag, and a choice of elements is held in Item
// (with ItemElementName where the element name alone tells the choice).
namespace PnConfigLib.ConfigReader.Configuration
{
    /// <summary>
    /// An interface of a central or decentral device in the configuration.
    /// </summary>
    public interface IConfigInterface
    {
        /// <summary>
        /// Lets code treat the central and the decentral interface alike by their reference ID.
        /// </summary>
        string InterfaceRefID { get; set; }
    }

    /// <summary>
    /// IsNullable = false: the root element is never written as an xsi:nil element.
    /// </summary>
    [XmlRoot("Configuration", IsNullable = false)]
    public class Configuration
    {
        public Devices Devices { get; set; }

        [XmlElement("Subnet")]
        public List<Subnet> Subnet { get; set; }

        /// <summary>
        /// Attributes without a given name are read and written under the property name, so
        /// renaming any such property changes the file format; schemaVersion is spelled as the
        /// attribute is.
        /// </summary>
        [XmlAttribute]
        public string ConfigurationID { get; set; }

        [XmlAttribute]
        public string ConfigurationName { get; set; }

        [XmlAttribute]
        public string ListOfNodesRefID { get; set; }

        [XmlAttribute]
        public string TopologyRefID { get; set; }

        [XmlAttribute]
        public string schemaVersion { get; set; }
    }

    public class Devices
    {
        [XmlElement("CentralDevice")]
        public List<CentralDeviceType> CentralDevice { get; set; }

        [XmlElement("DecentralDevice")]
        public List<DecentralDeviceType> DecentralDevice { get; set; }
    }

    public class CentralDeviceType
    {
        public CentralDeviceTypeCentralDeviceInterface CentralDeviceInterface { get; set; }

        [XmlAttribute]
        public string DeviceRefID { get; set; }
    }

    public partial class CentralDeviceTypeCentralDeviceInterface : IConfigInterface
    {
        public CentralDeviceEthernetAddressesType EthernetAddresses { get; set; }

        public CentralAdvancedOptionsType AdvancedOptions { get; set; }

        [XmlAttribute]
        public string InterfaceRefID { get; set; }
    }

    public class CentralDeviceEthernetAddressesType
    {
        public CentralIPProtocolType IPProtocol { get; set; }

        public CentralDeviceNameType PROFINETDeviceName { get; set; }

        [XmlAttribute]
        public string SubnetRefID { get; set; }

        [XmlAttribute]
        public string IOSystemRefID { get; set; }
    }

    public class CentralIPProtocolType
    {
        /// <summary>
        /// Item is a CentralIPProtocolTypeSetInTheProject when the SetInTheProject element is
        /// present, and null when it is absent.
        /// </summary>
        [XmlElement("SetInTheProject", typeof(CentralIPProtocolTypeSetInTheProject))]
        public object Item { get; set; }
    }

    public class CentralIPProtocolTypeSetInTheProject
    {
        [XmlAttribute]
        public string IPAddress { get; set; }

        [XmlAttribute]
        public string SubnetMask { get; set; }
    }

    public class CentralDeviceNameType
    {
        /// <summary>
        /// Item holds the PNDeviceName text as a string, or null when the element is absent.
        /// </summary>
        [XmlElement("PNDeviceName", typeof(string))]
        public object Item { get; set; }
    }

    public partial class CentralAdvancedOptionsType
    {
        public CentralAdvancedOptionsTypeIsochronousMode IsochronousMode { get; set; }

        public CentralAdvancedOptionsTypeRealTimeSettings RealTimeSettings { get; set; }

        /// <summary>
        /// Wrapped list: the Port items sit inside one Ports element.
        /// </summary>
        [XmlArrayItem("Port")]
        public List<PortType> Ports { get; set; }

        /// <summary>
        /// Read-only flag the serializer consults when writing: a null or empty list is left out
        /// rather than written as an empty Ports element.
        /// </summary>
        [XmlIgnore]
        public bool PortsSpecified => Ports != null && Ports.Count != 0;
    }

    public class CentralAdvancedOptionsTypeIsochronousMode
    {
        /// <summary>
        /// A non-null Item marks the AutomaticSetting element as present; its text is kept as a
        /// string.
        /// </summary>
        [XmlElement("AutomaticSetting", typeof(string))]
        public object Item { get; set; }

        [XmlAttribute]
        public float ApplicationCycle { get; set; }

        /// <summary>
        /// Set by the serializer when the attribute is present, since ApplicationCycle alone cannot
        /// tell an absent attribute from 0.
        /// </summary>
        [XmlIgnore]
        public bool ApplicationCycleSpecified { get; set; }
    }

    public partial class CentralAdvancedOptionsTypeRealTimeSettings
    {
        public CentralAdvancedOptionsTypeRealTimeSettingsSynchronization Synchronization { get; set; }
    }

    public class CentralAdvancedOptionsTypeRealTimeSettingsSynchronization
    {
        [XmlAttribute]
        public string SyncDomainRefID { get; set; }

        /// <summary>
        /// Enums are written by member name. An absent attribute reads as the first member,
        /// Unsynchronized, so that member has to stay first.
        /// </summary>
        [XmlAttribute]
        public SyncRole SynchronizationRole { get; set; }
    }

    public enum SyncRole
    {
        Unsynchronized,
        SyncMaster,
        SyncSlave
    }

    public partial class DecentralDeviceType
    {
        public DecentralDeviceTypeDecentralDeviceInterface DecentralDeviceInterface { get; set; }

        [XmlElement("Module")]
        public List<ModuleType> Module { get; set; }

        [XmlAttribute]
        public string DeviceRefID { get; set; }
    }

    public class DecentralDeviceTypeDecentralDeviceInterface : IConfigInterface
    {
        public DecentralDeviceEthernetAddressesType EthernetAddresses { get; set; }

        public DecentralAdvancedOptionsType AdvancedOptions { get; set; }

        public IsochronousModeType IsochronousMode { get; set; }

        [XmlAttribute]
        public string InterfaceRefID { get; set; }
    }

    public class DecentralDeviceEthernetAddressesType
    {
        public DecentralIPProtocolType IPProtocol { get; set; }

        public DecentralDeviceEthernetAddressesTypePROFINETDeviceName PROFINETDeviceName { get; set; }

        [XmlAttribute]
        public string SubnetRefID { get; set; }

        [XmlAttribute]
        public string IOSystemRefID { get; set; }
    }

    public class DecentralIPProtocolType
    {
        /// <summary>
        /// SetByTheIOController maps to a plain object, so the type of Item alone cannot tell the
        /// choice; ItemElementName names it.
        /// </summary>
        [XmlElement("SetByTheIOController", typeof(object))]
        [XmlElement("SetInTheProject", typeof(DecentralIPProtocolTypeSetInTheProject))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        /// <summary>
        /// Filled on reading; on writing it has to name the element that Item belongs to.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    /// <summary>
    /// The member names are the element names XmlChoiceIdentifier matches, so they must stay equal
    /// to them; the enum itself is kept out of the schema.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        SetByTheIOController,
        SetInTheProject
    }

    public partial class DecentralIPProtocolTypeSetInTheProject
    {
        [XmlAttribute]
        public string IPAddress { get; set; }

        [XmlAttribute]
        public string SubnetMask { get; set; }
    }

    public class DecentralDeviceEthernetAddressesTypePROFINETDeviceName
    {
        /// <summary>
        /// Item holds the PNDeviceName text as a string, or null without the element.
        /// </summary>
        [XmlElement("PNDeviceName", typeof(string))]
        public object Item { get; set; }

        /// <summary>
        /// No Specified flag: an absent DeviceNumber reads as 0.
        /// </summary>
        [XmlAttribute]
        public uint DeviceNumber { get; set; }
    }

    public partial class DecentralAdvancedOptionsType
    {
        public DecentralAdvancedOptionsTypeRealTimeSettings RealTimeSettings { get; set; }

        [XmlArrayItem("Port")]
        public List<PortType> Ports { get; set; }

        /// <summary>
        /// As in CentralAdvancedOptionsType, a null or empty list is not written.
        /// </summary>
        [XmlIgnore]
        public bool PortsSpecified => Ports != null && Ports.Count != 0;
    }

    public partial class DecentralAdvancedOptionsTypeRealTimeSettings
    {
        public DecentralAdvancedOptionsTypeRealTimeSettingsSynchronization Synchronization { get; set; }
    }

    public class DecentralAdvancedOptionsTypeRealTimeSettingsSynchronization
    {
        [XmlAttribute]
        public string SyncDomainRefID { get; set; }

        [XmlAttribute]
        public SyncRole SynchronizationRole { get; set; }
    }

    public class IsochronousModeType
    {
        [XmlElement("IsochronousSubmodule")]
        public List<IsochronousModeTypeIsochronousSubmodule> IsochronousSubmodule { get; set; }

        /// <summary>
        /// An absent attribute reads as false.
        /// </summary>
        [XmlAttribute]
        public bool IsoModeEnabled { get; set; }
    }

    public class IsochronousModeTypeIsochronousSubmodule
    {
        [XmlAttribute]
        public string ModuleRefID { get; set; }

        [XmlAttribute]
        public string SubmoduleRefID { get; set; }
    }

    public partial class ModuleType
    {
        /// <summary>
        /// The list holds ModuleTypeInputAddresses and ModuleTypeOutputAddresses objects in file
        /// order; readers tell the two apart by type.
        /// </summary>
        [XmlArrayItem("InputAddresses", typeof(ModuleTypeInputAddresses))]
        [XmlArrayItem("OutputAddresses", typeof(ModuleTypeOutputAddresses))]
        public List<object> IOAddresses { get; set; }

        [XmlIgnore]
        public bool IOAddressesSpecified => IOAddresses != null && IOAddresses.Count != 0;

        /// <summary>
        /// Unwrapped list: each Submodule element sits directly in the module.
        /// </summary>
        [XmlElement("Submodule")]
        public List<ModuleTypeSubmodule> Submodule { get; set; }

        [XmlElement("Port")]
        public List<PortType> Port { get; set; }

        [XmlAttribute]
        public string ModuleID { get; set; }

        /// <summary>
        /// No Specified flag: an absent SlotNumber reads as 0.
        /// </summary>
        [XmlAttribute]
        public int SlotNumber { get; set; }

        [XmlAttribute]
        public string GSDRefID { get; set; }
    }

    public partial class ModuleTypeSubmodule
    {
        /// <summary>
        /// The same mixed list as the module's IOAddresses.
        /// </summary>
        [XmlArrayItem("InputAddresses", typeof(ModuleTypeInputAddresses))]
        [XmlArrayItem("OutputAddresses", typeof(ModuleTypeOutputAddresses))]
        public List<object> IOAddresses { get; set; }

        [XmlIgnore]
        public bool IOAddressesSpecified => IOAddresses != null && IOAddresses.Count != 0;

        [XmlAttribute]
        public string SubmoduleID { get; set; }

        [XmlAttribute]
        public int SubslotNumber { get; set; }

        [XmlAttribute]
        public string GSDRefID { get; set; }
    }

    /// <summary>
    /// A port of an interface or a module, with its options.
    /// </summary>
    public partial class PortType
    {
        /// <summary>
        /// Created with the object, so a port without a PortOptions element still has options, with
        /// their defaults.
        /// </summary>
        public PortTypePortOptions PortOptions { get; set; } = new PortTypePortOptions();

        /// <summary>
        /// A byte, so a port number above 255 fails to read.
        /// </summary>
        [XmlAttribute]
        public byte PortNumber { get; set; }

        [XmlAttribute]
        public string GSDRefID { get; set; }

        [XmlAttribute]
        public ushort SubslotNumber { get; set; }

        /// <summary>
        /// Tells an absent SubslotNumber from subslot 0.
        /// </summary>
        [XmlIgnore]
        public bool SubslotNumberSpecified { get; set; }
    }

    public class PortTypePortOptions
    {
        [XmlAttribute]
        public bool ActivateThisPortForUse { get; set; } = true;

        /// <summary>
        /// An absent attribute reads as Automatic, the first member.
        /// </summary>
        [XmlAttribute]
        public TransmissionRate TransmissionRate { get; set; }

        [XmlAttribute]
        public bool Monitor { get; set; }

        /// <summary>
        /// Defaults to true, so a missing attribute keeps autonegotiation on.
        /// </summary>
        [XmlAttribute]
        public bool EnableAutonegotiation { get; set; } = true;

        [XmlAttribute]
        public bool EndOfDetectionOfAccessibleDevices { get; set; }

        [XmlAttribute]
        public bool EndOfTheSyncDomain { get; set; }

        [XmlAttribute]
        public bool EndOfTopologyDiscovery { get; set; }
    }

    public class ModuleTypeInputAddresses
    {
        [XmlAttribute]
        public uint StartAddress { get; set; }
    }

    public class ModuleTypeOutputAddresses
    {
        [XmlAttribute]
        public uint StartAddress { get; set; }
    }

    public class Subnet
    {
        [XmlElement("IOSystem")]
        public List<SubnetIOSystem> IOSystem { get; set; }

        public SubnetDomainManagement DomainManagement { get; set; }

        [XmlAttribute]
        public string SubnetID { get; set; }
    }

    public class SubnetIOSystem
    {
        public SubnetIOSystemGeneral General { get; set; }

        [XmlAttribute]
        public string IOSystemID { get; set; }
    }

    public class SubnetIOSystemGeneral
    {
        [XmlAttribute]
        public string IOSystemName { get; set; }

        [XmlAttribute]
        public uint IOSystemNumber { get; set; }

        /// <summary>
        /// Tells an absent IOSystemNumber from 0.
        /// </summary>
        [XmlIgnore]
        public bool IOSystemNumberSpecified { get; set; }

        /// <summary>
        /// The IO system may be used more than once (address tailoring).
        /// </summary>
        [XmlAttribute]
        public bool MultipleUseIOSystem { get; set; }
    }

    public partial class SubnetDomainManagement
    {
        [XmlArrayItem("SyncDomain")]
        public List<SyncDomainType> SyncDomains { get; set; }

        [XmlIgnore]
        public bool SyncDomainsSpecified => SyncDomains != null && SyncDomains.Count != 0;
    }

    public partial class SyncDomainType
    {
        [XmlAttribute]
        public string SyncDomainID { get; set; }

        [XmlAttribute]
        public string SyncDomainName { get; set; }

        [XmlAttribute]
        public float SendClock { get; set; }

        /// <summary>
        /// Set when the attribute is present; CheckSendClock requires it for a sync domain with
        /// synchronized members.
        /// </summary>
        [XmlIgnore]
        public bool SendClockSpecified { get; set; }

        /// <summary>
        /// High performance (expert mode) of the sync domain.
        /// </summary>
        [XmlAttribute]
        public bool ActivateHighPerformance { get; set; }

        [XmlAttribute]
        public bool PermitUsageOfFastForwarding { get; set; }
    }

    /// <summary>
    /// Each XmlEnum name equals its member name, so a member can be renamed without changing the
    /// file text as long as its XmlEnum name stays.
    /// </summary>
    public enum TransmissionRate
    {
        [XmlEnum("Automatic")]
        Automatic,
        [XmlEnum("TP10MbpsHalfDuplex")]
        TP10MbpsHalfDuplex,
        [XmlEnum("TP10MbpsFullDuplex")]
        TP10MbpsFullDuplex,
        [XmlEnum("AsyncFiber10MbpsHalfDuplex")]
        AsyncFiber10MbpsHalfDuplex,
        [XmlEnum("AsyncFiber10MbpsFullDuplex")]
        AsyncFiber10MbpsFullDuplex,
        [XmlEnum("TP100MbpsHalfDuplex")]
        TP100MbpsHalfDuplex,
        [XmlEnum("TP100MbpsFullDuplex")]
        TP100MbpsFullDuplex,
        [XmlEnum("POFPCF100MbpsFullDuplex")]
        POFPCF100MbpsFullDuplex,
        [XmlEnum("FO100MbpsFullDuplex")]
        FO100MbpsFullDuplex,
        [XmlEnum("X1000MbpsFullDuplex")]
        X1000MbpsFullDuplex,
        [XmlEnum("FO1000MbpsFullDuplex")]
        FO1000MbpsFullDuplex,
        [XmlEnum("FO1000MbpsFullDuplexLD")]
        FO1000MbpsFullDuplexLD,
        [XmlEnum("TP1000MbpsFullDuplex")]
        TP1000MbpsFullDuplex,
        [XmlEnum("FO10000MbpsFullDuplex")]
        FO10000MbpsFullDuplex,
        [XmlEnum("FO100MbpsFullDuplexLD")]
        FO100MbpsFullDuplexLD
    }

    public enum IOCycleTypeUpdateTimeMode
    {
        Automatic,
        Manual
    }
}
