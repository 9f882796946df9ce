using System.Collections.Generic;
using System.Linq;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.Consistency.Checker
{
    /// <summary>
    /// The checks of the configuration file made on the configured project.
    /// </summary>
    internal static class ConfigurationFileChecker
    {
        /// <summary>
        /// The check of the configured port options against the ports the IO devices' interfaces
        /// have, made after the project is configured.
        /// </summary>
        internal static class PortChecker
        {
            /// <summary>
            /// Each port the configuration deactivates must be one its device can deactivate; each
            /// fault is logged as an error. True when there is none.
            /// </summary>
            internal static bool IsPortParameterizationValid(IEnumerable<DecentralDeviceTypeDecentralDeviceInterface> xmlInterfaces, List<Interface> interfaces)
            {
                bool valid = true;
                foreach (DecentralDeviceTypeDecentralDeviceInterface xmlInterface in xmlInterfaces)
                {
                    Interface pnInterface = interfaces.FirstOrDefault(candidate => candidate.Id == xmlInterface.InterfaceRefID);
                    foreach (PortType xmlPort in xmlInterface.AdvancedOptions?.Ports ?? new List<PortType>())
                    {
                        Port port = pnInterface?.GetPorts().FirstOrDefault(candidate => candidate.PortNumber == xmlPort.PortNumber);
                        if (port != null && xmlPort.PortOptions != null && !xmlPort.PortOptions.ActivateThisPortForUse && !PortUtility.GetPortDeactivationCapability(port))
                        {
                            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, port, ConsistencyConstants.PortDeactivationNotValid, port.GetPortName());
                            valid = false;
                        }
                    }
                }

                return valid;
            }
        }
    }
}
