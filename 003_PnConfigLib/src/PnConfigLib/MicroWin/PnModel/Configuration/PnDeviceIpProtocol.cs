/*
 * XML model of device IP settings; the choice type has no XML attribute, so it is written as an
 * element.
 */
using System;
using PnConfigLib.ConfigReader.Configuration;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceIpProtocol
    {
        public ItemChoiceType ItemChoiceType { get; set; }

        [XmlElement(ElementName = "IpProtocolSetInTheProject")]
        public PnDeviceIpProtocolSetInTheProject IpProtocolSetInTheProject { get; set; }
    }
}
