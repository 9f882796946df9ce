using System.Collections.Generic;
using System.Xml.Serialization;

// The input model of the list-of-nodes XML file, in the form a schema tool generates.
namespace PnConfigLib.ConfigReader.ListOfNodes
{
    [XmlRoot("ListOfNodes", IsNullable = false)]
    public class ListOfNodes
    {
        [XmlElement("PNDriver")]
        public List<PNDriverType> PNDriver { get; set; }

        [XmlElement("DecentralDevice")]
        public List<DecentralDeviceType> DecentralDevice { get; set; }

        [XmlAttribute]
        public string ListOfNodesID { get; set; }

        [XmlAttribute]
        public string schemaVersion { get; set; }
    }

    public class PNDriverType
    {
        public PNDriverInterfaceType Interface { get; set; }

        [XmlAttribute]
        public string DeviceID { get; set; }

        [XmlAttribute]
        public string DeviceName { get; set; }

        /// <summary>
        /// Must not be empty; together with the interface type it picks the catalogue entry.
        /// </summary>
        [XmlAttribute]
        public string DeviceVersion { get; set; }
    }

    public class PNDriverInterfaceType
    {
        [XmlAttribute]
        public string InterfaceID { get; set; }

        [XmlAttribute]
        public string InterfaceName { get; set; }

        /// <summary>
        /// An absent InterfaceType reads as CP1625Host, the first member. The checker allows a
        /// CustomInterfacePath only with Custom.
        /// </summary>
        [XmlAttribute]
        public PNDriverInterfaceEnum InterfaceType { get; set; }

        /// <summary>
        /// The controller catalogue file, for the Custom interface type.
        /// </summary>
        [XmlAttribute]
        public string CustomInterfacePath { get; set; }
    }

    public enum PNDriverInterfaceEnum
    {
        CP1625Host,
        Windows,
        Custom
    }

    /// <summary>
    /// A different type from the configuration's DecentralDeviceType of the same name; the checker
    /// matches the two by DeviceID and DeviceRefID.
    /// </summary>
    public class DecentralDeviceType
    {
        public DecentralDeviceInterfaceType Interface { get; set; }

        [XmlAttribute]
        public string DeviceID { get; set; }

        [XmlAttribute]
        public string DeviceName { get; set; }

        /// <summary>
        /// GSDPath and GSDRefID together locate the device's catalogue entry.
        /// </summary>
        [XmlAttribute]
        public string GSDPath { get; set; }

        [XmlAttribute]
        public string GSDRefID { get; set; }
    }

    public class DecentralDeviceInterfaceType
    {
        [XmlAttribute]
        public string InterfaceID { get; set; }

        [XmlAttribute]
        public string InterfaceName { get; set; }
    }
}
