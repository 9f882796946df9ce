using System.Collections.Generic;
using System.Linq;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.Isochrone;

namespace PnConfigLib.HWCNBL.PNInterface
{
    /// <summary>
    /// The isochronous mode of an IO device's interface: the timing its isochronous submodules
    /// allow (from their device description), joined for the interface, and the outcomes of the
    /// isochronous checks.
    /// </summary>
    internal class PNIsochronIFDecentralBL : IFDecorator
    {
        public PNIsochronIFDecentralBL(IInterfaceBusinessLogic decoratedInterface) : base(decoratedInterface)
        {
            InitBL();
        }

        internal enum IsochronParameter
        {
            PnIsoT_IO_BASE,
            PnIsoT_DC_BASE,
            PnIsoT_DC_MIN,
            PnIsoT_DC_MAX,
            PnIsoT_IO_InputMin,
            PnIsoT_IO_OutputMin
        }

        internal enum ClockSyncModeBlpCheck
        {
            Valid,
            SharedModule,
            SharedIsochronousInterface
        }

        internal enum IsochronActivatedBlpCheck
        {
            Valid,
            SharedIsochronousInterface,
            IsochronousCouplingNotSupported
        }

        internal enum TiBlpCheck
        {
            Valid,
            InvalidTi,
            TitoGreaterThanAppCycle,
            NotInRaster,
            TiToCannotBeCalculated
        }

        internal enum ToBlpCheck
        {
            Valid,
            InvalidTo,
            TitoGreaterThanAppCycle,
            NotInRaster,
            TiToCannotBeCalculated
        }

        public override void InitBL()
        {
            Interface.BaseActions.RegisterMethod(Constants.Methods.CalculateIsochronParametersForGsdml.Name, GenericMethodCalculateIsochronParametersForGsdml);
            Interface.BaseActions.RegisterMethod(Constants.Methods.GetIsochronousModeData.Name, GenericMethodGetIsochronousModeData);
            ConsistencyManager.RegisterConsistencyCheck(Interface, CheckConsistency, 1);
        }

        /// <summary>
        /// The isochronous checks of the interface, on its calculated Ti/To range; after the sync
        /// domains are planned (their checks have priority 0).
        /// </summary>
        private void CheckConsistency()
        {
            Interface.BaseActions.CallMethod(new MethodData { Name = Constants.Methods.CalculateIsochronParametersForGsdml.Name });
            PnIsochronUtilities.CheckUpdateTimeGreaterThanTiToValue(Interface);
            PnIsochronUtilities.CheckIsochronTiToValueRange(Interface);
            PnIsochronUtilities.CheckIsochronSubmodulesInIoDevice(Interface);
            PnIsochronUtilities.CheckIfIsoCouplingSupported(Interface);
        }

        /// <summary>
        /// The isochronous mode data record (IsoMParameter) of an isochronous interface.
        /// </summary>
        private void GenericMethodGetIsochronousModeData(IMethodData methodData)
        {
            if (!Interface.AttributeAccess.GetAnyAttribute(Constants.PnConstants.AttributeNamePnIsochron, new AttributeAccessCode(), false))
            {
                return;
            }

            var dataset = new ParameterDatasetStruct { ParaDSNumber = (int)AdapterFramework.Utilities.DataRecords.Indexes.IsoMParameter };
            dataset.AddParaBlock(GetIsochronousModeDataBlock(Interface, Interface));
            methodData.ReturnValue = dataset;
        }

        /// <summary>
        /// The IsochronousModeData block for the slot and subslot of the record's interface: the
        /// application cycle factor of the IO system (1 if it names none), the controller's send
        /// clock factor as the time data cycle, and the least Ti and To of the isochronous device
        /// interface, which are also the times the inputs and outputs are valid.
        /// </summary>
        internal static byte[] GetIsochronousModeDataBlock(Interface deviceInterface, Interface recordInterface)
        {
            deviceInterface.BaseActions.CallMethod(new MethodData { Name = Constants.Methods.CalculateIsochronParametersForGsdml.Name });
            Interface controller = Utilities.NavigationUtilities.GetControllerOfDevice(deviceInterface);
            IOSystem ioSystem = Utilities.NavigationUtilities.GetIoSystem(deviceInterface);
            uint ti = (uint)deviceInterface.AttributeAccess.GetAnyAttribute<long>(Constants.PnConstants.AttributeNameTiToMinCal, new AttributeAccessCode(), 0);
            uint to = (uint)deviceInterface.AttributeAccess.GetAnyAttribute<long>(Constants.PnConstants.AttributeNameToMinCal, new AttributeAccessCode(), 0);
            var block = new IsochronousModeDataStruct
            {
                SlotNumber = recordInterface.GetDevice()?.AttributeAccess.GetAnyAttribute<int>(Constants.AttributeNames.PositionNumber, new AttributeAccessCode(), 0) ?? 0,
                SubslotNumber = recordInterface.AttributeAccess.GetAnyAttribute<int>(Constants.AttributeNames.PnSubslotNumber, new AttributeAccessCode(), 0),
                ControllerApplicationCycleFactor = ioSystem?.AttributeAccess.GetAnyAttribute<int>("PnIsoCacf", new AttributeAccessCode(), 1) ?? 1,
                TimeDataCycle = (int)(controller?.AttributeAccess.GetAnyAttribute<long>(Constants.PnConstants.PropertyNamePnIoSendClockFactor, new AttributeAccessCode(), 0) ?? 0),
                TimeIOInput = ti,
                TimeIOOutput = to,
                TimeIOInputValid = ti,
                TimeIOOutputValid = to
            };
            return block.ToByteArray;
        }

