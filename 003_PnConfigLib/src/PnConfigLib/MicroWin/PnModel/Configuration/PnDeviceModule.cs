/*
 * XML model of a device module: an id, slot and GSD reference as attributes, with submodules, an
 * IO address, parameter records and ports as child elements. The slot is written with the XML
 * unsignedShort type, so it ranges from 0 to 65535. Every list reads as non-null: the submodule
 * list is created on first read, and the other two start empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceModule
    {
        private List<PnDeviceSubModule> _subModuleList;

        [XmlAttribute]
        public string ModuleId { get; set; }

        [XmlAttribute(DataType = "unsignedShort")]
        public ushort SlotNumber { get; set; }

        [XmlAttribute]
        public string GsdRefId { get; set; }

        [XmlArray(ElementName = "SubModuleList")]
        [XmlArrayItem(ElementName = "SubModule")]
        public List<PnDeviceSubModule> SubModuleList
        {
            // Created on first read, so even after null is assigned, the next read returns a new
            // empty list.
            get { return _subModuleList ?? (_subModuleList = new List<PnDeviceSubModule>()); }
            set { _subModuleList = value; }
        }

        [XmlElement(ElementName = "IoAddress")]
        public PnDeviceSubmoduleInOutAddress IoAddress { get; set; }

        [XmlArray(ElementName = "ParameterRecordDataItems")]
        [XmlArrayItem(ElementName = "ParameterRecordDataItem")]
        public List<PnParameterRecordDataItem> ParameterRecordDataItems { get; set; } = new List<PnParameterRecordDataItem>();

        [XmlArray(ElementName = "Ports")]
        [XmlArrayItem(ElementName = "Port")]
        public List<PnDevicePort> Ports { get; set; } = new List<PnDevicePort>();
    }

    /// <summary>
    /// Input and output start addresses. The public fields are serialized like properties; the
    /// output address is written under the element name "OutAddress", and a null address writes no
    /// element.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PnDeviceSubModuleOutputAddress))]
    public class PnDeviceSubmoduleInOutAddress
    {
        [XmlElement(ElementName = "InputAddress")]
        public PnDeviceSubModuleInputAddress InputAddress;

        [XmlElement(ElementName = "OutAddress")]
        public PnDeviceSubModuleOutputAddress OutputAddress;
    }
}
