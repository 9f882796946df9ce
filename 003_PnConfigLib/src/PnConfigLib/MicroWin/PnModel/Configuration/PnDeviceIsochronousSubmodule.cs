/*
 * XML model pointing at one submodule; its attributes are written as "Module" and "Submodule", not
 * as the property names.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceIsochronousSubmodule
    {
        [XmlAttribute("Module")]
        public string ModuleRefId { get; set; }

        [XmlAttribute("Submodule")]
        public string SubModuleRefId { get; set; }
    }
}
