using System.Xml.Serialization;

namespace PnConfigLib.ConfigReader.Configuration
{
    /// <summary>
    /// An MRP domain of a subnet as the configuration names it.
    /// </summary>
    public class MrpDomainType
    {
        [XmlAttribute]
        public string MrpDomainID { get; set; }

        [XmlAttribute]
        public string MrpDomainName { get; set; }
    }
}

namespace PnConfigLib.ConfigReader.Configuration
{
    using System.Collections.Generic;

    /// <summary>
    /// The role of an interface in an MRP ring.
    /// </summary>
    public enum MrpRole
    {
        Notdeviceinthering,
        Client,
        Manager,
        ManagerAuto
    }

    /// <summary>
    /// An interface's ring: its MRP domain, its role and, with several rings, the instance number.
    /// </summary>
    public class MrpRingType
    {
        [XmlAttribute]
        public string MrpDomainRefID { get; set; }

        [XmlAttribute]
        public MrpRole MrpRole { get; set; }

        [XmlAttribute]
        public int InstanceNumber { get; set; }

        [XmlIgnore]
        public bool InstanceNumberSpecified { get; set; }
    }

    /// <summary>
    /// The options of an IO controller interface.
    /// </summary>
    public class CentralDeviceInterfaceOptionsType
    {
        [XmlAttribute]
        public bool SupportDeviceReplacementWithoutExchangeableMedium { get; set; } = true;

        [XmlAttribute]
        public bool PermitOverwritingOfDeviceNamesOfAllAssignedIODevices { get; set; }

        [XmlAttribute]
        public bool UseIECV22LLDPMode { get; set; }
    }

    /// <summary>
    /// The send clock of an unsynchronized IO controller interface, in ms.
    /// </summary>
    public class CentralAdvancedOptionsTypeRealTimeSettingsIOCommunication
    {
        [XmlAttribute]
        public float SendClock { get; set; }

        [XmlIgnore]
        public bool SendClockSpecified { get; set; }
    }

    public partial class CentralAdvancedOptionsType
    {
        public CentralDeviceInterfaceOptionsType InterfaceOptions { get; set; } = new CentralDeviceInterfaceOptionsType();

        [XmlElement("MediaRedundancy")]
        public List<MrpRingType> MediaRedundancy { get; set; }
    }

    public partial class DecentralAdvancedOptionsType
    {
        [XmlElement("MediaRedundancy")]
        public List<MrpRingType> MediaRedundancy { get; set; }
    }

    public partial class CentralAdvancedOptionsTypeRealTimeSettings
    {
        public CentralAdvancedOptionsTypeRealTimeSettingsIOCommunication IOCommunication { get; set; } = new CentralAdvancedOptionsTypeRealTimeSettingsIOCommunication();
    }

    public partial class SubnetDomainManagement
    {
        [XmlArrayItem("MrpDomain")]
        public List<MrpDomainType> MrpDomains { get; set; }

        [XmlIgnore]
        public bool MrpDomainsSpecified => MrpDomains != null && MrpDomains.Count != 0;
    }
}
