using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.Utilities.MachineTailor
{
    /// <summary>
    /// Machine tailoring: IO devices that are configured but may be left out at run time.
    /// </summary>
    internal static class MachineTailorUtility
    {
        /// <summary>
        /// True when the device interface is set as an optional IO device (PnIoOptionalDevice).
        /// </summary>
        internal static bool IsMachineTailoringEnabledForIoDeviceInterface(Interface deviceInterface)
        {
            return deviceInterface != null && deviceInterface.AttributeAccess.GetAnyAttribute("PnIoOptionalDevice", new AttributeAccessCode(), false);
        }

        internal static bool IsOptionalDeviceEnabled(Interface deviceInterface)
        {
            return IsMachineTailoringEnabledForIoDeviceInterface(deviceInterface);
        }

        /// <summary>
        /// The port's partner is set by the user program (PnIoProgrammablePeer).
        /// </summary>
        internal static bool IsProgrammablePeerEnabled(Port port)
        {
            return port != null && port.AttributeAccess.GetAnyAttribute("PnIoProgrammablePeer", new AttributeAccessCode(), false);
        }

        internal static bool HasInterfaceProgrammablePeer(Interface pnInterface)
        {
            return pnInterface != null && System.Linq.Enumerable.Any(pnInterface.GetPorts(), IsProgrammablePeerEnabled);
        }
    }
}
