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

        internal static Enums.PnBandwidthUse MapBandwidthUse(ConfigReader.Configuration.BandwidthUse bandwidthUse)
        {
            return (Enums.PnBandwidthUse)Enum.Parse(typeof(Enums.PnBandwidthUse), bandwidthUse.ToString());
        }

        /// <summary>
        /// The name with its device and, where the node has one, the name of station.
        /// </summary>
        internal static string GetSubmoduleNameWithContainerAndStation(Interface pnInterface)
        {
            string station = pnInterface.Node?.AttributeAccess.GetAnyAttribute("PnNameOfStationVirtual", new AttributeAccessCode(), string.Empty);
            string name = GetSubmoduleNameWithContainer(pnInterface);
            return string.IsNullOrEmpty(station) ? name : name + " (" + station + ")";
        }

        /// <summary>
        /// The send clock factor the object has in this run (PnSendClockFactorTransient), else the default.
        /// </summary>
        internal static long GetTransientPnSendClockFactor(PclObject pclObject, long defaultValue = 32)
        {
            return pclObject.AttributeAccess.GetAnyAttribute<long>("PnSendClockFactorTransient", new AttributeAccessCode(), defaultValue);
        }

        internal static void SetTransientPnSendClockFactor(PclObject pclObject, long sendClockFactor)
        {
            pclObject.AttributeAccess.AddAnyAttribute("PnSendClockFactorTransient", sendClockFactor);
        }

        internal static PnIrtSyncRole MapSyncRoleEnum(ConfigReader.Configuration.SyncRole syncRole)
        {
            switch (syncRole)
            {
                case ConfigReader.Configuration.SyncRole.SyncMaster:
                    return PnIrtSyncRole.SyncMaster;
                case ConfigReader.Configuration.SyncRole.SyncSlave:
                    return PnIrtSyncRole.SyncSlave;
                default:
                    return PnIrtSyncRole.NotSynchronized;
            }
        }

        internal static PnMrpRole MapMrpRoleEnum(ConfigReader.Configuration.MrpRole mrpRole)
        {
            switch (mrpRole)
            {
                case ConfigReader.Configuration.MrpRole.Manager:
                    return PnMrpRole.Manager;
                case ConfigReader.Configuration.MrpRole.Client:
                    return PnMrpRole.Client;
                case ConfigReader.Configuration.MrpRole.ManagerAuto:
                    return PnMrpRole.NormManagerAuto;
                default:
                    return PnMrpRole.NotInRing;
            }
        }

        internal static Enums.PnTransmissionRate MapTransmissionRateEnum(ConfigReader.Configuration.TransmissionRate transmissionRate)
        {
            return (Enums.PnTransmissionRate)Enum.Parse(typeof(Enums.PnTransmissionRate), transmissionRate.ToString());
        }

        /// <summary>
        /// A cable of at most n metres ("maxNm") as the nearest length the attribute knows.
        /// </summary>
        internal static Enums.PnCableLength MapCableLength(ConfigReader.Topology.CableLength cableLength)
        {
            string name = "Item" + cableLength.ToString().Replace("max", string.Empty);
            return Enum.TryParse(name, out Enums.PnCableLength value) ? value : Enums.PnCableLength.Item100m;
        }

        /// <summary>
        /// The fibre type of a cable; 0 where it isn't given.
        /// </summary>
        internal static long MapFiberOpticType(ConfigReader.Topology.FiberOpticType fiberOpticType)
        {
            return fiberOpticType == ConfigReader.Topology.FiberOpticType.NotSpecified ? 0 : (long)fiberOpticType;
        }

        internal static bool IsDecentralPDEV(Interface pnInterface)
        {
            return pnInterface != null && pnInterface.IsDecentralPDEV();
        }

        internal static bool IsCentralPDEV(Interface pnInterface)
        {
            return pnInterface != null && !pnInterface.IsDecentralPDEV();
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
    internal static partial class NavigationUtilities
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

        /// <summary>
        /// What holds the object: a port's module or device, an interface's device.
        /// </summary>
        internal static PclObject GetContainer(PclObject pclObject)
        {
            PclObject parent = pclObject?.ParentObject;
            return parent is Interface ? parent.ParentObject : parent;
        }

        internal static DecentralDevice GetHeadmodule(Interface pnInterface)
        {
            return pnInterface?.GetDevice() as DecentralDevice;
        }

        internal static PclObject GetIOConnector(Interface pnInterface)
        {
            return pnInterface?.GetIOConnector();
        }

        internal static List<PclObject> GetIOConnectors(Interface pnInterface)
        {
            return pnInterface == null ? new List<PclObject>() : pnInterface.GetIOConnectors();
        }

        internal static PnIod GetIODevice(Interface pnInterface, IOSystem ioSystem)
        {
            return pnInterface?.PnIOD;
        }

        internal static List<PnIod> GetIoDevicesOfIoController(PnIoc pnIoController)
        {
            return pnIoController?.IOSystem?.GetParticipants() ?? new List<PnIod>();
        }

        internal static List<Port> GetPartnerPorts(Port port)
        {
            return port.GetPartnerPorts();
        }

        /// <summary>
        /// The ports of the interface and of the modules of its device.
        /// </summary>
        internal static List<Port> GetPortModules(Interface pnInterface)
        {
            return pnInterface.GetPortModules();
        }

        /// <summary>
        /// The interfaces whose nodes are on the subnet.
        /// </summary>
        internal static List<Interface> GetInterfacesOfSubnet(Subnet subnet)
        {
            return (subnet?.NetBL as Net.NetIeBusinessLogic)?.Nodes.Select(node => node.ParentObject).OfType<Interface>().ToList() ?? new List<Interface>();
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
