using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.PNInterface
{
    /// <summary>
    /// The MRP logic of an interface: its ring ports and its MRP interface record.
    /// </summary>
    internal class PnMrpInterfaceBusinessLogic : IFDecorator
    {
        public PnMrpInterfaceBusinessLogic(IInterfaceBusinessLogic decoratedInterface) : base(decoratedInterface)
        {
            InitBL();
        }

        public override void InitBL()
        {
            Interface.BaseActions.RegisterMethod(Constants.Methods.GetSelectedRingPorts.Name, GenericMethodGetSelectedRingPorts);
            Interface.BaseActions.RegisterMethod(Constants.Methods.GetInterfaceMrpParameterBlocks.Name, GenericMethodGetInterfaceMrpParameterBlocks);
        }

        /// <summary>
        /// The ring ports of the interface's ring instances; none where it is in no ring.
        /// </summary>
        private void GenericMethodGetSelectedRingPorts(IMethodData methodData)
        {
            List<Port> ringPorts = Interface.MrpDomainInstances.Where(instance => instance.RingPorts != null).SelectMany(instance => instance.RingPorts).Distinct().ToList();
            methodData.Arguments[Constants.Methods.GetSelectedRingPorts.SelectedRingPorts] = ringPorts;
            methodData.ReturnValue = ringPorts.Count != 0;
        }

        private void GenericMethodGetInterfaceMrpParameterBlocks(IMethodData methodData)
        {
            methodData.Arguments[Constants.Methods.GetInterfaceMrpParameterBlocks.PDInterfaceMrpDataBlockEntry] = ConfigUtility.GetPDInterfaceMrpDataAdjust(Interface, out bool ok);
            methodData.ReturnValue = ok;
        }
    }
}
