/*
 * XML model choosing a Ti/To mode as an attribute, with manual values in a child element.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceIsochronousModeTiToValues
    {
        [XmlAttribute]
        public PnDeviceIsochronousModeTiTo IsochronousModeTiTo { get; set; }

        [XmlElement]
        public PnDeviceIsochronousModeTiToValuesManual TiToValuesManual { get; set; }
    }
}
