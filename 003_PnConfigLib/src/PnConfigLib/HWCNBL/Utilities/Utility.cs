using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// Queries on interfaces the business logic shares: their role, PDEV, synchronization and
    /// startup modes.
    /// </summary>
    internal static partial class Utility
    {
        internal static string GetNameWithContainer(PclObject pclObject)
        {
            return AttributeUtilities.GetSubmoduleNameWithContainer(pclObject);
        }

        internal static bool IsProfinetControllerInterfaceSubmodule(Interface pnInterface)
        {
            return pnInterface?.PnIOC != null;
        }

        internal static bool IsProfinetDeviceInterfaceSubmodule(Interface pnInterface)
        {
            return pnInterface?.PnIOD != null;
        }

        /// <summary>
        /// The interface has its own port and interface submodules (PnIoSubmoduleModelSupp).
        /// </summary>
        internal static bool IsPdevInterface(Interface pnInterface)
        {
            return pnInterface != null && pnInterface.AttributeAccess.GetAnyAttribute("PnIoSubmoduleModelSupp", new AttributeAccessCode(), false);
        }

        /// <summary>
        /// The interface's IO connector has a sync role (sync master or slave).
        /// </summary>
        internal static bool IsInterfaceSynchronized(Interface pnInterface)
        {
            PclObject connector = pnInterface?.GetIOConnector();
            return connector != null && PnAttributeUtility.GetAdjustedSyncRole(connector) != PnIrtSyncRole.NotSynchronized;
        }

        /// <summary>
        /// A synchronized interface whose IO connector exchanges RT class 3 frames.
        /// </summary>
        internal static bool IsIrtTopDevice(Interface pnInterface)
        {
            return IsInterfaceSynchronized(pnInterface)
                && pnInterface.GetIOConnector().AttributeAccess.GetAnyAttribute<uint>(Constants.AttributeNames.PN_IO_FRAME_CLASS, new AttributeAccessCode(), 0) == 3;
        }

        /// <summary>
        /// The slot of a module or head module (its PositionNumber).
        /// </summary>
        internal static int GetSlotNumber(PclObject container)
        {
            return container.AttributeAccess.GetAnyAttribute(Constants.AttributeNames.PositionNumber, new AttributeAccessCode(), 0);
        }

        /// <summary>
        /// The IRT startup modes of the interface's description (PnIrtArStartupMode), legacy where
        /// it names none.
        /// </summary>
        internal static List<PnIrtArStartupMode> GetSupportedIrtArStartupModes(Interface pnInterface)
        {
            return StartupModes(pnInterface, "PnIrtArStartupMode").Select(mode => (PnIrtArStartupMode)mode).ToList();
        }

        /// <summary>
        /// The first IO device of the controller's IO system with none of the controller's IO
        /// startup modes (PnIoArStartupMode); null when all share one.
        /// </summary>
        internal static Interface ControllerHasCommonIoStartupMode(Interface controllerInterface)
        {
            List<int> controllerModes = StartupModes(controllerInterface, "PnIoArStartupMode");
            return NavigationUtilities.GetDevicesOfController(controllerInterface)
                .FirstOrDefault(device => !StartupModes(device, "PnIoArStartupMode").Intersect(controllerModes).Any());
        }

        /// <summary>
        /// A send clock factor that isn't a power of two.
        /// </summary>
        internal static bool IsUnevenSendclock(Interface pnInterface, long sendClockFactor)
        {
            return sendClockFactor > 0 && (sendClockFactor & (sendClockFactor - 1)) != 0;
        }

        private static List<int> StartupModes(Interface pnInterface, string attributeName)
        {
            Enumerated modes = pnInterface?.AttributeAccess.GetAnyAttribute(attributeName, new AttributeAccessCode(), (Enumerated)null);
            List<int> values = modes?.List.Select(mode => System.Convert.ToInt32(mode is Enumerated entry ? entry.Value : mode, System.Globalization.CultureInfo.InvariantCulture)).ToList() ?? new List<int>();
            return values.Count > 0 ? values : new List<int> { (int)PnIrtArStartupMode.Legacy };
        }
    }
}
