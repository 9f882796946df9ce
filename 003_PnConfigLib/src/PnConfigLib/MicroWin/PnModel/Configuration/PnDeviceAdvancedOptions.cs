/*
 * XML model of device advanced options. The ports start as an empty list, written as Port items
 * inside a Ports element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceAdvancedOptions
    {
        [XmlElement(ElementName = "RealTimeSettings")]
        public PnDeviceAdvancedOptionsRealTimeSettings RealTimeSettings { get; set; }

        [XmlArray(ElementName = "Ports")]
        [XmlArrayItem(ElementName = "Port")]
        public List<PnDevicePort> Ports { get; set; } = new List<PnDevicePort>();
    }
}
