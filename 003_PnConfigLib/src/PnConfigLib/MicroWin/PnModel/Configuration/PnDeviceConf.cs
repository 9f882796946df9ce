/*
 * XML model of one IO device: a reference attribute, its interface, its modules and its parameter
 * records, with each list wrapped in its own element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceConf
    {
        private List<PnDeviceModule> _deviceModules;

        [XmlAttribute]
        public string DeviceRefId { get; set; }

        [XmlElement(ElementName = "DeviceInterface")]
        public PnDeviceInterface DeviceInterface { get; set; }

        [XmlArray(ElementName = "DeviceModules")]
        [XmlArrayItem(ElementName = "DeviceModule")]
        public List<PnDeviceModule> DeviceModules
        {
            // Created on first read, so the getter never returns null; even after null is
            // assigned, the next read creates a new empty list.
            get { return _deviceModules ?? (_deviceModules = new List<PnDeviceModule>()); }
            set { _deviceModules = value; }
        }

        [XmlArray(ElementName = "ParameterRecordDataItems")]
        [XmlArrayItem(ElementName = "ParameterRecordDataItem")]
        public List<PnParameterRecordDataItem> ParameterRecordDataItems { get; set; } = new List<PnParameterRecordDataItem>();
    }
}
