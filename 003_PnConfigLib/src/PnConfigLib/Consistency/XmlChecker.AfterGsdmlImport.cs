using System;
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.PCLCatalogObjects;
using DecentralDevice = PnConfigLib.ConfigReader.ListOfNodes.DecentralDeviceType;
using CentralDevice = PnConfigLib.ConfigReader.Configuration.CentralDeviceType;

namespace PnConfigLib.Consistency
{
    // class yet containing minimal requirements
    internal partial class XmlChecker
    {
        /// <summary>
        /// Returns true only when every listed check passes; the first failing check has already
        /// logged its error.
        /// </summary>
        internal bool CheckXMLAfterGSDMLImport(Configuration configuration, ListOfNodes listOfNodes, Topology topology)
        {
            // The checks run in this order and stop at the first failure, so later checks may
            // assume the references checked earlier resolve; reordering can let a later check hit
            // unresolved data.
            bool success = CheckGsdRefId(configuration, listOfNodes) &&
                            CheckConfigurationRefIDs(configuration, listOfNodes) &&
                            CheckSyncDomainRef(configuration, listOfNodes) &&
                            CheckSyncRole(configuration, listOfNodes) &&
                            CheckIOAddressDefinition(listOfNodes, configuration) &&
                            CheckIOAddresses(configuration, listOfNodes) &&
                            CheckPort(configuration, listOfNodes) &&
                            CheckMrpDomain(configuration, listOfNodes) &&
                            CheckParameterRecordData(configuration.Devices, listOfNodes) &&
                            CheckSharedDevice(configuration, listOfNodes) &&
                            CheckTopology(configuration, listOfNodes, topology);

            return success;
        }

        /// <summary>
        /// Both device kinds must pass; central devices are checked only after all decentral
        /// devices pass.
        /// </summary>
        private bool CheckSyncRole(Configuration cfg, ListOfNodes lon)
        {
            return CheckDecentralDeviceSyncRole(cfg.Devices.DecentralDevice, lon) &&
                   CheckCentralDeviceSyncRole(cfg.Devices.CentralDevice, lon);
        }

        /// <summary>
        /// Checks if the given <see cref="decentralDevices"/> with their <see cref="DecentralDeviceAdvanced.Synchronization"/>
        /// are valid.
        /// <para/>
        /// Checks if the sync role that is set in the XML is supported by the corresponding device.
        /// </summary>
        /// <param name="decentralDevices">List of the decentral devices of the XML.</param>
        /// <param name="lon">List of nodes.</param>
        /// <returns></returns>
        private bool CheckDecentralDeviceSyncRole(List<ConfigReader.Configuration.DecentralDeviceType> decentralDevices, ListOfNodes lon)
        {
            foreach (var xmlDecentralDevice in decentralDevices)
            {
                var xmlSyncRole = xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole;

                // if sync role is unset (cfm or imported cfg w/o setting) just continue - nothing to check against
                if (xmlSyncRole == SyncRole.Unsynchronized) continue;

                // map xml sync role to pcl one
                var xmlPclSyncRole = AttributeUtilities.MapSyncRoleEnum(xmlSyncRole);

                // get the configured device to find the gsdml
                var gsdDevice = lon.DecentralDevice.FirstOrDefault(d => d.DeviceID == xmlDecentralDevice.DeviceRefID);
                // A device reference not found in the list of nodes is skipped here rather than
                // reported.
                if (gsdDevice == null) continue;

                // get the catalog portion to access catalog attributes
                var decentralDeviceCatalog = Importer.GSDImport.Helper.DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(gsdDevice.GSDPath, gsdDevice.GSDRefID);
                // Without a catalog entry nothing can be checked, so the device passes.
                if (decentralDeviceCatalog == null) continue;

                // get the possible sync roles
                var syncRoleAttr = decentralDeviceCatalog.Interface.AttributeAccess.GetAnyAttribute<DataModel.AttributeUtilities.Enumerated>("PnIrtSyncRoleSupp", new DataModel.AttributeUtilities.AttributeAccessCode());
                // A catalog that does not declare supported sync roles accepts any configured
                // role.
                if (syncRoleAttr == null) continue;
                // The catalog values are compared directly as mapped roles, so the configured role
                // must be mapped before the comparison.
                var supportedSyncRoles = syncRoleAttr.List.Cast<HWCNBL.Constants.AttributeValues.PnIrtSyncRole>().ToList();

                // if the set sync role is valid you don't need to search any further
                if (supportedSyncRoles.Contains(xmlPclSyncRole)) continue;

                // otherwise log an error for this xml interface and return error state
                string interfaceData = Importer.GSDImport.Helper.StringOperations.CombineParametersWithBackSlash(
                    xmlDecentralDevice.DeviceRefID,
                    xmlDecentralDevice.DecentralDeviceInterface.InterfaceRefID);
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, String.Empty, "XML_InvalidSyncRole", xmlSyncRole, interfaceData);
                // Stops at the first device with an unsupported role, so only one error is logged
                // per run.
                return false;
            }

