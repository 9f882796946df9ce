using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Topology
{
    /// <summary>
    /// Root of the topology model: the cable links between ports.
    /// </summary>
    [Serializable]
    public class PnTopology
    {
        [XmlElement(ElementName = "PortInterconnection")]
        public List<PnPortInterconnection> PortInterconnectionList { get; set; } = new List<PnPortInterconnection>();
    }
}
