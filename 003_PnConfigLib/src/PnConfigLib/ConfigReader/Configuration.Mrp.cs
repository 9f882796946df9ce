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

    /// <summary>
    /// A ring of an interface's media redundancy: its MRP domain, its role and, where an
    /// interface has several rings, its instance number.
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

    public enum MrpRole
    {
        Notdeviceinthering,
        Manager,
        Client,
        ManagerAuto
    }
}
