using System.Linq;
using PnConfigLib.MicroWin.PnModel.ListOfNodes;
using Reader = PnConfigLib.ConfigReader.Topology;

namespace PnConfigLib.MicroWin.PnModel.Topology
{
    /// <summary>
    /// Converts the topology model into the topology the XML reader gives: copper links of the
    /// standard length, each port with a single partner.
    /// </summary>
    internal static class TopologyHelper
    {
        internal const string TopologyId = "TopologyID";

        /// <summary>
        /// One interconnection is written per model entry, in the model's order. Whatever the model
        /// holds, each end gets cable type NotSpecified and each link gets the 100 m length class.
        /// </summary>
        internal static Reader.Topology BuildTopology(PnTopology pnTopology)
        {
            // Uses the list-of-nodes constants rather than copies, so the reference and the schema
            // version cannot drift apart. Only the local port carries a partner port type.
            // SlotNumber is always set, and SlotNumberSpecified decides whether the XML serializer
            // emits it. A negative port or slot number is not rejected by the uint cast.
            return new Reader.Topology
            {
                TopologyID = TopologyId,
                ListOfNodesRefID = ListOfNodesHelper.ListOfNodesId,
                schemaVersion = ListOfNodesHelper.SchemaVersion,
                PortInterconnection = pnTopology.PortInterconnectionList.Select(interconnection => new Reader.TopologyTypePortInterconnection
                {
                    LocalPort = new Reader.TopologyTypePortInterconnectionLocalPort
                    {
                        DeviceRefID = interconnection.LocalPort.DeviceRefId,
                        InterfaceRefID = interconnection.LocalPort.InterfaceRefId,
                        PortNumber = (uint)interconnection.LocalPort.PortNumber,
                        SlotNumber = (uint)interconnection.LocalPort.SlotNumber,
                        SlotNumberSpecified = interconnection.LocalPort.SlotNumberSpecified,
                        CableType = Reader.FiberOpticType.NotSpecified,
                        PartnerPortType = Reader.PartnerPortType.SinglePartner
                    },
                    PartnerPort = new Reader.TopologyTypePortInterconnectionPartnerPort
                    {
                        DeviceRefID = interconnection.PartnerPort.DeviceRefId,
                        InterfaceRefID = interconnection.PartnerPort.InterfaceRefId,
                        PortNumber = (uint)interconnection.PartnerPort.PortNumber,
                        SlotNumber = (uint)interconnection.PartnerPort.SlotNumber,
                        SlotNumberSpecified = interconnection.PartnerPort.SlotNumberSpecified,
                        CableType = Reader.FiberOpticType.NotSpecified
                    },
                    Properties = new Reader.PropertiesType { Item = Reader.CableLength.max100m }
                }).ToList()
            };
        }
    }
}
