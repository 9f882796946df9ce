/*
 * XML model of a device interface: a reference attribute, addresses, advanced options, isochronous
 * mode and a list of parameter records that starts empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceInterface
    {
        [XmlAttribute]
        public string InterfaceRefId { get; set; }

        [XmlElement(ElementName = "EthernetAddresses")]
        public PnDeviceEthernetAddresses EthernetAddresses { get; set; }

        [XmlElement(ElementName = "AdvancedOptions")]
        public PnDeviceAdvancedOptions AdvancedOptions { get; set; }

        [XmlElement(ElementName = "IsochronousMode")]
        public PnDeviceIsochronousMode IsochronousMode { get; set; }

        [XmlArray(ElementName = "ParameterRecordDataItems")]
        [XmlArrayItem(ElementName = "ParameterRecordDataItem")]
        public List<PnParameterRecordDataItem> ParameterRecordDataItems { get; set; } = new List<PnParameterRecordDataItem>();

    }
}
