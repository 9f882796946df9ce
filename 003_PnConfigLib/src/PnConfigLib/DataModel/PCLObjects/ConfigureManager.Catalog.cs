using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.PCLCatalogObjects;

namespace PnConfigLib.DataModel.PCLObjects
{
    /// <summary>
    /// The catalogue values the configure step hands on to the objects it builds; the input
    /// checks (Consistency/XmlChecker) build the ports and modules they check with them.
    /// </summary>
    internal partial class ConfigureManager
    {
        /// <summary>
        /// The ports the device's access point brings, by subslot number.
        /// </summary>
        internal static Dictionary<int, PortCatalog> FillPortCatalogValues(DecentralDeviceCatalog decentralDeviceCatalog, string gsdFileName)
        {
            return decentralDeviceCatalog.SystemDefinedPorts.ToDictionary(port => (int)port.Key, port => port.Value);
        }

        /// <summary>
        /// Records the IO addresses the configuration gives the device's modules and submodules in
        /// the manager, which is handed on to the next device.
        /// </summary>
        internal static void FillModuleValues(ConfigReader.Configuration.DecentralDeviceType xmlDecentralDevice, DecentralDeviceCatalog decentralDeviceCatalog,
            string gsdFileName, ref IOAddressManager ioAddressManager)
        {
            foreach (ConfigReader.Configuration.ModuleType module in xmlDecentralDevice.Module ?? new List<ConfigReader.Configuration.ModuleType>())
            {
                ioAddressManager.IOAddresses.AddRange(module.IOAddresses ?? new List<object>());
                foreach (ConfigReader.Configuration.ModuleTypeSubmodule submodule in module.Submodule ?? new List<ConfigReader.Configuration.ModuleTypeSubmodule>())
                {
                    ioAddressManager.IOAddresses.AddRange(submodule.IOAddresses ?? new List<object>());
                }
            }
        }

        /// <summary>
        /// Fills in every subslot's port, in the order of the subslots: the entry of the port
        /// catalogue where it has one for the subslot, else the system-defined port; each with its
        /// GsdId as an attribute.
        /// </summary>
        internal static void FillSystemDefinedValuesToPort(Dictionary<int, PortCatalog> systemDefinedPortLookup, SortedList<uint, PortCatalog> portCatalog,
            Dictionary<uint, PortCatalog> systemDefinedFilledPorts)
        {
            foreach (KeyValuePair<int, PortCatalog> systemDefinedPort in systemDefinedPortLookup.OrderBy(port => port.Key))
            {
                PortCatalog port = systemDefinedPort.Value;
                if (portCatalog != null && portCatalog.TryGetValue((uint)systemDefinedPort.Key, out PortCatalog catalogPort))
                {
                    port = catalogPort;
                }

                if (port.GsdId != null && !port.AttributeAccess.AttributeList.ContainsKey("GsdId"))
                {
                    port.AttributeAccess.AddAnyAttribute("GsdId", port.GsdId);
                }

                systemDefinedFilledPorts[(uint)systemDefinedPort.Key] = port;
            }
        }
    }
}
