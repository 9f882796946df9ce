using System.Collections;
using System.Collections.Generic;
using PnConfigLib.Consistency;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Net;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Network;
using PnConfigLib.HWCNBL.Utilities.Network._Enums;

namespace PnConfigLib.HWCNBL.NodeBL
{
    /// <summary>
    /// Sets the IP addresses of an Ethernet node and checks them: each address on its own, the
    /// router against the address's net, and the address and name of station against the other
    /// nodes of the subnet.
    /// </summary>
    internal class UtilityNodeIe
    {
        private const long s_DefaultNet = 0xC0A80000L;
        private const long s_DefaultMask = 0xFFFFFF00L;

        /// <summary>
        /// Codes missing from this map, such as no fault, add no message. A bad address class
        /// reports as a wrong address.
        /// </summary>
        private static readonly Dictionary<IPAddressErrorCodes, string> s_AddressMessages = new Dictionary<IPAddressErrorCodes, string>
        {
            { IPAddressErrorCodes.WrongAddress, ConsistencyConstants.IPWrongAddress },
            { IPAddressErrorCodes.AddressClassInvalid, ConsistencyConstants.IPWrongAddress },
            { IPAddressErrorCodes.EmptyAddress, ConsistencyConstants.IPEmptyAddress },
            { IPAddressErrorCodes.LoopbackAddress, ConsistencyConstants.IPLoopbackAddress },
            { IPAddressErrorCodes.DefaultRouteAddress, ConsistencyConstants.IPDefaultRouteAddress },
            { IPAddressErrorCodes.BroadcastAddress, ConsistencyConstants.IPBroadcastAddress },
            { IPAddressErrorCodes.HostAdresseNull, ConsistencyConstants.IPHostAddressNull }
        };

        /// <summary>
        /// For the router, a zero host part reports as a wrong address, while a bad class gets its
        /// own message.
        /// </summary>
        private static readonly Dictionary<IPAddressErrorCodes, string> s_RouterMessages = new Dictionary<IPAddressErrorCodes, string>
        {
            { IPAddressErrorCodes.WrongAddress, ConsistencyConstants.IPRouterWrongAddress },
            { IPAddressErrorCodes.AddressClassInvalid, ConsistencyConstants.IPRouterAddressClassInvalid },
            { IPAddressErrorCodes.EmptyAddress, ConsistencyConstants.IPRouterEmptyAddress },
            { IPAddressErrorCodes.LoopbackAddress, ConsistencyConstants.IPRouterLoopbackAddress },
            { IPAddressErrorCodes.DefaultRouteAddress, ConsistencyConstants.IPRouterDefaultRouteAddress },
            { IPAddressErrorCodes.BroadcastAddress, ConsistencyConstants.IPRouterBroadcastAddress },
            { IPAddressErrorCodes.HostAdresseNull, ConsistencyConstants.IPRouterWrongAddress }
        };

        private readonly NodeIeBusinessLogic m_NodeBL;

        public UtilityNodeIe(NodeIeBusinessLogic nodeBL)
        {
            m_NodeBL = nodeBL;
        }

        private PnConfigLib.DataModel.PCLObjects.Node Node => m_NodeBL.Node;

        internal void InternalSetIPAddress(IPAddress address, bool setByUser)
        {
            Node.AttributeAccess.SetAnyAttribute("NodeIPAddress", address.AsInt64);
            if (setByUser)
            {
                // Only ever set here. Passing false leaves an earlier true in place.
                Node.AttributeAccess.SetAnyAttribute("NodeIPAddresseSetByUser", true);
            }
        }

        internal void InternalSetIPSubnetMask(IPSubnetMask subnetMask, bool setByUser)
        {
            Node.AttributeAccess.SetAnyAttribute("NodeIPSubnetMask", subnetMask.AsInt64);
        }

        internal void InternalSetIPDefaultRouterAddress(IPDefaultRouterAddress routerAddress)
        {
            Node.AttributeAccess.SetAnyAttribute("NodeIPDefaultRouterAddress", routerAddress.AsInt64);
        }

