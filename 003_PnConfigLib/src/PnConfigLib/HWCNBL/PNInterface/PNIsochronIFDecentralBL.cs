using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;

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
        }

        /// <summary>
        /// The parameter for the interface from those of the device's submodules that name it:
        /// the largest base and minimum, the smallest maximum; 0 where none names it.
        /// </summary>
        internal static long CalculateIsochronParameters(Interface decentralInterface, IsochronParameter parameter)
        {
            PclObject device = decentralInterface.GetDevice() ?? decentralInterface;
            var values = new List<long>();
            CollectValues(device, parameter.ToString(), values);
            if (values.Count == 0)
            {
                return 0;
            }

            return parameter == IsochronParameter.PnIsoT_DC_MAX ? values.Min() : values.Max();
        }

        private static void CollectValues(PclObject pclObject, string attributeName, List<long> values)
        {
            var code = new AttributeAccessCode();
            uint value = pclObject.AttributeAccess.GetAnyAttribute<uint>(attributeName, code, 0);
            if (code.IsOkay)
            {
                values.Add(value);
            }

            foreach (PclObject element in pclObject.GetElements())
            {
                CollectValues(element, attributeName, values);
            }
        }

        /// <summary>
        /// Keeps the interface's joined isochronous parameters (the descriptions' values as they
        /// stand) in its attributes of the same names, and the Ti and To range they give, in ns:
        /// from the descriptions' least input and output times (their minimum times the time base)
        /// up to the controller's send clock.
        /// </summary>
        private void GenericMethodCalculateIsochronParametersForGsdml(IMethodData methodData)
        {
            foreach (IsochronParameter parameter in new[] { IsochronParameter.PnIsoT_IO_BASE, IsochronParameter.PnIsoT_DC_BASE, IsochronParameter.PnIsoT_DC_MIN, IsochronParameter.PnIsoT_DC_MAX })
            {
                SetOrAdd(parameter.ToString(), CalculateIsochronParameters(Interface, parameter));
            }

            long timeBase = CalculateIsochronParameters(Interface, IsochronParameter.PnIsoT_IO_BASE);
            Interface controller = Utilities.NavigationUtilities.GetControllerOfDevice(Interface);
            long sendClock = (controller?.AttributeAccess.GetAnyAttribute<long>(Constants.PnConstants.PropertyNamePnIoSendClockFactor, new AttributeAccessCode(), 0) ?? 0) * 31250;
            SetOrAdd(Constants.PnConstants.AttributeNameTiToMinCal, CalculateIsochronParameters(Interface, IsochronParameter.PnIsoT_IO_InputMin) * timeBase);
            SetOrAdd(Constants.PnConstants.AttributeNameToMinCal, CalculateIsochronParameters(Interface, IsochronParameter.PnIsoT_IO_OutputMin) * timeBase);
            SetOrAdd(Constants.PnConstants.AttributeNameTiToRange, sendClock);
            SetOrAdd(Constants.PnConstants.AttributeNameToRange, sendClock);
            methodData.ReturnValue = true;
        }

        private void SetOrAdd(string attributeName, long value)
        {
            if (!Interface.AttributeAccess.SetAnyAttribute(attributeName, value).IsOkay)
            {
                Interface.AttributeAccess.AddAnyAttribute(attributeName, value);
            }
        }
    }
}
