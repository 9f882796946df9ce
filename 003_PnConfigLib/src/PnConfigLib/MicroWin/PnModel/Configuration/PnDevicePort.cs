/*
 * XML model of a device port: number, GSD reference and optional subslot as attributes, with
 * options and parameter records as child elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDevicePort
    {
        [XmlAttribute]
        public byte PortNumber { get; set; }

        [XmlAttribute]
        public string GsdRefId { get; set; }

        /// <summary>
        /// Declared as int; the written value must lie in 0 to 65535.
        /// </summary>
        [XmlAttribute]
        public int SubslotNumber { get; set; }

        /// <summary>
        /// XmlSerializer reads this XxxSpecified flag: while it is false, SubslotNumber is not
        /// written, and reading a file that has the attribute sets the flag to true.
        /// </summary>
        [XmlIgnore]
        public bool SubslotNumberSpecified { get; set; }

        [XmlElement(ElementName = "PortOptions")]
        public PnDevicePortOptions PortOptions { get; set; }

        [XmlArray(ElementName = "ParameterRecordDataItems")]
        [XmlArrayItem(ElementName = "ParameterRecordDataItem")]
        public List<PnParameterRecordDataItem> ParameterRecordDataItems { get; set; } = new List<PnParameterRecordDataItem>();

    }
}
