/*
 * XML model of a submodule: id, subslot, GSD reference and IO length as attributes, with the IO
 * address and parameter records as child elements. The subslot and the length both use
 * unsignedShort, so they range from 0 to 65535.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceSubModule
    {
        [XmlAttribute]
        public string SubModuleId { get; set; }

        [XmlAttribute(DataType = "unsignedShort")]
        public ushort SubSlotNumber { get; set; }

        [XmlAttribute]
        public string GsdRefId { get; set; }

        [XmlElement(ElementName = "IoAddress")]
        public PnDeviceSubmoduleInOutAddress IoAddress { get; set; }

        [XmlAttribute(DataType = "unsignedShort")]
        public ushort IoLength { get; set; }

        [XmlArray(ElementName = "ParameterRecordDataItems")]
        [XmlArrayItem(ElementName = "ParameterRecordDataItem")]
        public List<PnParameterRecordDataItem> ParameterRecordDataItems { get; set; } = new List<PnParameterRecordDataItem>();
    }
}
