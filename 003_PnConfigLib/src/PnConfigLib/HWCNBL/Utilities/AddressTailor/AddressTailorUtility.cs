using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.Utilities.AddressTailor
{
    /// <summary>
    /// Address tailoring: the IO controller interface of an IO system leaves the addresses and
    /// names of its devices to be set later; it is switched on at that interface.
    /// </summary>
    internal static class AddressTailorUtility
    {
        internal const string s_AddressTailoringEnabled = "PnIoAddressTailoringEnabled";

        internal static bool IsAddressTailoringEnabledIoControllerInterfaceStartObject(Interface controllerInterface)
        {
            return controllerInterface != null && controllerInterface.AttributeAccess.GetAnyAttribute(s_AddressTailoringEnabled, new AttributeAccessCode(), false);
        }

        /// <summary>
        /// Tailoring as the IO controller of the interface has it: the interface itself when it is
        /// a controller, else the controller of its IO system.
        /// </summary>
        internal static bool IsAddressTailoringEnabledforInterface(Interface pnInterface)
        {
            Interface controllerInterface = pnInterface?.PnIOC != null ? pnInterface : NavigationUtilities.GetControllerOfDevice(pnInterface);
            return IsAddressTailoringEnabledIoControllerInterfaceStartObject(controllerInterface);
        }
    }
}
