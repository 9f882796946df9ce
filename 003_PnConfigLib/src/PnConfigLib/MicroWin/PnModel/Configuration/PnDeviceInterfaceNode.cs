/*
 * Describes a device interface for display, with property-grid metadata; without XML attributes,
 * both properties are written as elements.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    [XmlInclude(typeof(PnDeviceInterfaceNode))]
    public class PnDeviceInterfaceNode
    {
        [Category("Interface")]
        [DisplayName("InterfaceId")]
        [Description("InterfaceId.")]
        public string InterfaceId { get; set; }

        [Category("Interface")]
        [DisplayName("InterfaceName")]
        [Description("InterfaceName.")]
        public string InterfaceName { get; set; }
    }
}
