/*
 * XML model of device addresses: subnet and IO system references, IP settings and the PROFINET
 * device name, each as a child element.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceEthernetAddresses
    {
        [XmlElement(ElementName = "SubnetRef")]
        public string SubnetRefId { get; set; }

        [XmlElement(ElementName = "IoSystemRef")]
        public string IoSystemRefId { get; set; }

        [XmlElement(ElementName = "IpProtocol")]
        public PnDeviceIpProtocol IpProtocol { get; set; }

        [XmlElement(ElementName = "ProfinetDeviceName")]
        public PnDeviceName ProfinetDeviceName { get; set; }
    }
}
