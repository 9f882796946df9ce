/*
 * XML model of an IO system: an id attribute and a general-settings child element.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnIoSystem
    {
        [XmlAttribute]
        public string IoSystemId { get; set; }

        [XmlElement(ElementName = "IoSystemGeneral")]
        public IoSystemGeneral IoSystemGeneral { get; set; }
    }
}
