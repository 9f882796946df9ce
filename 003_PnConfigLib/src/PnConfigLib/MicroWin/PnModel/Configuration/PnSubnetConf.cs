/*
 * XML model of a subnet: an id attribute, its IO system, and domain management as child elements.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnSubnetConf
    {
        [XmlAttribute]
        public string SubnetId { get; set; }

        [XmlElement(ElementName = "IoSystem")]
        public PnIoSystem IoSystem { get; set; }

        [XmlElement(ElementName = "DomainManagement")]
        public PnDomainManagement DomainManagement { get; set; }
    }
}
