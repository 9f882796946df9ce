/*
 * XML model of a controller: a device reference attribute and one DeviceInterface element.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnControllerConf
    {
        [XmlAttribute]
        public string DeviceRefId { get; set; }

        [XmlElement(ElementName = "DeviceInterface")]
        public PnControllerInterface DeviceInterface { get; set; }
    }
}
