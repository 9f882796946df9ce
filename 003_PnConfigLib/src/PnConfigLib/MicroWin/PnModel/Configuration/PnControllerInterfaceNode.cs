/*
 * Describes an interface for display, with Category, DisplayName and Description giving
 * property-grid metadata. None of its properties carries an XML attribute, so XmlSerializer writes
 * each one as a child element named after the property.
 */
using System;
using System.ComponentModel;
using PnConfigLib.ConfigReader.ListOfNodes;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    [XmlInclude(typeof(PnControllerInterfaceNode))]
    public class PnControllerInterfaceNode
    {
        [Category("Interface")]
        [DisplayName("InterfaceId")]
        [Description("InterfaceId.")]
        public string InterfaceId { get; set; }

        [Category("Interface")]
        [DisplayName("InterfaceType")]
        [Description("InterfaceType.")]
        public PNDriverInterfaceEnum InterfaceType { get; set; }

        [Category("Interface")]
        [DisplayName("InterfaceName")]
        [Description("InterfaceName.")]
        public string InterfaceName { get; set; }
    }
}
