/*
 * XML model of isochronous mode: an enable flag attribute, Ti/To values and the list of
 * isochronous submodules.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceIsochronousMode
    {
        private List<PnDeviceIsochronousSubmodule> _isochronousSubmodules;

        [XmlAttribute]
        public bool IsoModeEnabled { get; set; }

        [XmlElement(ElementName = "TiToValues")]
        public PnDeviceIsochronousModeTiToValues TiToValues { get; set; }

        [XmlArray(ElementName = "IsochronousSubmodules")]
        [XmlArrayItem(ElementName = "IsochronousSubmodule")]
        public List<PnDeviceIsochronousSubmodule> IsochronousSubmodules
        {
            // Created on first read, so the getter always yields a list, even after null is
            // assigned.
            get { return _isochronousSubmodules ?? (_isochronousSubmodules = new List<PnDeviceIsochronousSubmodule>()); }
            set { _isochronousSubmodules = value; }
        }
    }
}
