/*
 * Cross-checks the configuration, list-of-nodes and optional topology documents against rules the
 * XML schema cannot express. CheckXml stops at the first broken rule and returns false, logging an
 * error through ConsistencyLogger for every failure it detects directly. It works in stages:
 * document reference IDs, send clock, each central device, each decentral device, unused or
 * repeated node entries, IO systems per subnet, IRT detection, and finally the topology port
 * interconnections. Later stages rely on state from earlier ones: IO system IDs collected in the
 * device loops are checked per subnet, and the interfaces collected there are the only ones the
 * topology stage accepts.
 */
using PnConfigLib.ConfigReader;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using System.Collections.Generic;
using System;
using System.Linq;
using PnConfigLib.Importer.GSDImport.Helper;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.Consistency
{
    internal partial class XmlChecker
    {
        /// <summary>
        /// Performs plausibility check on the given xml file names based on specific rules
        /// that can not be covered by the xml schema definition.
        /// </summary>
        /// <param name="configuration">The rt classes considering the configuration configuration file.</param>
        /// <param name="listOfNodes">The rt classes considering the listofnodes configuration file.</param>
        /// <param name="topology">The rt classes considering the topology configuration file.</param>
        /// <returns>True if the plausibility check was successful, otherwise false.</returns>
        internal bool CheckXml(Configuration configuration, ListOfNodes listOfNodes, Topology topology = null)
        {
            // Set only by the IRT detection stage, when a synchronized central device shares its
            // IO system reference with at least one synchronized decentral device. Together with a
            // missing topology, this flag fails the check.
            bool irtCyclePresent = false;

            // IO system IDs referenced by devices, shared by both device loops and the subnet
            // stage. Central devices run first and reject an ID that is already in the list, so a
            // second controller in one IO system is caught. Decentral devices add to the list
            // without that test.
            List<string> assignedIOControllerIDs = new List<string>();
            // Maps each sync domain ID to the synchronization roles of the central devices that
            // reference it, filled in the central device loop.
            Dictionary<string, List<SyncRole>> syncRoles = new Dictionary<string, List<SyncRole>>();

            // Every central and decentral interface in the configuration, in loop order. The
            // topology stage resolves each local port's interface reference against this list.
            List<IConfigInterface> allConfigInterfaces = new List<IConfigInterface>();

            // The configuration must name the list of nodes it was checked with; a mismatch stops
            // everything before any device is looked at.
            if (configuration.ListOfNodesRefID != listOfNodes.ListOfNodesID)
            {
                ConsistencyLogger.Log(
                    ConsistencyType.XML,
                    LogSeverity.Error,
                    string.Empty,
                    "XML_IncorrectListOfNodesRefIDInConfig");
                return false;
            }

            // With a topology, the configuration's reference must match its ID. Without one, the
            // configuration may not name a topology at all. A null or empty TopologyRefID counts
            // as naming none.
            if (topology != null)
            {
                if (configuration.TopologyRefID != topology.TopologyID)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_IncorrectTopologyRefIDInConfig");
                    return false;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(configuration.TopologyRefID))
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_TopologyRefIDWithoutTopology");
                    return false;
                }
            }

            // CheckSendClock is defined elsewhere in the partial class; a false result ends the
            // whole check here without further logging in this method.
            if (!CheckSendClock(configuration))
            {
                return false;
            }

            // Checks each central device of the configuration against its PN driver node and its
            // subnet, IO system and sync domain references. The first failing rule returns false.
            foreach (CentralDeviceType xmlCentralDevice in configuration.Devices.CentralDevice)
            {
                string deviceRefId = xmlCentralDevice.DeviceRefID;
                string interfaceRefId = xmlCentralDevice.CentralDeviceInterface.InterfaceRefID;
                string subnetRefId = xmlCentralDevice.CentralDeviceInterface.EthernetAddresses.SubnetRefID;
                string ioSystemRefId = xmlCentralDevice.CentralDeviceInterface.EthernetAddresses.IOSystemRefID;
                // These references are read before any null checks on the device, so the whole
                // chain down to Synchronization has to be present for each central device.
                string syncDomainRefId = xmlCentralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SyncDomainRefID;

                // The interface is recorded before the device is validated. When an earlier device
                // fails, the list is never used because the method has already returned.
                allConfigInterfaces.Add(xmlCentralDevice.CentralDeviceInterface);

                // SingleOrDefault returns null when no PN driver has this ID and throws when more
                // than one does. Only the null case is logged here.
                PNDriverType pnDriver = listOfNodes.PNDriver.SingleOrDefault(e => e.DeviceID == deviceRefId);
                if (pnDriver == null)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_DeviceRefIDWithoutCentralDevice",
                        xmlCentralDevice.DeviceRefID);
                    return false;
                }

                // The interface referenced by the configuration must be the one declared for the
                // same PN driver in the list of nodes. Otherwise the device and interface IDs are
                // both logged.
                if (interfaceRefId != pnDriver.Interface.InterfaceID)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_UnmatchedInterfaceRefIDForCentralDevice",
                        deviceRefId,
                        interfaceRefId);
                    return false;
                }

                // The lookup runs even for an empty reference. In that case it normally finds
                // nothing, and the following test lets this through because an empty reference is
                // allowed.
                Subnet subnet = configuration.Subnet.SingleOrDefault(e => e.SubnetID == subnetRefId);
                // Only a non-empty reference to a missing subnet is an error. A controller without
                // any subnet is handled by the branch below.
                if (subnet == null && !string.IsNullOrEmpty(subnetRefId))
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_SubnetNotFounfForIOC",
                        subnetRefId,
                        deviceRefId,
                        interfaceRefId);

                    return false;
                }

                // A controller without a subnet may not reference an IO system or a sync domain.
                // These tests compare against null, so here an empty but non-null reference still
                // counts as given, unlike the subnet reference.
                if (string.IsNullOrEmpty(subnetRefId))
                {
                    // The combined case is tested first so that a device referencing both gets the
                    // single combined message instead of only the IO system one.
                    if (ioSystemRefId != null && syncDomainRefId != null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_IOCNotConnectedToSubnetButToIOSystemAndSyncDomain",
                            deviceRefId,
                            subnetRefId,
                            ioSystemRefId,
                            syncDomainRefId);

                        return false;
                    }
                    if (ioSystemRefId != null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_IOCNotConnectedToSubnetButToIOSystem",
                            deviceRefId,
                            subnetRefId,
                            ioSystemRefId);

                        return false;
                    }
                    if (syncDomainRefId != null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_IOCNotConnectedToSubnetButToSyncDomain",
                            deviceRefId,
                            subnetRefId,
                            syncDomainRefId);

                        return false;
                    }
                }
                else
                {
                    // An IO system is optional for a connected controller, but if one is named it
                    // must belong to the same subnet and must not already have a controller.
                    if (!string.IsNullOrEmpty(ioSystemRefId))
                    {
                        if (!subnet.IOSystem.Exists(e => e.IOSystemID == ioSystemRefId))
                        {
                            ConsistencyLogger.Log(
                                    ConsistencyType.XML,
                                    LogSeverity.Error,
                                    string.Empty,
                                    "XML_IoSystemNotFounfForIOC",
                                    ioSystemRefId,
                                    deviceRefId,
                                    interfaceRefId);

                            return false;
                        }

                        // Example: two central devices both referencing IO system "S". The first
                        // adds "S" to the list, and the second finds it there and fails with the
                        // multiple-controllers error.
                        if (assignedIOControllerIDs.Contains(ioSystemRefId))
                        {
                            ConsistencyLogger.Log(
                                    ConsistencyType.XML,
                                    LogSeverity.Error,
                                    string.Empty,
                                    "XML_MultipleIOControllersInIOSystem",
                                    ioSystemRefId,
                                    deviceRefId,
                                    interfaceRefId);

                            return false;
                        }

                        assignedIOControllerIDs.Add(ioSystemRefId);
                    }

                    // Unlike the IO system, a sync domain is searched for in the subnet
                    // unconditionally, so a connected controller needs a sync domain reference
                    // that exists in its subnet.
                    if (!subnet.DomainManagement.SyncDomains.Exists(e => e.SyncDomainID == syncDomainRefId))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_SpecifiedSyncDomainNotFound",
                            syncDomainRefId,
                            deviceRefId,
                            interfaceRefId);

                        return false;
                    }

                    // Overwriting the device names of assigned IO devices is only accepted when
                    // device replacement without exchangeable medium is also supported. The other
                    // three combinations of the two flags pass.
                    CentralDeviceInterfaceOptionsType interfaceOptions = xmlCentralDevice.CentralDeviceInterface.AdvancedOptions.InterfaceOptions;
                    if (!interfaceOptions.SupportDeviceReplacementWithoutExchangeableMedium &&
                        interfaceOptions.PermitOverwritingOfDeviceNamesOfAllAssignedIODevices)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_PermitOverwritingNotPossibleWithoutSupportDeviceReplacement",
                            deviceRefId);

                        return false;
                    }

                    // Check clock properties
                    if (!syncRoles.ContainsKey(syncDomainRefId))
                    {
                        // The first controller seen for a sync domain creates its role list, and
                        // later controllers in the same domain append to it.
                        syncRoles.Add(syncDomainRefId, new List<SyncRole>());
                    }

                    if (syncDomainRefId == null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_SyncDomainNotFounfForIOC",
                            deviceRefId,
                            interfaceRefId);

                        return false;
                    }

                    // Records this controller's synchronization role under its sync domain and
                    // then checks the role against the node's IRT capability.
                    SyncRole syncRole = xmlCentralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole;
                    List<SyncRole> syncRoleList = syncRoles[syncDomainRefId];

                    syncRoleList.Add(syncRole);

                    // CheckIrtSupportForCentralDevice is defined elsewhere in the partial class;
                    // its false result ends the check here.
                    if (!CheckIrtSupportForCentralDevice(listOfNodes, syncRole, deviceRefId))
                    {
                        return false;
                    }

                    // Every sync domain of the subnet is tested, not only the one this controller
                    // references. A high-performance domain anywhere in the subnet therefore
                    // constrains the controller's version.
                    foreach (SyncDomainType syncDomain in subnet.DomainManagement.SyncDomains)
                    {
                        // Looks up the same PN driver that was found by SingleOrDefault above,
                        // again per sync domain, to read its device version.
                        PNDriverType currentDriver = listOfNodes.PNDriver.Find(w => w.DeviceID == deviceRefId);
                        // The version string is mapped to an FwVersion value. NN is excluded from
                        // the version test below.
                        FwVersion currentFwVersion = AttributeUtilities.MapVersion(currentDriver.DeviceVersion);

                        // High performance is refused for a mapped version up to and including
                        // V20, unless the version mapped to NN or the driver's interface type is
                        // Custom. All four conditions must hold for the error.
                        if (currentFwVersion != FwVersion.NN
                            && syncDomain.ActivateHighPerformance
                            && currentFwVersion <= FwVersion.V20
                            && currentDriver.Interface.InterfaceType != PNDriverInterfaceEnum.Custom)
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_RestrictedVersionForExpertMode",
                                currentDriver.DeviceVersion);
                            return false;
                        }

                        // Fast forwarding needs high performance on the same sync domain. This
                        // rule is independent of the device, so any controller in the subnet
                        // reports it.
                        if (!syncDomain.ActivateHighPerformance && syncDomain.PermitUsageOfFastForwarding)
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "ExpertModeRequiredForFastForwarding");
                            return false;
                        }
                    }
                }
            }

            // Checks each decentral device against its list-of-nodes entry, its subnet and its IO
            // system or shared-device setup, then checks its update time. The first failing rule
            // returns false.
            foreach (ConfigReader.Configuration.DecentralDeviceType xmlDecentralDevice in configuration.Devices.DecentralDevice)
            {
                string deviceRefId = xmlDecentralDevice.DeviceRefID;
                string interfaceRefId = xmlDecentralDevice.DecentralDeviceInterface.InterfaceRefID;
                string subnetRefId = xmlDecentralDevice.DecentralDeviceInterface.EthernetAddresses.SubnetRefID;
                string ioSystemRefId = xmlDecentralDevice.DecentralDeviceInterface.EthernetAddresses.IOSystemRefID;
                string syncDomainRefId = xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SyncDomainRefID;

                allConfigInterfaces.Add(xmlDecentralDevice.DecentralDeviceInterface);

                // As for central devices, SingleOrDefault gives null when no node matches and
                // throws on more than one match. Only the null case is logged.
                ConfigReader.ListOfNodes.DecentralDeviceType decentralDevice = listOfNodes.DecentralDevice.SingleOrDefault(e => e.DeviceID == deviceRefId);
                if (decentralDevice == null)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_DeviceRefIDWithoutDecentralDevice",
                        xmlDecentralDevice.DeviceRefID);

                    return false;
                }

                // Router settings and parameter record data are checked by helpers elsewhere in
                // the partial class. They run before the interface reference is compared, and
                // either returning false ends the check.
                if (!CheckDefaultRouterSettings(xmlDecentralDevice, deviceRefId, interfaceRefId) || !CheckParameterRecordDataItem(xmlDecentralDevice))
                {
                    return false;
                }

                // The interface referenced in the configuration must equal the one declared for
                // the same device in the list of nodes.
                if (interfaceRefId != decentralDevice.Interface.InterfaceID)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_UnmatchedInterfaceRefIDForDecentralDevice",
                        deviceRefId,
                        interfaceRefId);

                    return false;
                }

                // An unconnected IO device may not reference an IO system or a sync domain. As
                // with controllers, only null counts as absent here, and the combined case is
                // tested first.
                if (string.IsNullOrEmpty(subnetRefId))
                {
                    if (ioSystemRefId != null && syncDomainRefId != null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_IODNotConnectedToSubnetButToIOSystemAndSyncDomain",
                            deviceRefId,
                            subnetRefId,
                            ioSystemRefId,
                            syncDomainRefId);

                        return false;
                    }
                    if (ioSystemRefId != null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_IODNotConnectedToSubnetButToIOSystem",
                            deviceRefId,
                            subnetRefId,
                            ioSystemRefId);

                        return false;
                    }
                    if (syncDomainRefId != null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_IODNotConnectedToSubnetButToSyncDomain",
                            deviceRefId,
                            subnetRefId,
                            syncDomainRefId);

                        return false;
                    }
                }
                else
                {
                    // Here the subnet reference is known to be non-empty, so a failed lookup is
                    // always an error. An unconnected device never reaches this lookup.
                    Subnet subnet = configuration.Subnet.SingleOrDefault(e => e.SubnetID == subnetRefId);
                    if (subnet == null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_SubnetNotFounfForIOD",
                            subnetRefId,
                            deviceRefId,
                            interfaceRefId);
                        return false;
                    }

                    // A device with shared-device entries is assigned through those entries. It
                    // must list each device reference only once and may not also name its own IO
                    // system or sync domain.
                    if (xmlDecentralDevice.SharedDevice != null && 
                        xmlDecentralDevice.SharedDevice.Count > 0)
                    {
                        // Grouping by DeviceRefID yields one group per distinct reference.
                        // Example: entries A, B, A give a count of 3 but 2 groups, so the
                        // uniqueness error is logged.
                        if ( xmlDecentralDevice.SharedDevice.Count != 
                            xmlDecentralDevice.SharedDevice.GroupBy(sd => sd.DeviceRefID).Distinct().Count())
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_SharedDeviceAssignedControllerUniqueness",
                                deviceRefId);
                            return false;
                        }
                        if (!string.IsNullOrEmpty(ioSystemRefId))
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_SharedDeviceIOSystemCheck",
                                deviceRefId);
                            return false;
                        }
                        if (!string.IsNullOrEmpty(syncDomainRefId))
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_SharedDeviceSyncDomainCheck",
                                deviceRefId);
                            return false;
                        }
                    }
                    else
                    {
                        // Without shared-device entries, a named IO system must exist in the
                        // device's subnet. Its ID is then recorded so the subnet stage sees the IO
                        // system as referenced.
                        if (!string.IsNullOrEmpty(ioSystemRefId))
                        {
                            if (!subnet.IOSystem.Exists(e => e.IOSystemID == ioSystemRefId))
                            {
                                ConsistencyLogger.Log(
                                    ConsistencyType.XML,
                                    LogSeverity.Error,
                                    string.Empty,
                                    "XML_IoSystemNotFounfForIOD",
                                    ioSystemRefId,
                                    deviceRefId,
                                    interfaceRefId);

                                return false;
                            }
                            // Unlike the controller loop, there is no duplicate test here, because
                            // many IO devices may belong to one IO system.
                            assignedIOControllerIDs.Add(ioSystemRefId);
                        }
                        else if (string.IsNullOrEmpty(syncDomainRefId))
                        {
                            // A device with neither IO system nor sync domain is accepted unless
                            // the topology connects it. It is connected when any interconnection
                            // names it as the local or the partner device.
                            if (topology != null && 
                                topology.PortInterconnection.Any(portInterConn =>
                                    portInterConn.LocalPort.DeviceRefID == xmlDecentralDevice.DeviceRefID ||
                                    portInterConn.PartnerPort.DeviceRefID == xmlDecentralDevice.DeviceRefID))
                            {
                                ConsistencyLogger.Log(
                                    ConsistencyType.XML,
                                    LogSeverity.Error,
                                    string.Empty, 
                                    "XML_IOSystemAndSyncDomainNotDeclaredForIod",
                                    deviceRefId);

                                return false;
                            }
                        }
                    }

                    // Check clock properties
                    IOCycleTypeUpdateTime updateTimes = xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.IOCycle.UpdateTime;

                    // The update time value is compared after a cast to float. Manual mode needs a
                    // non-zero value. Automatic mode, when the mode is explicitly specified, needs
                    // the value to stay zero. Example: Manual with 0 fails, and Automatic with
                    // ModeSpecified and 2 fails.
                    if (updateTimes.Mode == IOCycleTypeUpdateTimeMode.Manual &&
                        (float)updateTimes.Value == 0)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_UpdateTimeMustBeSetInManualMode",
                            xmlDecentralDevice.DeviceRefID);
                        return false;
                    }
                    else if (updateTimes.Mode == IOCycleTypeUpdateTimeMode.Automatic &&
                        updateTimes.ModeSpecified &&
                        (float)updateTimes.Value != 0)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_UpdateTimeMustNotBeSetInAutomaticMode",
                            xmlDecentralDevice.DeviceRefID);
                        return false;
                    }
                }
            }

            // Checks the opposite direction for PN drivers. A node never used by a central device
            // only yields a warning and the loop continues. A node used by more than one central
            // device is an error.
            foreach (PNDriverType pnDriver in listOfNodes.PNDriver)
            {
                if (!configuration.Devices.CentralDevice.Exists(w => w.DeviceRefID == pnDriver.DeviceID))
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Warning,
                        string.Empty,
                        "XML_CentralDeviceIsNotUsedInConfiguration",
                        pnDriver.DeviceID);
                }
                // FindAll counts every central device referencing this node. Example: two central
                // devices with the same DeviceRefID give a count of 2 and end the check.
                if (configuration.Devices.CentralDevice.FindAll(w => w.DeviceRefID == pnDriver.DeviceID).Count > 1)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_CentralDeviceIsMoreThanOnceInConfiguration",
                        pnDriver.DeviceID);

                    return false;
                }
            }
            // Same two rules for decentral nodes: unused gives a warning, and a node referenced by
            // more than one decentral device in the configuration is an error.
            foreach (ConfigReader.ListOfNodes.DecentralDeviceType decentralDevice in listOfNodes.DecentralDevice)
            {
                if (!configuration.Devices.DecentralDevice.Exists(w => w.DeviceRefID == decentralDevice.DeviceID))
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Warning,
                        string.Empty,
                        "XML_DecentralDeviceIsNotUsedInConfiguration",
                        decentralDevice.DeviceID);
                }
                if (configuration.Devices.DecentralDevice.FindAll(w => w.DeviceRefID == decentralDevice.DeviceID).Count > 1)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_DecentralDeviceIsMoreThanOnceInConfiguration",
                        decentralDevice.DeviceID);
                    return false;
                }
            }

            // Checks every subnet's IO systems: at most sixteen per subnet, each one referenced by
            // some device, IO system numbers unique within the subnet, and the multiple-use rule
            // for devices whose IP is set by the controller.
            foreach (Subnet subnet in configuration.Subnet)
            {
                // Numbers are collected per subnet, so the same IO system number in two different
                // subnets passes.
                List<uint> systemIDs = new List<uint>();
                // Example: a subnet with 17 IO systems fails and logs the count along with the
                // subnet ID. A subnet with 16 passes this test.
                if (subnet.IOSystem.Count > 16)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_MaxIOSystemNumber",
                        subnet.IOSystem.Count,
                        subnet.SubnetID);
                    return false;
                }

                foreach (SubnetIOSystem ioSystem in subnet.IOSystem)
                {
                    // The list holds IO system IDs referenced by central devices and by decentral
                    // devices without shared-device entries. An IO system that none of them
                    // referenced is reported.
                    if (!assignedIOControllerIDs.Contains(ioSystem.IOSystemID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_IoSystemWithoutIOC",
                            ioSystem.IOSystemID);

                        return false;
                    }

                    // Only explicitly specified numbers are compared. Example: two IO systems both
                    // numbered 100 in one subnet fail on the second one.
                    if (ioSystem.General.IOSystemNumberSpecified)
                    {
                        if (systemIDs.Contains(ioSystem.General.IOSystemNumber))
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_MultipleUseOfIOSystemNumber",
                                ioSystem.General.IOSystemNumber,
                                ioSystem.IOSystemID);
                            return false;
                        }

                        systemIDs.Add(ioSystem.General.IOSystemNumber);
                    }

                    // When an IO system does not allow multiple use, every decentral device of the
                    // whole configuration is scanned, not only those in this IO system. Any device
                    // whose IP address is set by the IO controller then fails the check.
                    if (!ioSystem.General.MultipleUseIOSystem)
                    {
                        foreach (ConfigReader.Configuration.DecentralDeviceType xmlDecentralDevice in configuration.Devices.DecentralDevice)
                        {
                            DecentralIPProtocolType ipProtocol = xmlDecentralDevice.DecentralDeviceInterface.EthernetAddresses.IPProtocol;

                            // The choice element must be present and must be SetByTheIOController.
                            // Other IP choices pass.
                            if (ipProtocol.Item != null &&
                                ipProtocol.ItemElementName == ItemChoiceType.SetByTheIOController)
                            {
                                ConsistencyLogger.Log(
                                    ConsistencyType.XML,
                                    LogSeverity.Error,
                                    string.Empty,
                                    "XML_MultipleUseIOSystemIsNotSelected");
                                return false;
                            }
                        }
                    }
                }
            }

            // Detects an IRT setup: a synchronized central device plus at least one synchronized
            // decentral device whose IO system reference is equal to the controller's.
            foreach (CentralDeviceType centralDevice in configuration.Devices.CentralDevice)
            {
                if (centralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole != SyncRole.Unsynchronized)
                {
                    // The match is plain string equality on the IO system references, so two null
                    // references also count as equal.
                    ICollection<ConfigReader.Configuration.DecentralDeviceType> relevantDevices = configuration.Devices.DecentralDevice
                        .Where(d => d.DecentralDeviceInterface.EthernetAddresses.IOSystemRefID == centralDevice.CentralDeviceInterface.EthernetAddresses.IOSystemRefID)
                        .ToList();

                    if (relevantDevices.Any(d => d.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole != SyncRole.Unsynchronized))
                    {
                        irtCyclePresent = true;
                    }
                }
            }

            // A project found to use IRT needs a topology document. Without one, the check fails
            // here before any topology rules are looked at.
            if (irtCyclePresent && topology == null)
            {
                ConsistencyLogger.Log(
                    ConsistencyType.XML,
                    LogSeverity.Error,
                    string.Empty,
                    "XML_IRTProjectWithoutTopology");
                return false;
            }

            // Topology rules run only when a topology was passed. The topology must point at the
            // same list of nodes that the configuration uses.
            if (topology != null)
            {
                if (topology.ListOfNodesRefID != listOfNodes.ListOfNodesID)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_IncorrectListOfNodesRefIDInTopology");
                    return false;
                }

                // Keys of every local and partner port seen so far, shared across all
                // interconnections. A port that appears as a partner in one entry and as local in
                // another is therefore reported as used twice.
                List<string> allPorts = new List<string>();

                // Each interconnection is checked for existing device and interface references,
                // interfaces that belong to the named device, and ports that are not used twice.
                // The first failure returns false.
                foreach (TopologyTypePortInterconnection portInterconnection in topology.PortInterconnection)
                {
                    // The local interface must be one of the interfaces collected from the
                    // configuration's devices. SingleOrDefault gives null when none matches, which
                    // is logged.
                    IConfigInterface localInterface = allConfigInterfaces.SingleOrDefault(e => e.InterfaceRefID == portInterconnection.LocalPort.InterfaceRefID);
                    if (localInterface == null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_IncorrectInterfaceRefID",
                            portInterconnection.LocalPort.InterfaceRefID);
                        return false;
                    }

                    // The local device must exist as a PN driver or as a decentral node in the
                    // list of nodes.
                    if (listOfNodes.PNDriver.All(d => d.DeviceID != portInterconnection.LocalPort.DeviceRefID) &&
                        listOfNodes.DecentralDevice.All(d => d.DeviceID != portInterconnection.LocalPort.DeviceRefID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_NonExistingDeviceRefIDInTopology",
                            portInterconnection.LocalPort.DeviceRefID);
                        return false;
                    }

                    // The interface must also be declared by some node in the list of nodes, not
                    // only referenced in the configuration.
                    if (listOfNodes.PNDriver.All(w => w.Interface.InterfaceID != localInterface.InterfaceRefID) &&
                        listOfNodes.DecentralDevice.All(w => w.Interface.InterfaceID != localInterface.InterfaceRefID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_NonExistingInterfaceRefIDInTopology",
                            localInterface.InterfaceRefID);
                        return false;
                    }

                    // For a partner port set by the user program, the partner device and interface
                    // are not checked. Otherwise the partner device must exist in the list of
                    // nodes.
                    if (portInterconnection.LocalPort.PartnerPortType != PartnerPortType.SetByUserProgram &&
                        listOfNodes.PNDriver.All(d => d.DeviceID != portInterconnection.PartnerPort.DeviceRefID) &&
                        listOfNodes.DecentralDevice.All(d => d.DeviceID != portInterconnection.PartnerPort.DeviceRefID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_NonExistingDeviceRefIDInTopology",
                            portInterconnection.PartnerPort.DeviceRefID);
                        return false;
                    }

                    // Same exemption for the partner interface: unless the user program sets it,
                    // some node must declare it.
                    if (portInterconnection.LocalPort.PartnerPortType != PartnerPortType.SetByUserProgram &&
                        listOfNodes.PNDriver.All(w => w.Interface.InterfaceID != portInterconnection.PartnerPort.InterfaceRefID) &&
                        listOfNodes.DecentralDevice.All(w => w.Interface.InterfaceID != portInterconnection.PartnerPort.InterfaceRefID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_NonExistingInterfaceRefIDInTopology",
                            portInterconnection.PartnerPort.InterfaceRefID);
                        return false;
                    }

                    // Fails when a PN driver declares the local interface but has a different
                    // DeviceID than the port's device reference. This is how an interface
                    // attributed to the wrong device is caught.
                    if (listOfNodes.PNDriver.Exists(w => w.Interface.InterfaceID == localInterface.InterfaceRefID) &&
                        listOfNodes.PNDriver.Any(w => w.Interface.InterfaceID == localInterface.InterfaceRefID && w.DeviceID != portInterconnection.LocalPort.DeviceRefID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_UnmatchedInterfaceRefIDInTopology",
                            localInterface.InterfaceRefID);
                        return false;
                    }

                    // The same ownership rule for the partner interface among PN drivers, skipped
                    // when the partner port is set by the user program.
                    if (portInterconnection.LocalPort.PartnerPortType != PartnerPortType.SetByUserProgram && listOfNodes.PNDriver.Exists(w => w.Interface.InterfaceID == portInterconnection.PartnerPort.InterfaceRefID) &&
                        listOfNodes.PNDriver.Any(w => w.Interface.InterfaceID == portInterconnection.PartnerPort.InterfaceRefID && w.DeviceID != portInterconnection.PartnerPort.DeviceRefID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_UnmatchedInterfaceRefIDInTopology",
                            portInterconnection.PartnerPort.InterfaceRefID);
                        return false;
                    }

                    // The same ownership rule for the local interface among decentral nodes.
                    if (listOfNodes.DecentralDevice.Exists(w => w.Interface.InterfaceID == localInterface.InterfaceRefID) &&
                        listOfNodes.DecentralDevice.Any(w => w.Interface.InterfaceID == localInterface.InterfaceRefID && w.DeviceID != portInterconnection.LocalPort.DeviceRefID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_UnmatchedInterfaceRefIDInTopology",
                            localInterface.InterfaceRefID);
                        return false;
                    }

                    // The same ownership rule for the partner interface among decentral nodes,
                    // again skipped for a partner set by the user program.
                    if (portInterconnection.LocalPort.PartnerPortType != PartnerPortType.SetByUserProgram && listOfNodes.DecentralDevice.Exists(w => w.Interface.InterfaceID == portInterconnection.PartnerPort.InterfaceRefID) &&
                        listOfNodes.DecentralDevice.Any(w => w.Interface.InterfaceID == portInterconnection.PartnerPort.InterfaceRefID && w.DeviceID != portInterconnection.PartnerPort.DeviceRefID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_UnmatchedInterfaceRefIDInTopology",
                            portInterconnection.PartnerPort.InterfaceRefID);
                        return false;
                    }

                    // The key is built from device reference, slot number and port number with "/"
                    // as the splitter. The interface is not part of it, so the same device, slot
                    // and port count as one port.
                    String localPort = StringOperations.CombineParametersWithSplitter("/", portInterconnection.LocalPort.DeviceRefID, portInterconnection.LocalPort.SlotNumber, portInterconnection.LocalPort.PortNumber);
                    // A local port whose key is already present, whether it was added as a local
                    // or as a partner port, is an error.
                    if (allPorts.Contains(localPort))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_PortIsUsedMoreThanOneInTopology",
                            localPort);
                        return false;
                    }

                    // The key is recorded only after the duplicate test passed, so the test never
                    // matches the entry's own port.
                    allPorts.Add(localPort);

                    // The local device is checked again against both node lists, and this time a
                    // missing device is logged with the port-specific message.
                    if (!listOfNodes.PNDriver.Exists(p => p.DeviceID == portInterconnection.LocalPort.DeviceRefID) &&
                        !listOfNodes.DecentralDevice.Exists(p => p.DeviceID == portInterconnection.LocalPort.DeviceRefID))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_PortDeviceRefIdDoesNotExist",
                            portInterconnection.LocalPort.DeviceRefID);
                        return false;
                    }

                    // The partner port is counted and checked only when both its device and
                    // interface references are given. A partner set by the user program may leave
                    // them out.
                    TopologyTypePortInterconnectionPartnerPort partnerPort = portInterconnection.PartnerPort;
                    if (partnerPort.DeviceRefID != null && partnerPort.InterfaceRefID != null)
                    {
                        // Built the same way as the local key. Example: a partner equal to this
                        // entry's own local port is found in the list and fails.
                        String partner = StringOperations.CombineParametersWithSplitter("/", partnerPort.DeviceRefID, partnerPort.SlotNumber, partnerPort.PortNumber);
                        if (allPorts.Contains(partner))
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_PortIsUsedMoreThanOneInTopology",
                                partner);
                            return false;
                        }

                        // Recorded only after its duplicate test, so later interconnections naming
                        // this port as local or partner fail.
                        allPorts.Add(partner);

                        // The partner interface must be declared by a decentral node or a PN
                        // driver. This check runs even when the partner port is set by the user
                        // program, as long as both references are given.
                        if (!listOfNodes.DecentralDevice.Exists(p => p.Interface.InterfaceID == partnerPort.InterfaceRefID) &&
                            !listOfNodes.PNDriver.Exists(p => p.Interface.InterfaceID == partnerPort.InterfaceRefID))
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_PortInterfaceRefIdDoesNotExist",
                                partnerPort.InterfaceRefID);
                            return false;
                        }
                    }
                }
            }

            // Reached only when every stage passed. Warnings for unused nodes may still have been
            // logged on the way.
            return true;
        }
    }
}
