/*
 * XML model of manual Ti and To values, both written as float attributes.
 */
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    public class PnDeviceIsochronousModeTiToValuesManual
    {
        [XmlAttribute]
        public float TiValue { get; set; }

        [XmlAttribute]
        public float ToValue { get; set; }
    }
}