        /// <summary>
        /// Keeps an address no other node of the subnet uses; else gives the node the first free
        /// host address of its net (of 192.168.0.0/24 where it has no valid mask). False when the
        /// net is full.
        /// </summary>
        internal bool SetDefaultIPAddress(INetIeBusinessLogic netBL)
        {
            IDictionary used = netBL.GetUsedIPAddresses(Node);
            long address = m_NodeBL.IPAddress.AsInt64;
            // An address of zero or below counts as unset. An address no other node uses is kept
            // as it is.
            if (address > 0 && !used.Contains(address))
            {
                return true;
            }

            IPSubnetMask subnetMask = m_NodeBL.IPSubnetMask;
            long mask = subnetMask.IsContiguous ? subnetMask.AsInt64 : s_DefaultMask;
            long net = address > 0 && subnetMask.IsContiguous ? address & mask : s_DefaultNet;
            // The mask is written back only when it was replaced, so the stored mask matches the
            // net searched.
            if (!subnetMask.IsContiguous)
            {
                Node.AttributeAccess.SetAnyAttribute("NodeIPSubnetMask", mask);
            }

            // Mask 0xFFFFFF00 gives 255, so hosts 1 to 254 are tried. That skips the net address
            // (host 0) and the broadcast (host 255).
            long hostCount = ~mask & 0xFFFFFFFFL;
            for (long host = 1; host < hostCount; host++)
            {
                if (!used.Contains(net | host))
                {
                    Node.AttributeAccess.SetAnyAttribute("NodeIPAddress", net | host);
                    return true;
                }
            }

            // Every host is taken. Nothing is written, and the node keeps its old address.
            return false;
        }

        internal void CheckIPProtocol()
        {
            if (!m_NodeBL.IsIPConfiguredInProject)
            {
                return;
            }

            // Messages go to the parent object where there is one, else to the node.
            object owner = Node.ParentObject ?? Node;
            IPSubnetMask subnetMask = m_NodeBL.IPSubnetMask;
            // A non-contiguous mask is logged, but the address and router checks still run with
            // it.
            if (!subnetMask.IsContiguous)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, owner, ConsistencyConstants.IPWrongSubnetMask, subnetMask.ToString());
            }

            IPAddress address = m_NodeBL.IPAddress;
            IPAddressErrorCodes addressFault = address.CheckHost(subnetMask.AsInt64);
            if (s_AddressMessages.TryGetValue(addressFault, out string addressMessage))
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, owner, addressMessage, address.ToString());
            }

            // The router is checked only when the node uses one.
            if (!m_NodeBL.IPDefaultRouterAddressUsed)
            {
                return;
            }

            IPDefaultRouterAddress router = m_NodeBL.IPDefaultRouterAddress;
            IPAddressErrorCodes routerFault = router.CheckHost(subnetMask.AsInt64);
            if (s_RouterMessages.TryGetValue(routerFault, out string routerMessage))
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, owner, routerMessage, router.ToString());
            }
            else if ((router.AsInt64 & subnetMask.AsInt64) != (address.AsInt64 & subnetMask.AsInt64))
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, owner, ConsistencyConstants.NodeIpRouterOtherThanIpAddress, router.ToString());
            }
        }

        internal void CheckIPAddressWithinNet(ConsistencyCheckDataNodesIE nodesData)
        {
            long address = m_NodeBL.IPAddress.AsInt64;
            // A null map means no duplicates were collected. The map is keyed by the address as a
            // long.
            if (nodesData.MultipleIPAddresses != null && nodesData.MultipleIPAddresses.ContainsKey(address))
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Node.ParentObject ?? Node, ConsistencyConstants.IPMultipleAddress, m_NodeBL.IPAddress.ToString());
            }
        }

        /// <summary>
        /// A name of station must convert and be the only one of its kind in the subnet.
        /// </summary>
        internal void CheckPnNameOfStation(ConsistencyCheckDataNodesIE nodesData)
        {
            string nameOfStation = m_NodeBL.GetPnNameOfStation();
            // A node without a name of station skips both checks.
            if (string.IsNullOrEmpty(nameOfStation))
            {
                return;
            }

            object owner = Node.ParentObject ?? Node;
            // The encoder must succeed and hand back the name unchanged. A name it would have to
            // alter counts as invalid, and only a valid name is checked for uniqueness, so each
            // name gets at most one message.
            if (PnNameOfStationConverter.EncodePnNameOfStation(nameOfStation, null, null, out string converted) != PnNameOfStationConverter.DnsNameConvertStatus.OK || converted != nameOfStation)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, owner, ConsistencyConstants.NodePnNoSInvalid, nameOfStation);
            }
            else if (nodesData.MultipleDeviceNames != null && nodesData.MultipleDeviceNames.ContainsKey(nameOfStation))
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, owner, ConsistencyConstants.NodePnNoSNotUnique, nameOfStation);
            }
        }
    }
}