            // if no device causes a false return - return true after the loop 
            return true;
        }

        /// <summary>
        /// Checks if the given <see cref="centralDevices"/> with their <see cref="CentralDeviceAdvancedOptions.RealTimeSettings"/>
        /// are valid.
        /// <para/>
        /// Checks if the sync role that is set in the XML is supported by the corresponding device.
        /// </summary>
        /// <param name="centralDevices">List of the central devices of the XML.</param>
        /// <param name="lon">List of nodes.</param>
        /// <returns></returns>
        private bool CheckCentralDeviceSyncRole(List<CentralDeviceType> centralDevices, ListOfNodes lon)
        {
            foreach (var xmlCentralDevice in centralDevices)
            {
                var xmlSyncRole = xmlCentralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole;

                // if sync role is unset (cfm or imported cfg w/o setting) just continue - nothing to check against
                if (xmlSyncRole == SyncRole.Unsynchronized) continue;

                // map xml sync role to pcl one
                var xmlPclSyncRole = AttributeUtilities.MapSyncRoleEnum(xmlSyncRole);

                // get the configured device to find the gsdml
                var centralDevice = lon.PNDriver.FirstOrDefault(d => d.DeviceID == xmlCentralDevice.DeviceRefID);
                if (centralDevice == null) continue;

                // get the catalog portion to access catalog attributes
                var centralDeviceCatalog = Catalog.GetCentralDeviceCatalog(centralDevice.Interface.InterfaceType, centralDevice.Interface.CustomInterfacePath, centralDevice.DeviceVersion);

                // get the possible sync roles
                var syncRoleAttr = centralDeviceCatalog.Interface.AttributeAccess.GetAnyAttribute<DataModel.AttributeUtilities.Enumerated>("PnIrtSyncRoleSupp", new DataModel.AttributeUtilities.AttributeAccessCode());
                if (syncRoleAttr == null) continue;
                // Like the decentral check, the catalog list is read as mapped roles and
                // compared with the mapped configured role.
                var supportedSyncRoles = syncRoleAttr.List.Cast<HWCNBL.Constants.AttributeValues.PnIrtSyncRole>().ToList();

                // collect the supported syncroles as pcl enums
                var pclSupportedSyncRoles = new List<HWCNBL.Constants.AttributeValues.PnIrtSyncRole>();
                foreach (var syncRole in supportedSyncRoles)
                {
                    pclSupportedSyncRoles.Add(syncRole);
                }

                // if the set sync role is valid you don't need to search any further
                if (pclSupportedSyncRoles.Contains(xmlPclSyncRole)) continue;

                // otherwise log an error for this xml interface and return error state
                string interfaceData = Importer.GSDImport.Helper.StringOperations.CombineParametersWithBackSlash(
                    xmlCentralDevice.DeviceRefID,
                    xmlCentralDevice.CentralDeviceInterface.InterfaceRefID);
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, String.Empty, "XML_InvalidSyncRole", xmlSyncRole, interfaceData);
                return false;
            }

