/*
 * XML model carrying a station name as a DeviceName attribute.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnControllerName
    {
        [XmlAttribute]
        public string DeviceName { get; set; }
    }
}
