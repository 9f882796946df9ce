using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.Net
{
    /// <summary>
    /// The business logic of an Ethernet subnet: its nodes and the IP addresses they use.
    /// </summary>
    internal class NetIeBusinessLogic : INetIeBusinessLogic, IBusinessLogic
    {
        internal const int s_NetTypeEthernet = 1;

        public NetIeBusinessLogic(Subnet subnet)
        {
            Subnet = subnet;
            subnet.NetBL = this;

            // The node checks of a run read the shared addresses and names of their subnet, so
            // these are collected before them.
            ConsistencyManager.RegisterConsistencyCheck(subnet, () => ConsistencyManager.s_NodeInfos[subnet.Id] = CollectNodeData(), -2);
        }

        public Subnet Subnet { get; }

        public int NetType => s_NetTypeEthernet;

        /// <summary>
        /// The nodes on the subnet.
        /// </summary>
        public List<Node> Nodes { get; } = new List<Node>();

        public IDictionary GetUsedIPAddresses()
        {
            return GetUsedIPAddresses(null);
        }

        /// <summary>
        /// The addresses of the nodes that use IP, each with its first node.
        /// </summary>
        public IDictionary GetUsedIPAddresses(Node excludedNode)
        {
            var used = new Dictionary<long, Node>();
            foreach (Node node in Nodes.Where(node => node != excludedNode && node.AttributeAccess.GetAnyAttribute("NodeIPProtocolUsed", new AttributeAccessCode(), false)))
            {
                long address = node.AttributeAccess.GetAnyAttribute<long>("NodeIPAddress", new AttributeAccessCode(), 0);
                if (address != 0 && !used.ContainsKey(address))
                {
                    used.Add(address, node);
                }
            }

            return used;
        }

        /// <summary>
        /// The nodes that share an IP address set in the project or a name of station, for the
        /// node checks of a validation run.
        /// </summary>
        internal ConsistencyCheckDataNodesIE CollectNodeData()
        {
            return new ConsistencyCheckDataNodesIE
            {
                MultipleIPAddresses = Duplicates(Nodes.Where(node => (node.NodeBusinessLogic as NodeBL.INodeIeBusinessLogic)?.IsIPConfiguredInProject == true),
                    node => node.AttributeAccess.GetAnyAttribute<long>("NodeIPAddress", new AttributeAccessCode(), 0)),
                MultipleInterfaceNames = Duplicates(Nodes.Where(node => node.ParentObject != null), node => Utilities.AttributeUtilities.GetName(node.ParentObject)),
                MultipleDeviceNames = Duplicates(Nodes.Where(node => !string.IsNullOrEmpty(NameOfStation(node))), NameOfStation)
            };
        }

        private static string NameOfStation(Node node)
        {
            return node.AttributeAccess.GetAnyAttribute("PnNameOfStationVirtual", new AttributeAccessCode(), string.Empty);
        }

        private static IDictionary<TKey, IList<Node>> Duplicates<TKey>(IEnumerable<Node> nodes, System.Func<Node, TKey> key)
        {
            return nodes.GroupBy(key).Where(group => group.Count() > 1).ToDictionary(group => group.Key, group => (IList<Node>)group.ToList());
        }
    }
}
