using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Common;

namespace PnConfigLib.HWCNBL
{
    /// <summary>
    /// The business logic of a controller station; the compiler builds one output tree per
    /// instance.
    /// </summary>
    internal class CentralDeviceBL : IBusinessLogic
    {
        public CentralDeviceBL(CentralDevice centralDevice)
        {
            CentralDevice = centralDevice;
            centralDevice.BaseActions.RegisterMethod(Constants.Methods.GetDataRecordsConfCpu.Name, GenericMethodGetDataRecordsConfCpu);
        }

        public CentralDevice CentralDevice { get; }

        /// <summary>
        /// The controller's expected configuration (record 4101): the block of its own slot, with
        /// its interface and port submodules and the ident numbers its catalogue gives them.
        /// </summary>
        private void GenericMethodGetDataRecordsConfCpu(IMethodData methodData)
        {
            Interface controllerInterface = CentralDevice.GetInterface();
            if (controllerInterface == null)
            {
                return;
            }

            var submodules = new List<PclObject> { controllerInterface }.Concat(controllerInterface.GetPorts())
                .Select(submodule => new KeyValuePair<int, uint>(
                    submodule.AttributeAccess.GetAnyAttribute<int>(Constants.AttributeNames.PnSubslotNumber, new AttributeAccessCode(), 0),
                    submodule.AttributeAccess.GetAnyAttribute<uint>("PnSubmoduleIdentNumber", new AttributeAccessCode(), 0)))
                .ToList();
            methodData.ReturnValue = new ExpectedSubmoduleBlockStruct(
                CentralDevice.AttributeAccess.GetAnyAttribute<int>(Constants.AttributeNames.PositionNumber, new AttributeAccessCode(), 0),
                CentralDevice.AttributeAccess.GetAnyAttribute<uint>("PnModuleIdentNumber", new AttributeAccessCode(), 0),
                submodules).ToByteArray;
        }
    }
}
