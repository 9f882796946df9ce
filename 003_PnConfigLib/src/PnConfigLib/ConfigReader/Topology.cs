using System.Collections.Generic;
using System.Xml.Serialization;

// The input model of the topology XML file, in the form a schema tool generates.
namespace PnConfigLib.ConfigReader.Topology
{
    [XmlRoot("Topology", IsNullable = false)]
    public class Topology
    {
        [XmlElement("PortInterconnection")]
        public List<TopologyTypePortInterconnection> PortInterconnection { get; set; }

        [XmlAttribute]
        public string TopologyID { get; set; }

        [XmlAttribute]
        public string TopologyName { get; set; }

        [XmlAttribute]
        public string TopologyDescription { get; set; }

        [XmlAttribute]
        public string ListOfNodesRefID { get; set; }

        [XmlAttribute]
        public string schemaVersion { get; set; }
    }

    public class TopologyTypePortInterconnection
    {
        public TopologyTypePortInterconnectionLocalPort LocalPort { get; set; }

        public TopologyTypePortInterconnectionPartnerPort PartnerPort { get; set; }

        /// <summary>
        /// Created with the object, so Properties is not null after reading even without the
        /// element.
        /// </summary>
        public PropertiesType Properties { get; set; } = new PropertiesType();
    }

    public class TopologyTypePortInterconnectionLocalPort
    {
        [XmlAttribute]
        public string DeviceRefID { get; set; }

        [XmlAttribute]
        public string InterfaceRefID { get; set; }

        [XmlAttribute]
        public uint SlotNumber { get; set; }

        /// <summary>
        /// Tells an absent SlotNumber from slot 0. PortNumber has no such flag and reads as 0 when
        /// absent.
        /// </summary>
        [XmlIgnore]
        public bool SlotNumberSpecified { get; set; }

        [XmlAttribute]
        public uint PortNumber { get; set; }

        /// <summary>
        /// An absent attribute reads as NotSpecified, the only member.
        /// </summary>
        [XmlAttribute]
        public FiberOpticType CableType { get; set; }

        /// <summary>
        /// An absent attribute reads as SinglePartner, the first member; only the local port
        /// carries this attribute.
        /// </summary>
        [XmlAttribute]
        public PartnerPortType PartnerPortType { get; set; }
    }

    public class TopologyTypePortInterconnectionPartnerPort
    {
        [XmlAttribute]
        public string DeviceRefID { get; set; }

        [XmlAttribute]
        public string InterfaceRefID { get; set; }

        [XmlAttribute]
        public uint SlotNumber { get; set; }

        [XmlIgnore]
        public bool SlotNumberSpecified { get; set; }

        [XmlAttribute]
        public uint PortNumber { get; set; }

        [XmlAttribute]
        public FiberOpticType CableType { get; set; }
    }

    public class PropertiesType
    {
        /// <summary>
        /// Item holds a boxed CableLength when the CableLength element is present, and null
        /// otherwise.
        /// </summary>
        [XmlElement("CableLength", typeof(CableLength))]
        public object Item { get; set; }
    }

    public enum CableLength
    {
        max20m,
        max50m,
        max100m,
        max500m,
        max1000m,
        max3000m
    }

    public enum FiberOpticType
    {
        NotSpecified
    }

    public enum PartnerPortType
    {
        SinglePartner,
        SetByUserProgram
    }
}
