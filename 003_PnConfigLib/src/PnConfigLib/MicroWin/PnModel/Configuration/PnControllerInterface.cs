/*
 * XML model of a controller interface: a reference attribute, with Ethernet addresses and advanced
 * options as child elements.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnControllerInterface
    {
        [XmlAttribute]
        public string InterfaceRefId { get; set; }

        [XmlElement(ElementName = "EthernetAddresses")]
        public PnControllerEthernetAddresses EthernetAddresses { get; set; }

        [XmlElement(ElementName = "AdvancedOptions")]
        public PnControllerAdvancedOptions AdvancedOptions { get; set; }
    }
}
