/*
 * XML model of port settings; every option is written as an attribute, the booleans as true or
 * false and the rate as its enum name.
 */
using System;
using PnConfigLib.ConfigReader.Configuration;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDevicePortOptions
    {
        [XmlAttribute]
        public bool ActivateThisPortForUse { get; set; }

        [XmlAttribute]
        public TransmissionRate TransmissionRate { get; set; }
        
        [XmlAttribute]
        public bool Monitor { get; set; }

        [XmlAttribute]
        public bool EnableAutoNegotiation { get; set; }

        [XmlAttribute]
        public bool EndOfDetectionOfAccessibleDevices { get; set; }

        [XmlAttribute]
        public bool EndOfTheSyncDomain { get; set; }

        [XmlAttribute]
        public bool EndOfTopologyDiscovery { get; set; }

    }
}
