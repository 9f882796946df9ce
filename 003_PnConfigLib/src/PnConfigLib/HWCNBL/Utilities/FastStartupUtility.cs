namespace PnConfigLib.HWCNBL.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PnConfigLib.Consistency;
    using PnConfigLib.DataModel.AttributeUtilities;
    using PnConfigLib.DataModel.PCLObjects;
    using PObjects = PnConfigLib.DataModel.PCLObjects;
    
    /// <summary>
    /// Utility class for different purposes in fast startup handling
    /// </summary>
    internal static class FastStartupUtility
    {
        /// <summary>
        /// The timings of fast startup mode are only fulfilled if auto negotiation is not activated and medium/duplex is set.
        /// If this is not fulfilled a info message is logged.
        /// </summary>
        /// <param name="interfaceSubmodule"></param>
        internal static void CheckConsistencyFastStartup(Interface interfaceSubmodule)
        {
            // The attribute defaults to false, so an interface that lacks it is treated as not
            // using fast startup and nothing is checked or logged.
            bool fastStartupActive = interfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>(
                "PnIoDeviceFSUPriority", 
                new AttributeAccessCode(), 
                false);
            
            if (fastStartupActive)
            {
                IOSystem iosys = interfaceSubmodule.PnIOD.IOSystem;
                // A missing IO system is logged as an error, but the port check below still runs.
                // One interface can therefore produce both messages.
                if (iosys == null)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, interfaceSubmodule, "FastStartupDeviceWithoutIOSystem", AttributeUtilities.GetName(interfaceSubmodule));
                }
                IList<Port> ports = interfaceSubmodule.GetPorts();
                List<string> portsWithMauOrAutonegotiation = new List<string>();
                // A null or empty port list skips the port check silently.
                if (ports != null && ports.Count() != 0)
                {
                    foreach (Port port in ports)
                    {
                        bool autonegotiation = port.AttributeAccess.GetAnyAttribute<bool>("PnPortAutoNegotiation", new AttributeAccessCode(), false);
                        uint mediumDuplex = port.AttributeAccess.GetAnyAttribute<uint>("PnEthernetMediumDuplex", new AttributeAccessCode(), 8u);
                        // Medium/duplex value 8 is also the default used when the attribute is
                        // absent. A port with no setting therefore counts the same as one set to
                        // 8.
                        if (mediumDuplex == 8u || autonegotiation)
                        {
                            portsWithMauOrAutonegotiation.Add(AttributeUtilities.GetName(port));
                        }
                    }
                    if (portsWithMauOrAutonegotiation.Count > 0)
                    {
                        // Only one info message is logged per interface. It lists all offending
                        // port names joined with commas, for example "P1,P2". Aggregate is only
                        // reached when the list is not empty, which is required because it throws
                        // on an empty sequence.
                        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Info, interfaceSubmodule, "PortMauNotSetOrAutonegotiationActivated", AttributeUtilities.GetName(interfaceSubmodule), portsWithMauOrAutonegotiation.Aggregate((onePort, otherPort) => onePort + "," + otherPort));
                    }
                }
            }
        } //CheckConsistencyFastStartup

        /// <summary>
        /// Returns the difference between the allowed devices and fast startup devices connected to the IO controller.
        /// </summary>
        /// <param name="controllerInterface">Current interface of the IO controller.</param>
        /// <returns>The difference.</returns>
        internal static int FastStartupMaxCountExceeded(Interface controllerInterface)
        {
            List<Interface> devicesOfController = NavigationUtilities.GetDevicesOfController(controllerInterface);
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
            // If the controller has no limit attribute, the limit defaults to 0, so every fast
            // startup device then counts as exceeding it.
            int faststartupMaxCount = (int)controllerInterface.AttributeAccess.GetAnyAttribute("PnIoFastStartupMaxCount", attributeAccessCode, (uint)0);
            if (devicesOfController == null || !devicesOfController.Any())
            {
                // With no devices the result is the negated limit, for example -4 for a limit of
                // 4. A positive result means the limit is exceeded.
                return -faststartupMaxCount;
            }
            int countFSDevices = 0;
            foreach (Interface interfaceSubmodule in devicesOfController)
            {
                // A fresh access code is taken for each device so that one device's lookup does
                // not reuse another's access state.
                if (interfaceSubmodule.AttributeAccess.GetAnyAttribute("PnIoDeviceFSUPriority", attributeAccessCode.GetNew(), false))
                {
                    countFSDevices++;
                }
            }
            // Example: 5 fast startup devices against a limit of 4 gives 1. Zero means the limit
            // is reached exactly.
            return countFSDevices - faststartupMaxCount;
        } //FastStartupMaxCountExceeded
    } //FastStartupUtility
} //namespace PnConfigLib.HWCNBL.Utilities
