using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    /// <summary>
    /// Root of the configuration model: the controller, its IO devices and the subnet they share.
    /// </summary>
    [Serializable]
    public class PnConfiguration
    {
        [XmlElement(ElementName = "ControllerConf")]
        public PnControllerConf ControllerConf { get; set; }

        [XmlArray(ElementName = "DeviceListConf")]
        [XmlArrayItem(ElementName = "DeviceConf")]
        public List<PnDeviceConf> DeviceListConf { get; set; } = new List<PnDeviceConf>();

        [XmlElement(ElementName = "SubnetConf")]
        public PnSubnetConf SubnetConf { get; set; }
    }
}
