using System.Linq;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.NodeBL
{
    /// <summary>
    /// The checks of an IO controller's node against the nodes of its IO devices.
    /// </summary>
    internal class NodeControllerIe
    {
        private readonly NodeIeBusinessLogic m_NodeBL;

        public NodeControllerIe(NodeIeBusinessLogic nodeBL)
        {
            m_NodeBL = nodeBL;
        }

        /// <summary>
        /// Each IO device whose address is set in the project has the controller's subnet mask
        /// and an address in the controller's net.
        /// </summary>
        internal void SecondLevelValidation()
        {
            var controllerInterface = m_NodeBL.Node.ParentObject as Interface;
            IOSystem ioSystem = controllerInterface?.PnIOC?.IOSystem;
            if (ioSystem == null || !m_NodeBL.IsIPConfiguredInProject)
            {
                return;
            }

            long mask = m_NodeBL.IPSubnetMask.AsInt64;
            long net = m_NodeBL.IPAddress.AsInt64 & mask;
            foreach (Interface deviceInterface in ioSystem.GetParticipants().Select(pnIod => pnIod.ParentObject).OfType<Interface>())
            {
                if (!(deviceInterface.Node?.NodeBusinessLogic is NodeIeBusinessLogic deviceNode) || !deviceNode.IsIPConfiguredInProject)
                {
                    continue;
                }

                if (deviceNode.IPSubnetMask.AsInt64 != mask)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, deviceInterface, ConsistencyConstants.SubnetMaskDifferenceInIOSystem, AttributeUtilities.GetName(deviceInterface));
                }
                else if ((deviceNode.IPAddress.AsInt64 & mask) != net)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, deviceInterface, ConsistencyConstants.IPAddressDifferentSubnet, AttributeUtilities.GetName(deviceInterface));
                }
            }
        }
    }
}
