/*
 * XML model of a controller's addresses: subnet and IO system reference strings, the IP settings
 * and the station name, each written as a child element.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnControllerEthernetAddresses
    {
        [XmlElement(ElementName = "SubnetRef")]
        public string SubnetRefId { get; set; }

        [XmlElement(ElementName = "IoSystemRef")]
        public string IoSystemRefId { get; set; }

        [XmlElement(ElementName = "IpProtocol")]
        public PnControllerIpProtocol IpProtocol { get; set; }

        [XmlElement(ElementName = "StationName")]
        public PnControllerName StationName { get; set; }
    }
}