        /// <summary>
        /// The parameter for the interface from those of the device's isochronous submodules
        /// (ClockSyncMode) that name it: the largest base and minimum, the smallest maximum; 0
        /// where none names it. A least input or output time counts in its submodule's own time
        /// base, in ns.
        /// </summary>
        internal static long CalculateIsochronParameters(Interface decentralInterface, IsochronParameter parameter)
        {
            PclObject device = decentralInterface.GetDevice() ?? decentralInterface;
            var values = new List<long>();
            CollectValues(device, parameter, values);
            if (values.Count == 0)
            {
                return 0;
            }

            return parameter == IsochronParameter.PnIsoT_DC_MAX ? values.Min() : values.Max();
        }

        private static void CollectValues(PclObject pclObject, IsochronParameter parameter, List<long> values)
        {
            var code = new AttributeAccessCode();
            uint value = pclObject.AttributeAccess.GetAnyAttribute<uint>(parameter.ToString(), code, 0);
            if (code.IsOkay && pclObject.AttributeAccess.GetAnyAttribute(Constants.PnConstants.AttributeName_ClockSyncMode, new AttributeAccessCode(), false))
            {
                bool isTime = parameter == IsochronParameter.PnIsoT_IO_InputMin || parameter == IsochronParameter.PnIsoT_IO_OutputMin;
                values.Add(isTime ? value * (long)pclObject.AttributeAccess.GetAnyAttribute<uint>(nameof(IsochronParameter.PnIsoT_IO_BASE), new AttributeAccessCode(), 0) : value);
            }

            foreach (PclObject element in pclObject.GetElements())
            {
                CollectValues(element, parameter, values);
            }
        }

        /// <summary>
        /// Keeps the interface's joined isochronous parameters (the descriptions' values as they
        /// stand) in its attributes of the same names, and the Ti and To range they give, in ns:
        /// from the isochronous submodules' least input and output times (each minimum times its
        /// own time base) up to the controller's send clock.
        /// </summary>
        private void GenericMethodCalculateIsochronParametersForGsdml(IMethodData methodData)
        {
            foreach (IsochronParameter parameter in new[] { IsochronParameter.PnIsoT_IO_BASE, IsochronParameter.PnIsoT_DC_BASE, IsochronParameter.PnIsoT_DC_MIN, IsochronParameter.PnIsoT_DC_MAX })
            {
                Interface.AttributeAccess.AddAnyAttribute<long>(parameter.ToString(), CalculateIsochronParameters(Interface, parameter));
            }

            Interface controller = Utilities.NavigationUtilities.GetControllerOfDevice(Interface);
            long sendClock = (controller?.AttributeAccess.GetAnyAttribute<long>(Constants.PnConstants.PropertyNamePnIoSendClockFactor, new AttributeAccessCode(), 0) ?? 0) * 31250;
            Interface.AttributeAccess.AddAnyAttribute<long>(Constants.PnConstants.AttributeNameTiToMinCal, CalculateIsochronParameters(Interface, IsochronParameter.PnIsoT_IO_InputMin));
            Interface.AttributeAccess.AddAnyAttribute<long>(Constants.PnConstants.AttributeNameToMinCal, CalculateIsochronParameters(Interface, IsochronParameter.PnIsoT_IO_OutputMin));
            Interface.AttributeAccess.AddAnyAttribute<long>(Constants.PnConstants.AttributeNameTiToRange, sendClock);
            Interface.AttributeAccess.AddAnyAttribute<long>(Constants.PnConstants.AttributeNameToRange, sendClock);
            methodData.ReturnValue = true;
        }
    }
}
