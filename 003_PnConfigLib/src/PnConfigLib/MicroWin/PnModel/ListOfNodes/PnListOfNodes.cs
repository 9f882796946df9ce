using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.ListOfNodes
{
    /// <summary>
    /// Root of the list of nodes: the controller and the IO devices with their descriptions.
    /// </summary>
    [Serializable]
    public class PnListOfNodes
    {
        [XmlElement(ElementName = "ControllerNode")]
        public PnControllerNode ControllerNode { get; set; }

        [XmlArray(ElementName = "DeviceNodeList")]
        [XmlArrayItem(ElementName = "DeviceNode")]
        public List<PnDeviceNode> DeviceNodeList { get; set; } = new List<PnDeviceNode>();
    }
}
