/*
 * Checks a configuration before GSDML import. For each decentral device, its shared-device entries
 * are compared against its catalog attributes and against the central devices it is shared with.
 * Each topology port interconnection must also point at slots and port numbers that exist. Every
 * failed rule logs an error through ConsistencyLogger with a message key and the offending IDs,
 * and the method returns false at that first error. Warnings are logged without stopping the
 * check. CheckXMLBeforeGSDMLImport chains the individual checks so that each one only runs after
 * all earlier ones have passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.Importer.GSDImport.Helper;

namespace PnConfigLib.Consistency
{
    internal partial class XmlChecker
    {
        /// <summary>
        /// Each device's catalog is found through its list-of-nodes entry, matched by DeviceRefID.
        /// That lookup is dereferenced with no null check, so every configured decentral device
        /// needs a matching entry. The first error in any device ends the whole loop with false;
        /// warnings let the loop continue.
        /// </summary>
        private bool CheckSharedDevice(Configuration configuration, ListOfNodes listOfNodes)
        {
            foreach (var xmlDecentralDevice in configuration.Devices.DecentralDevice)
            {
                var listOfNodeDecDev = listOfNodes.DecentralDevice.FirstOrDefault(x => x.DeviceID == xmlDecentralDevice.DeviceRefID);
                // The catalog is loaded before the emptiness test below, so it is built even for
                // devices that share nothing.
                var decentralCatalog = DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(listOfNodeDecDev.GSDPath, listOfNodeDecDev.GSDRefID);
                // A null or empty SharedDevice list skips every later rule for this device,
                // including the capacity and send-clock rules.
                if (xmlDecentralDevice.SharedDevice == null || xmlDecentralDevice.SharedDevice.Count <= 0)
                {
                    continue;
                }
                // A missing PnIoSharedDeviceSupported attribute is treated the same as false.
                if ((!decentralCatalog.AttributeAccess.AttributeList.ContainsKey("PnIoSharedDeviceSupported") || (bool)decentralCatalog.AttributeAccess.AttributeList["PnIoSharedDeviceSupported"] == false) && xmlDecentralDevice.SharedDevice.Count > 0)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_SharedDeviceIsNotSupportedForDevice", xmlDecentralDevice.DeviceRefID);
                    return false;
                }

                foreach (var sharedIO in xmlDecentralDevice.SharedDevice)
                {
                    // An entry whose SharedModule list contains the device's own ID stands for the
                    // device head. If any virtual submodule in the catalog carries
                    // PnSubslotNumber, that head entry must name at least one shared submodule.
                    if (sharedIO.SharedModule.Exists(sm => sm.ModuleRefID == xmlDecentralDevice.DeviceRefID))
                    {
                        var headSm = sharedIO.SharedModule.FirstOrDefault(sm => sm.ModuleRefID == xmlDecentralDevice.DeviceRefID);
                        if (decentralCatalog.VirtualSubmoduleList.Exists(vsm => vsm.AttributeAccess.AttributeList.ContainsKey("PnSubslotNumber")) && headSm.SharedSubmodule.Count == 0)
                        {
                            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_AtLeastOneVirtualSubmoduleNeedForSharedDevice", xmlDecentralDevice.DeviceRefID);
                            return false;
                        }
                    }
                    // Modules other than the head are looked up by ModuleID in this device's own
                    // Module list, and their catalogs are loaded from the device's GSD path. The
                    // lookup is dereferenced, so each ModuleRefID must name one of the device's
                    // modules.
                    foreach (var sharedModule in sharedIO.SharedModule)
                    {
                        if (sharedModule.ModuleRefID == xmlDecentralDevice.DeviceRefID)
                        {
                            continue;
                        }
                        var listOfNodeModule = xmlDecentralDevice.Module.FirstOrDefault(sbm => sbm.ModuleID == sharedModule.ModuleRefID);
                        var gsdRefId = listOfNodeModule.GSDRefID;
                        var moduleCatalog = ModuleCatalogHelper.GetModuleCatalogWithGsdPath(listOfNodeDecDev.GSDPath, gsdRefId);
                        var pluggableSubslotList = moduleCatalog.PluggableSubmoduleList;
                        if (pluggableSubslotList != null && pluggableSubslotList.Count > 0 && sharedModule.SharedSubmodule.Count == 0)
                        {
                            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_ModuleHasToHaveAtLeastOneSubmoduleForSharedDevice", sharedModule.ModuleRefID);
                            return false;
                        }
                    }
                }

                // The value is reused below. When parameterization is disallowed, PDEV sharing is
                // rejected here, and the missing-send-clock rule further down is skipped.
                var parameterizationDisabled = decentralCatalog.Interface.AttributeAccess.AttributeList.ContainsKey("PnParameterizationDisallowed") && (bool)decentralCatalog.Interface.AttributeAccess.AttributeList["PnParameterizationDisallowed"];
                if (parameterizationDisabled && xmlDecentralDevice.SharedDevice.Exists(sharedIO => sharedIO.IsPDEVShared))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_InterfaceCannotBeUsedForSharedDevice", xmlDecentralDevice.DeviceRefID);
                    return false;
                }

                // With no PnIoMaxNumberOfAR attribute the limit defaults to 1. Example: a limit of
                // 4 with 2 shared entries and 3 outside controllers gives 4 < 5, which is an
                // error. With 2 outside controllers it gives 4 < 4, which is false, so the device
                // passes.
                var maxNumberOfARAllowed = decentralCatalog.Interface.AttributeAccess.GetAnyAttribute<uint>("PnIoMaxNumberOfAR", new AttributeAccessCode(), 1);
                var maxNumberOfSharedIoControllerSupported = xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.IOCycle.SharedDevicePart.IOControllerOutsideProjectWithAccessToThisIODevice;

                if (maxNumberOfARAllowed < xmlDecentralDevice.SharedDevice.Count + maxNumberOfSharedIoControllerSupported)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_DeviceHasOverCapacityForSharedDevice", xmlDecentralDevice.DeviceRefID);
                    return false;
                }

                // If any entry shares the PDEV, a nonzero IODeviceSendClock is only a warning. If
                // no entry shares it, the device itself must stay Unsynchronized.
                if (xmlDecentralDevice.SharedDevice.Exists(sharedIO => sharedIO.IsPDEVShared))
                {
                    if (xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.IOCycle.SharedDevicePart.IODeviceSendClock > 0)
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Warning, string.Empty, "XML_IODeviceSendClockForSharedIsNotRequired", xmlDecentralDevice.DeviceRefID);
                    }
                }
                else
                {
                    if (xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole != SyncRole.Unsynchronized)
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_PDEVOwnerNotExistButSyncRoleDefined", xmlDecentralDevice.DeviceRefID);
                        return false;
                    }
                }

                // Without PDEV sharing and with parameterization allowed, the device must carry
                // its own nonzero IODeviceSendClock.
                if (!xmlDecentralDevice.SharedDevice.Exists(sharedIO => sharedIO.IsPDEVShared) &&
                    !parameterizationDisabled &&
                    xmlDecentralDevice.SharedDevice.Count > 0 &&
                    xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.IOCycle.SharedDevicePart.IODeviceSendClock.Equals(0))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_SendClockForSharedDeviceIsNotSet", xmlDecentralDevice.DeviceRefID);
                    return false;
                }

                // Both counts run over all entries of this device. Example: two entries with
                // IsPDEVShared set give countPDev = 2, which is rejected. The same limit of one
                // applies to entries that contain the head.
                var countPDev = 0;
                var countHead = 0;

                foreach (var el in xmlDecentralDevice.SharedDevice)
                {
                    if (el.SharedModule.Exists(sm => sm.ModuleRefID == xmlDecentralDevice.DeviceRefID))
                    {
                        countHead++;
                    }

                    if (el.IsPDEVShared)
                    {
                        countPDev++;
                    }
                }

                if (countPDev > 1)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_PDevCannotBeUsedMoreThanOne", xmlDecentralDevice.DeviceRefID);
                    return false;
                }

                if (countHead > 1)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_HeadModuleCannotBeUsedMoreThanOne", xmlDecentralDevice.DeviceRefID);
                    return false;
                }

                // These lists span all entries of the device. A module shared as a whole (with no
                // submodules) may appear in only one entry, and each submodule ID may appear only
                // once. The two lists are checked separately from each other.
                var sharedModuleCheckerList = new List<string>();
                var sharedSubmoduleCheckerList = new List<string>();

                // Holds the distinct nonzero send clocks of the central devices this device is
                // shared with.
                var sendClockList = new List<float>();

                foreach (var sharedIOController in xmlDecentralDevice.SharedDevice)
                {
                    if (sharedIOController.IsPDEVShared)
                    {
                        // For the PDEV-sharing entry, a controller that is Unsynchronized forbids
                        // any other sync role on the device. If CentralDevice is null, the
                        // comparison yields false. If the list exists but has no match, the
                        // dereference throws, so the entry's DeviceRefID must name a central
                        // device.
                        if (configuration.Devices.CentralDevice?.FirstOrDefault(c => c.DeviceRefID == sharedIOController.DeviceRefID)
                            .CentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole == SyncRole.Unsynchronized &&
                            xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole != SyncRole.Unsynchronized)
                        {
                            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_SharedDeviceWrongSyncRole", xmlDecentralDevice.DeviceRefID);
                            return false;
                        }
                    }

                    // Entries that reference no known central device add no send clock, but their
                    // modules are still checked below.
                    var assignedCentralDevice = configuration.Devices.CentralDevice?.FirstOrDefault(iod => iod.DeviceRefID == sharedIOController.DeviceRefID);
                    if (assignedCentralDevice != null)
                    {
                        float sendClock;
                        // The controller's own send clock is used when it is specified and
                        // nonzero. Otherwise the send clock comes from the sync domain its
                        // interface references, searched across every subnet. A zero taken from
                        // the sync domain is not recorded.
                        if (assignedCentralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.IOCommunication.SendClockSpecified && !assignedCentralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.IOCommunication.SendClock.Equals(0))
                        {
                            sendClock = assignedCentralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.IOCommunication.SendClock;
                            if (!sendClockList.Contains(sendClock))
                            {
                                sendClockList.Add(sendClock);
                            }
                        }
                        else
                        {
                            // The referenced sync domain must exist in some subnet, since the
                            // result is dereferenced.
                            sendClock = configuration.Subnet.SelectMany(s => s.DomainManagement.SyncDomains).FirstOrDefault(s =>
                                s.SyncDomainID == assignedCentralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SyncDomainRefID).SendClock;
                            if (!sendClock.Equals(0) && !sendClockList.Contains(sendClock))
                            {
                                sendClockList.Add(sendClock);
                            }
                        }
                    }

                    foreach (var sm in sharedIOController.SharedModule)
                    {
                        // A module listed with no shared submodules counts as shared whole. It is
                        // recorded at module level, and the next module is processed.
                        if (sm.SharedSubmodule.Count == 0)
                        {
                            if (sharedModuleCheckerList.Contains(sm.ModuleRefID))
                            {
                                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_SharedModuleUsedMoreThanOne", sm.ModuleRefID);
                                return false;
                            }

                            sharedModuleCheckerList.Add(sm.ModuleRefID);
                            continue;
                        }

                        // Submodule IDs are compared across all entries of the device, not per
                        // module.
                        foreach (var sb in sm.SharedSubmodule)
                        {
                            if (sharedSubmoduleCheckerList.Contains(sb.SubmoduleRefID))
                            {
                                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_SharedSubmoduleUsedMoreThanOne", sb.SubmoduleRefID);
                                return false;
                            }

                            sharedSubmoduleCheckerList.Add(sb.SubmoduleRefID);
                        }
                    }
                }

                // Differing controller send clocks only produce a warning.
                if (sendClockList.Count > 1)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Warning, string.Empty, "XML_IOControllersOfIODeviceHasDifferentSendClock", xmlDecentralDevice.DeviceRefID);
                }
            }

            return true;
        }

        /// <summary>
        /// A null topology passes. The local port of each interconnection is always checked. The
        /// partner port is skipped when the local port's PartnerPortType is SetByUserProgram. The
        /// first failing port ends the check with false.
        /// </summary>
        private bool CheckTopology(Configuration configuration, ListOfNodes lon, Topology topology)
        {
            if (topology == null)
            {
                return true;
            }

            foreach (var portInterconnection in topology.PortInterconnection)
            {
                if (!CheckTopologyPortNumberAndSlots(configuration, lon, portInterconnection.LocalPort.DeviceRefID, portInterconnection.LocalPort.SlotNumberSpecified,
                    portInterconnection.LocalPort.SlotNumber, portInterconnection.LocalPort.PortNumber))
                {
                    return false;
                }

                if (portInterconnection.LocalPort.PartnerPortType != PartnerPortType.SetByUserProgram
                    && !CheckTopologyPortNumberAndSlots(configuration, lon, portInterconnection.PartnerPort.DeviceRefID, portInterconnection.PartnerPort.SlotNumberSpecified, portInterconnection.PartnerPort.SlotNumber, portInterconnection.PartnerPort.PortNumber))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The device ID is first looked up among central devices and only then among decentral
        /// ones. CentralDevice is dereferenced without a null guard here, so that list must exist.
        /// A central device must use slot 0, and its port number may not exceed the catalog's port
        /// count. For example, with 2 ports, port 3 is rejected.
        /// </summary>
        private bool CheckTopologyPortNumberAndSlots(Configuration configuration, ListOfNodes lon, string deviceRefId, bool isSlotNumberSpecified, uint slotNr, uint portNr)
        {
            var xmlCentralDevice = configuration.Devices.CentralDevice.FirstOrDefault(c => c.DeviceRefID == deviceRefId);
            if (xmlCentralDevice != null)
            {
                if (slotNr != 0)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_TopologyDeviceSlotCheck", xmlCentralDevice.DeviceRefID, slotNr);
                    return false;
                }

                // A central device that is missing from the PNDriver list is accepted without any
                // port check.
                var listOfNodeCentralDevice = lon.PNDriver.FirstOrDefault(p => p.DeviceID == xmlCentralDevice.DeviceRefID);
                if (listOfNodeCentralDevice == null)
                {
                    return true;
                }

                var centralCatalog = Catalog.GetCentralDeviceCatalog(listOfNodeCentralDevice.Interface.InterfaceType, listOfNodeCentralDevice.Interface.CustomInterfacePath, listOfNodeCentralDevice.DeviceVersion);
                if (centralCatalog.Interface.PortList.Count < portNr)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_TopologyInvalidPortNumber", portNr, xmlCentralDevice.DeviceRefID);
                    return false;
                }
            }
            else
            {
                // Both the configuration entry and the list-of-nodes entry are dereferenced, so a
                // decentral device ID must exist in both. PositionNumber defaults to 0 and is used
                // below when no module sits in the given slot.
                var xmlDecentralDevice = configuration.Devices.DecentralDevice.FirstOrDefault(d => d.DeviceRefID == deviceRefId);
                var listOfNodeDecentralDevice = lon.DecentralDevice.FirstOrDefault(d => d.DeviceID == deviceRefId);
                var decentralCatalog = DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(listOfNodeDecentralDevice.GSDPath, listOfNodeDecentralDevice.GSDRefID);
                var posNumber = decentralCatalog.AttributeAccess.GetAnyAttribute("PositionNumber", new AttributeAccessCode(), 0);

                var gsdPath = lon.DecentralDevice.FirstOrDefault(d => d.DeviceID == xmlDecentralDevice.DeviceRefID)?.GSDPath;

                // Without a slot number, the port is rejected only when three things hold
                // together: no configured port has that number, it exceeds the interface port
                // count, and it exceeds the physical subslot count minus one. Example: 4 subslots,
                // 2 interface ports and no configured ports. Port 3 passes because 4 − 1 = 3 is
                // not less than 3. Port 4 fails.
                if (!isSlotNumberSpecified)
                {
                    // This resolves the same list-of-nodes entry as above, and the device catalog
                    // is fetched again from the GSD path.
                    var listOfNodeModule = lon.DecentralDevice.FirstOrDefault(d => d.DeviceID == xmlDecentralDevice.DeviceRefID);
                    var machinModuleCatalog =
                        DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(gsdPath, listOfNodeModule.GSDRefID);

                    uint portStateSubslotNumber = 1;
                    if (xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.Ports.All(p => p.PortNumber != portNr) &&
                        machinModuleCatalog.Interface.PortList.Count < portNr && machinModuleCatalog.PhysicalSubslotList.Count - portStateSubslotNumber < portNr)
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_TopologyInvalidPortNumber", portNr, xmlDecentralDevice.DeviceRefID);
                        return false;
                    }

                    return true;
                }

                // With a slot number, the module configured in that slot decides. An empty
                // GSDRefID is reported as a deleted port owner. A port configured on the module
                // with that number is accepted at once.
                var module = xmlDecentralDevice?.Module?.FirstOrDefault(m => m.SlotNumber == slotNr);
                if (module != null)
                {
                    if (module.GSDRefID == string.Empty)
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_InterconnectedPortOwnerDeleted", slotNr, xmlDecentralDevice.DeviceRefID);
                        return false;
                    }

                    if (module.Port != null && !module.Port.All(p => p.PortNumber != portNr))
                    {
                        return true;
                    }

                    // Otherwise the port number is limited by the count of the module catalog's
                    // SystemDefinedPorts. If no catalog is found, the port is accepted.
                    var machinModuleCatalog =
                        ModuleCatalogHelper.GetModuleCatalogWithGsdPath(gsdPath, module.GSDRefID);
                    if (machinModuleCatalog != null && machinModuleCatalog.SystemDefinedPorts.Count < portNr)
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_TopologyInvalidPortNumber", portNr, xmlDecentralDevice.DeviceRefID);
                        return false;
                    }
                }
                else if (posNumber != slotNr)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_TopologyDeviceSlotCheck", xmlDecentralDevice.DeviceRefID, slotNr);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits, so the order matters. Each check runs only if all
        /// earlier ones returned true, and the first false skips the rest. CheckGSDMLUniqueness
        /// runs only after every check has passed, and the method then returns true whatever it
        /// finds.
        /// </summary>
        internal bool CheckXMLBeforeGSDMLImport(Configuration configuration, ListOfNodes listOfNodes, Topology topology)
        {
            if (CheckCentralDeviceCatalog(listOfNodes) &&
            CheckCentralDeviceInterface(listOfNodes) &&
            IsCentralDeviceSyncRoleValid(configuration, listOfNodes) &&
            AddressTailoringCanBeActivated(configuration, listOfNodes) &&
            CheckCentralDevicePort(listOfNodes, configuration) &&
            CheckDefaultSubnet(configuration) &&
            CheckXml(configuration, listOfNodes, topology) &&
            CheckGSDMLExistence(listOfNodes.DecentralDevice) &&
            CheckSubnetMaskForIOSystem(configuration))
            {
                CheckGSDMLUniqueness(listOfNodes.DecentralDevice);
                return true;
            }

            return false;
        }
    }
}
