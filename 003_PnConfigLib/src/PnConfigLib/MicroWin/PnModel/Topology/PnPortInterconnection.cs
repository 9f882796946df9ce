using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Topology
{
    /// <summary>
    /// One cable link, given once from its local side.
    /// </summary>
    [Serializable]
    public class PnPortInterconnection
    {
        [XmlElement(ElementName = "LocalPort")]
        public PnInterconnectedPort LocalPort { get; set; }

        [XmlElement(ElementName = "PartnerPort")]
        public PnInterconnectedPort PartnerPort { get; set; }
    }

    /// <summary>
    /// A port by device, interface and port number; the slot is given only for a port on a
    /// module (SlotNumberSpecified).
    /// </summary>
    [Serializable]
    public class PnInterconnectedPort
    {
        [XmlAttribute]
        public string DeviceRefId { get; set; }

        [XmlAttribute]
        public string InterfaceRefId { get; set; }

        [XmlAttribute]
        public int PortNumber { get; set; }

        [XmlAttribute]
        public int SlotNumber { get; set; }

        [XmlIgnore]
        public bool SlotNumberSpecified { get; set; }
    }
}
