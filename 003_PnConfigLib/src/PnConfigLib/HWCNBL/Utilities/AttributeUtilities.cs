using System;
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// Reads the common attributes of project objects.
    /// </summary>
    internal static partial class AttributeUtilities
    {
        /// <summary>
        /// The object's Name attribute; empty where it has none.
        /// </summary>
        internal static string GetName(PclObject pclObject)
        {
            return pclObject.AttributeAccess.GetAnyAttribute("Name", new AttributeAccessCode(), string.Empty);
        }

        /// <summary>
        /// The firmware version a device version text such as "V2.2" names; NN for any other.
        /// </summary>
        /// <summary>
        /// The object's name after its device's name, e.g. "IO device_1/PROFINET interface"; a
        /// device alone gives its own name.
        /// </summary>
        internal static string GetSubmoduleNameWithContainer(PclObject pclObject)
        {
            PclObject device = pclObject.GetDevice();
            return device == null || device == pclObject ? GetName(pclObject) : GetName(device) + "/" + GetName(pclObject);
        }

        /// <summary>
        /// An I-device: an interface that is an IO controller and at the same time an IO device of
        /// another controller.
        /// </summary>
        internal static bool IsIDevice(Interface pnInterface)
        {
            return pnInterface?.PnIOC != null && pnInterface.PnIOD != null;
        }

        internal static PnIoOperatingModes GetOperatingMode(Interface pnInterface)
        {
            return (PnIoOperatingModes)pnInterface.AttributeAccess.GetAnyAttribute<uint>("PnIoOperatingMode", new AttributeAccessCode(), 0);
        }

        internal static FwVersion MapVersion(string deviceVersion)
        {
            switch (deviceVersion?.Trim().TrimStart('v', 'V'))
            {
                case "2.1":
                    return FwVersion.V2_1;
                case "2.2":
                    return FwVersion.V2_2;
                default:
                    return FwVersion.NN;
            }
        }
    }

    /// <summary>
    /// Finds the objects a project object is connected to.
    /// </summary>
    internal static class NavigationUtilities
    {
        /// <summary>
        /// The interface of the IO controller of the IO system the device interface belongs to;
        /// null where there is none.
        /// </summary>
        internal static Interface GetControllerInterfaceOfDeviceInterface(Interface deviceInterface)
        {
            return deviceInterface?.PnIOD?.IOSystem?.PnIoc?.ParentObject as Interface;
        }

        /// <summary>
        /// The IO system of an IO controller's or an IO device's interface; null where it has none.
        /// </summary>
        /// <summary>
        /// The IO controller interface of a device interface's IO system; null outside one.
        /// </summary>
        internal static Interface GetControllerOfDevice(Interface deviceInterface)
        {
            return GetControllerInterfaceOfDeviceInterface(deviceInterface);
        }

        /// <summary>
        /// The interfaces of the IO devices in the IO system of a controller interface.
        /// </summary>
        internal static List<Interface> GetDevicesOfController(Interface controllerInterface)
        {
            IOSystem ioSystem = controllerInterface?.PnIOC?.IOSystem;
            return ioSystem == null
                ? new List<Interface>()
                : ioSystem.GetParticipants().Select(pnIod => pnIod.ParentObject).OfType<Interface>().ToList();
        }

        internal static IOSystem GetIoSystem(Interface pnInterface)
        {
            return pnInterface?.PnIOC?.IOSystem ?? pnInterface?.PnIOD?.IOSystem;
        }

        internal static Interface GetInterfaceOfPort(Port port)
        {
            return port.GetInterfaceOfPort();
        }

        /// <summary>
        /// The other interfaces that a partner port of one of the interface's ports belongs to,
        /// each once.
        /// </summary>
        internal static List<Interface> GetConnectedInterfaces(Interface pnInterface)
        {
            return pnInterface.GetPorts()
                .SelectMany(port => port.GetPartnerPorts())
                .Select(partner => partner.GetInterfaceOfPort())
                .Where(partnerInterface => partnerInterface != null && partnerInterface != pnInterface)
                .Distinct()
                .ToList();
        }
    }
}
