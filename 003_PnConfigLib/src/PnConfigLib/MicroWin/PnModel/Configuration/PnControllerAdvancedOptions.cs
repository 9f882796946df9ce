using System;
using System.Collections.Generic;
using PnConfigLib.ConfigReader.Configuration;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    /// <summary>
    /// Sync role and domain of the controller interface, its isochronous application cycle and its
    /// ports.
    /// </summary>
    [Serializable]
    public class PnControllerAdvancedOptions
    {
        [XmlAttribute]
        public SyncRole SyncRole { get; set; }

        [XmlAttribute]
        public string SyncDomainRefId { get; set; }

        /// <summary>
        /// Application cycle of isochronous mode; the controller takes part in isochronous mode
        /// only when ApplicationCycleSpecified is set.
        /// </summary>
        [XmlAttribute]
        public float ApplicationCycle { get; set; }

        [XmlIgnore]
        public bool ApplicationCycleSpecified { get; set; }

        [XmlArray(ElementName = "Ports")]
        [XmlArrayItem(ElementName = "Port")]
        public List<PnDevicePort> Ports { get; set; } = new List<PnDevicePort>();
    }
}
