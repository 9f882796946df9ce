/*
 * XML model of parameter records. Each item has a GSD index attribute and a list of references
 * that the constructor starts empty. Each reference gives a byte offset, an optional bit offset
 * and a raw value string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{

    [Serializable]
    public class PnParameterRecordDataItem
    {
        [XmlAttribute(DataType = "unsignedShort")]
        public ushort GsdRefIndex;

        [XmlArray("RecordDataItemRefs")]
        [XmlArrayItem(ElementName = "RecordDataItemRef")]
        public List<PnParameterRecordDataItemRef> RecordDataItemRefs;

        public PnParameterRecordDataItem()
        {
            RecordDataItemRefs = new List<PnParameterRecordDataItemRef>();
        }
    }

    [Serializable]
    public class PnParameterRecordDataItemRef
    {
        //make sure the attribute has a correct order to align with the G120 definition
        [XmlAttribute(DataType = "unsignedInt")]
        public uint ByteOffset { get; set; }

        /// <summary>
        /// XmlSerializer writes BitOffset only when BitOffsetSpecified is true. With the flag
        /// false, a BitOffset of 0 is left out instead of being written as 0.
        /// </summary>
        [XmlAttribute(DataType = "int")]
        public int BitOffset { get; set; }

        [XmlIgnore]
        public bool BitOffsetSpecified { get; set; }

        /// <summary>
        /// Stored as Value but written as the attribute "RawValue".
        /// </summary>
        [XmlAttribute("RawValue")]
        public string Value { get; set; }
    }
}
