/*
 * Builds the physical wiring for the sample as a line. PN_Driver_1 port 1 connects to S200_1 port
 * 1, S200_1 port 2 to S200_2 port 1, and S200_2 port 2 to V90_1 port 2. Each link appears once,
 * with the upstream device as the local port and the next device as the partner. Device and
 * interface references use the IDs declared in MWListOfNodes, and ListOfNodesRefID names that
 * list.
 */
using System.Collections.Generic;

namespace PnConfigLib.MWPNProject
{
    using PnConfigLib.ConfigReader.Topology;

    /// <summary>
    /// Sample line topology: controller, S200_1, S200_2, V90_1.
    /// </summary>
    internal class MWTopology
    {
        /// <summary>
        /// Returns a new graph on each call. TopologyID is the value that MWConfiguration's
        /// TopologyRefID holds. It is also the literal that PNProject writes into TopologyRefID
        /// when it builds a topology, so changing it here breaks that match.
        /// </summary>
        public static Topology CreateTopology()
        {
            // TopologyName and TopologyDescription are plain text that no other sample refers to.
            return new Topology
            {
                TopologyID = "TopologyID",
                TopologyName = "TopologyName",
                TopologyDescription = "TopologyDescription",
                ListOfNodesRefID = "ListOfNodesID",
                schemaVersion = "1.0",
                PortInterconnection = new List<TopologyTypePortInterconnection>
                {
                    new TopologyTypePortInterconnection
                    {
                        // Controller to S200_1 link. SlotNumberSpecified false leaves slot numbers
                        // unset, so each port is identified only by device, interface and port
                        // number. Both ends use FiberOpticType.NotSpecified, the local port
                        // declares a single partner, and Properties sets the cable length class
                        // max100m. The other two links repeat this pattern, but the last one ends
                        // on V90_1 port 2, not port 1.
                        LocalPort = new TopologyTypePortInterconnectionLocalPort
                        {
                            DeviceRefID = "PN_Driver_1",
                            InterfaceRefID = "PN_Driver_1_Interface",
                            PortNumber = 1,
                            SlotNumberSpecified = false,
                            CableType = FiberOpticType.NotSpecified,
                            PartnerPortType = PartnerPortType.SinglePartner
                        },
                        PartnerPort = new TopologyTypePortInterconnectionPartnerPort
                        {
                            DeviceRefID = "S200_1",
                            InterfaceRefID = "S200_1_Interface",
                            PortNumber = 1,
                            SlotNumberSpecified = false,
                            CableType = FiberOpticType.NotSpecified
                        },
                        Properties = new PropertiesType
                        {
                            Item = CableLength.max100m
                        }
                    },
                    new TopologyTypePortInterconnection
                    {
                        LocalPort = new TopologyTypePortInterconnectionLocalPort
                        {
                            DeviceRefID = "S200_1",
                            InterfaceRefID = "S200_1_Interface",
                            PortNumber = 2,
                            SlotNumberSpecified = false,
                            CableType = FiberOpticType.NotSpecified,
                            PartnerPortType = PartnerPortType.SinglePartner
                        },
                        PartnerPort = new TopologyTypePortInterconnectionPartnerPort
                        {
                            DeviceRefID = "S200_2",
                            InterfaceRefID = "S200_2_Interface",
                            PortNumber = 1,
                            SlotNumberSpecified = false,
                            CableType = FiberOpticType.NotSpecified
                        },
                        Properties = new PropertiesType
                        {
                            Item = CableLength.max100m
                        }
                    },
                    new TopologyTypePortInterconnection
                    {
                        LocalPort = new TopologyTypePortInterconnectionLocalPort
                        {
                            DeviceRefID = "S200_2",
                            InterfaceRefID = "S200_2_Interface",
                            PortNumber = 2,
                            SlotNumberSpecified = false,
                            CableType = FiberOpticType.NotSpecified,
                            PartnerPortType = PartnerPortType.SinglePartner
                        },
                        PartnerPort = new TopologyTypePortInterconnectionPartnerPort
                        {
                            DeviceRefID = "V90_1",
                            InterfaceRefID = "V90_1_Interface",
                            PortNumber = 2,
                            SlotNumberSpecified = false,
                            CableType = FiberOpticType.NotSpecified
                        },
                        Properties = new PropertiesType
                        {
                            Item = CableLength.max100m
                        }
                    }
                }
            };
        }
    }
}
