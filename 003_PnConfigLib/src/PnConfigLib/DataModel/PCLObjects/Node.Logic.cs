using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.NodeBL;

namespace PnConfigLib.DataModel.PCLObjects
{
    public partial class Node
    {
        /// <summary>
        /// A node on Ethernet with IP in use, its address still to be set in the project; the
        /// attributes its business logic sets exist from the start.
        /// </summary>
        public Node()
        {
            AttributeAccess.AddAnyAttribute("NodeIPProtocolUsed", true);
            AttributeAccess.AddAnyAttribute("NodeIPConfiguration", (int)NodeIPConfiguration.Project);
            AttributeAccess.AddAnyAttribute("NodeIPAddress", 0L);
            AttributeAccess.AddAnyAttribute("NodeIPSubnetMask", 0L);
            AttributeAccess.AddAnyAttribute("NodeIPDefaultRouterAddress", 0L);
            AttributeAccess.AddAnyAttribute("NodeIPDefaultRouterAddressUsed", false);
            AttributeAccess.AddAnyAttribute("NodeIPAddresseSetByUser", false);
            AttributeAccess.AddAnyAttribute("NodeGetsAddressAutomatically", false);
            AttributeAccess.AddAnyAttribute("PnPnIpSuiteViaOtherPath", false);
            AttributeAccess.AddAnyAttribute("PnPnNoSViaOtherPath", false);
            AttributeAccess.AddAnyAttribute("PnPnNoSAutoGenerate", true);
            AttributeAccess.AddAnyAttribute("PnIoIpSuiteViaOtherPath", false);
            AttributeAccess.AddAnyAttribute("PnNameOfStation", string.Empty);
            AttributeAccess.AddAnyAttribute("PnNameOfStationVirtual", string.Empty);
        }

        /// <summary>
        /// The business logic of the node, set when it is made.
        /// </summary>
        public INodeBusinessLogic NodeBusinessLogic { get; internal set; }
    }

    public partial class Subnet
    {
        /// <summary>
        /// The business logic of the subnet, set when it is made.
        /// </summary>
        public HWCNBL.Net.INetBL NetBL { get; internal set; }
    }
}