            // if no device causes a false return - return true after the loop 
            return true;
        }

        /// <summary>
        /// Same rule as the central sync role check, but tolerant of missing settings along the
        /// path.
        /// </summary>
        private bool IsCentralDeviceSyncRoleValid(Configuration cfg, ListOfNodes lon)
        {
            foreach (var centralDevice in cfg.Devices.CentralDevice)
            {
                // without synchronization settings there is nothing to check against
                if (centralDevice?.CentralDeviceInterface?.AdvancedOptions?.RealTimeSettings?.Synchronization == null) continue;

                var xmlSyncRole = centralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole;

                // unsynchronized is always valid
                if (xmlSyncRole == SyncRole.Unsynchronized) continue;

                // find the device pcl object
                var node = lon.PNDriver.FirstOrDefault(pnd => pnd.DeviceID == centralDevice.DeviceRefID);
                if (node == null) continue;

                // get the catalog for the device
                var devCatalog = Catalog.GetCentralDeviceCatalog(node.Interface.InterfaceType, node.Interface.CustomInterfacePath, node.DeviceVersion);

                // get the possible sync roles
                var syncRoleAttr = devCatalog.Interface.AttributeAccess.GetAnyAttribute<DataModel.AttributeUtilities.Enumerated>("PnIrtSyncRoleSupp", new DataModel.AttributeUtilities.AttributeAccessCode());
                if (syncRoleAttr == null) continue;
                var supportedSyncRoles = syncRoleAttr.List.Cast<HWCNBL.Constants.AttributeValues.PnIrtSyncRole>().ToList();

                // the set sync role has to be supported by the device
                if (supportedSyncRoles.Contains(AttributeUtilities.MapSyncRoleEnum(xmlSyncRole))) continue;

                string interfaceData = Importer.GSDImport.Helper.StringOperations.CombineParametersWithBackSlash(
                    centralDevice.DeviceRefID,
                    centralDevice.CentralDeviceInterface.InterfaceRefID);
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, String.Empty, "XML_InvalidSyncRole", xmlSyncRole, interfaceData);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only multiple-use IO systems need address tailoring; each one must have its connected
        /// central device's catalog declare support, or the first offender fails the check.
        /// </summary>
        private bool AddressTailoringCanBeActivated(Configuration cfg, ListOfNodes lon)
        {
            // Null when there are no subnets, which means nothing to check.
            var subnets = cfg.Subnet?.SelectMany(s => s.IOSystem);

            // no subnet no consistency check on tailoring
            if (subnets == null) return true;

            // iterate all io system and collect all mudu ones (address sharing)
            foreach (var ioSys in subnets)
            {
                // we only have to check the mudu subnets
                if (ioSys.General == null || !ioSys.General.MultipleUseIOSystem) continue;

                // find the connected device
                var dev = cfg.Devices.CentralDevice.FirstOrDefault(cd => cd.CentralDeviceInterface?.EthernetAddresses?.IOSystemRefID == ioSys.IOSystemID);

                // we need a connected central device
                if (dev == null) continue;

                // find the device pcl object
                var node = lon.PNDriver.FirstOrDefault(pnd => pnd.DeviceID == dev.DeviceRefID);

                // found it
                if (node == null) continue;

                // get the catalog for the device
                var devCatalog = Catalog.GetCentralDeviceCatalog(node.Interface.InterfaceType, node.Interface.CustomInterfacePath, node.DeviceVersion);

                // check if the IoAddressTailoring attribute is present
                var tailoring = devCatalog.Interface.AttributeAccess.GetAnyAttribute("PnIoAddressTailoring", new DataModel.AttributeUtilities.AttributeAccessCode(), false);

                // true is allowed - everything else means error
                if (tailoring) continue;
                else
                {
                    // Reports the IO system and the device whose catalog lacks tailoring support.
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        String.Empty,
                        "XML_AddressTailoringActivatedButNotSupported",
                        ioSys.IOSystemID,
                        dev.DeviceRefID);
                    return false;
                }
            }

            // everything processed and tailoring possible
            return true;
        }

        /// <summary>
        /// Fails when a configured central interface asks for more ports than its catalog offers,
        /// e.g. 2 catalog ports against 3 configured ports is an error, 3 against 2 is fine.
        /// </summary>
        private bool CheckCentralDevicePort(ListOfNodes lon, Configuration cfg)
        {
            // Without nodes there is nothing to compare, so the check passes.
            if (lon?.PNDriver == null) return true;

            foreach (var pnd in lon.PNDriver)
            {
                var devCatalog = Catalog.GetCentralDeviceCatalog(pnd.Interface.InterfaceType, pnd.Interface.CustomInterfacePath, pnd.DeviceVersion);

                // consistency check for IO Devices with device themself are not relevant here
                if (cfg?.Devices?.CentralDevice == null)
                    continue;

                // Matches by interface ID; a node without a configured interface is not checked.
                var cntrlDev = cfg.Devices.CentralDevice.FirstOrDefault(c => c.CentralDeviceInterface.InterfaceRefID == pnd.Interface.InterfaceID);

                // catalog ports < user requested ports result in error
                if (cntrlDev != null && devCatalog.Interface.PortList.Count < cntrlDev.CentralDeviceInterface.AdvancedOptions.Ports.Count)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, String.Empty, "XML_InvalidCentralDevicePortCount", cntrlDev.CentralDeviceInterface.InterfaceRefID, devCatalog.Interface.PortList.Count, cntrlDev.CentralDeviceInterface.AdvancedOptions.Ports.Count);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fails on the first description file missing on disk; later devices are not checked.
        /// </summary>
        private bool CheckGSDMLExistence(List<DecentralDevice> decentralDevices)
        {
            foreach (var dd in decentralDevices)
            {
                // File.Exists returns false for null or empty paths as well, so those are reported
                // as missing too.
                if (!System.IO.File.Exists(dd.GSDPath))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, String.Empty, "XML_GSDMLExistence", dd.GSDPath);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Warns, without failing, when description files share a file name but sit in different
        /// folders. Example: "A\\x.xml" and "B\\X.XML" give one warning for "X.XML".
        /// </summary>
        private void CheckGSDMLUniqueness(List<DecentralDevice> decentralDevices)
        {
            // Maps the upper-cased file name to the normalized path of its first occurrence; later
            // devices are compared against that first path only.
            Dictionary<string, string> gsdmlFiles = new Dictionary<string, string>();
            // A set, so a file name found under several differing paths yields one warning, not
            // one per device.
            HashSet<string> warningGsdmlFiles = new HashSet<string>();

            // Check if the .gsdml-files with the same name have different commonly paths
            foreach (var dd in decentralDevices)
            {
                string fileName = System.IO.Path.GetFileName(dd.GSDPath);
                // The upper-cased, backslash-collapsed path is the comparison key, so paths
                // differing only in letter case or doubled separators count as the same file.
                string filePath = dd.GSDPath.ToUpperInvariant().Replace(@"\\", @"\");

                // The .gsdml-files do not have the same paths
                if (fileName != null
                    && gsdmlFiles.ContainsKey(fileName.ToUpperInvariant())
                    && gsdmlFiles[fileName.ToUpperInvariant()] != filePath)
                {
                    // The first path stays in the dictionary; each further differing path only
                    // marks the name for the warning.
                    warningGsdmlFiles.Add(fileName.ToUpperInvariant());
                }
                // The .gsdml-files have the same paths or it is the first
                else if (fileName != null && !gsdmlFiles.ContainsKey(fileName.ToUpperInvariant()))
                {
                    gsdmlFiles.Add(fileName.ToUpperInvariant(), filePath);
                }
            }

            // Write warning if .gsdml-files with the same name have different commonly paths
            foreach (var gsdmlPath in warningGsdmlFiles)
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Warning, String.Empty, "XML_GSDMLPathUniqueness", gsdmlPath);
            }
        }
    }
}
