/*
 * XML model of a device name and device number, both written as attributes, the number as
 * unsignedInt.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceName
    {
        [XmlAttribute]
        public string DeviceName { get; set; }

        [XmlAttribute(DataType = "unsignedInt")]
        public uint DeviceNumber { get; set; }
    }
}
