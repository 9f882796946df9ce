using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.Gsd.Interpreter;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.Importer.GSDImport.Helper;

namespace PnConfigLib.Consistency
{
    /// <summary>
    /// The checks the other parts of the checker call: the IO controllers of the list of nodes
    /// and their catalogue, subnets and send clocks, GSD and configuration references, parameter
    /// records and the IO address tables. Each logs the first fault it finds as an XML error and
    /// gives false.
    /// </summary>
    internal partial class XmlChecker
    {
        /// <summary>
        /// The largest IO address of an IO system's input or output area: addresses of project
        /// objects run from 0 to 0xFFFE, 0xFFFF standing for none.
        /// </summary>
        private static readonly uint s_MaximumIOAddress = 0xFFFE;

        /// <summary>
        /// Null when no file is given; relative custom interface paths then resolve against the
        /// working directory.
        /// </summary>
        private readonly string m_ListOfNodesPath;

        /// <param name="listOfNodesPath">The list of nodes file; a relative custom interface path is
        /// found beside it.</param>
        internal XmlChecker(string listOfNodesPath = null)
        {
            m_ListOfNodesPath = listOfNodesPath;
        }

        /// <summary>
        /// A Custom interface names its catalogue file, the other interface types name none; a
        /// named file has to be there.
        /// </summary>
        private bool CheckCentralDeviceInterface(ListOfNodes listOfNodes)
        {
            // Stops at the first faulty IO controller. The empty-path test comes before the file
            // test, so File.Exists never gets an empty path.
            foreach (PNDriverType pnDriver in listOfNodes.PNDriver)
            {
                bool isCustom = pnDriver.Interface.InterfaceType == PNDriverInterfaceEnum.Custom;
                if (isCustom && string.IsNullOrEmpty(pnDriver.Interface.CustomInterfacePath))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_CustomInterfacePathNull, pnDriver.DeviceID);
                    return false;
                }

                if (!isCustom && !string.IsNullOrEmpty(pnDriver.Interface.CustomInterfacePath))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_CustomInterfacePathNotNull, pnDriver.DeviceID);
                    return false;
                }

                if (isCustom && !File.Exists(GetCustomInterfacePath(pnDriver.Interface)))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_CustomInterfaceFileNotExist, pnDriver.Interface.CustomInterfacePath);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Every IO controller gives its version, and the catalogue has a readable entry for its
        /// interface type and version. A Custom interface without its file is left to
        /// CheckCentralDeviceInterface.
        /// </summary>
        private bool CheckCentralDeviceCatalog(ListOfNodes listOfNodes)
        {
            foreach (PNDriverType pnDriver in listOfNodes.PNDriver)
            {
                if (string.IsNullOrEmpty(pnDriver.DeviceVersion))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_DeviceVersionNull, pnDriver.DeviceID);
                    return false;
                }

                // A Custom interface without a path or file is reported by
                // CheckCentralDeviceInterface. Skipping it here keeps the fault from showing again
                // as a catalogue read error.
                if (pnDriver.Interface.InterfaceType == PNDriverInterfaceEnum.Custom
                    && (string.IsNullOrEmpty(pnDriver.Interface.CustomInterfacePath) || !File.Exists(GetCustomInterfacePath(pnDriver.Interface))))
                {
                    continue;
                }

                CentralDeviceCatalog centralDeviceCatalog;
                try
                {
                    centralDeviceCatalog = Catalog.GetCentralDeviceCatalog(pnDriver.Interface.InterfaceType, pnDriver.Interface.CustomInterfacePath, pnDriver.DeviceVersion, m_ListOfNodesPath);
                }
                catch (Exception exception) when (exception is XmlException || exception is FormatException || exception is InvalidCastException
                    || exception is ArgumentException || exception is OverflowException || exception is TypeLoadException || exception is NullReferenceException)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_InvalidCentralDeviceAttributeType, pnDriver.DeviceID, exception.Message);
                    return false;
                }

                // Null means the catalogue holds no entry for this interface type and version.
                if (centralDeviceCatalog == null)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_CentralDeviceVariantsNotSupported, pnDriver.DeviceID, pnDriver.DeviceVersion);
                    return false;
                }
            }

            return true;
        }

        private string GetCustomInterfacePath(PNDriverInterfaceType pnInterface)
        {
            string path = pnInterface.CustomInterfacePath;
            // Rooted paths are used as given, and so is any path when no list of nodes file is
            // known. Otherwise the path is taken from the list's folder: list "cfg/lon.xml" with
            // path "custom.xml" gives "<working directory>/cfg/custom.xml".
            return Path.IsPathRooted(path) || string.IsNullOrEmpty(m_ListOfNodesPath)
                ? path
                : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(m_ListOfNodesPath)), path);
        }

        /// <summary>
        /// A configuration without a subnet: no device may name an IO system or a sync domain,
        /// and there is no subnet to reach a device on.
        /// </summary>
        private bool CheckDefaultSubnet(Configuration configuration)
        {
            if (configuration.Subnet.Count > 0)
            {
                return true;
            }

            // A device without Ethernet addresses or real-time settings names nothing, but its
            // interface itself must be present.
            var devices = configuration.Devices.CentralDevice.Select(device => (device.DeviceRefID, device.CentralDeviceInterface.EthernetAddresses?.IOSystemRefID,
                    device.CentralDeviceInterface.AdvancedOptions?.RealTimeSettings?.Synchronization?.SyncDomainRefID))
                .Concat(configuration.Devices.DecentralDevice.Select(device => (device.DeviceRefID, device.DecentralDeviceInterface.EthernetAddresses?.IOSystemRefID,
                    device.DecentralDeviceInterface.AdvancedOptions?.RealTimeSettings?.Synchronization?.SyncDomainRefID)));
            // The loop ends at the first device: without a subnet any device fails, and a named IO
            // system or sync domain gives the more specific message. Only a configuration with no
            // devices passes.
            foreach (var (deviceRefId, ioSystemRefId, syncDomainRefId) in devices)
            {
                if (!string.IsNullOrEmpty(ioSystemRefId))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_IOSystemRefIDWithoutSubnet, ioSystemRefId, deviceRefId);
                    return false;
                }

                if (!string.IsNullOrEmpty(syncDomainRefId))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_SyncDomainRefIDWithoutSubnet, syncDomainRefId, deviceRefId);
                    return false;
                }

                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_WithoutSubnet, deviceRefId);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The devices of an IO system whose IP address is set in the project share one subnet
        /// mask.
        /// </summary>
        private bool CheckSubnetMaskForIOSystem(Configuration configuration)
        {
            // IO systems are matched by ID alone, across all subnets.
            foreach (SubnetIOSystem ioSystem in configuration.Subnet.SelectMany(subnet => subnet.IOSystem))
            {
                var masks = configuration.Devices.CentralDevice
                    .Where(device => device.CentralDeviceInterface.EthernetAddresses?.IOSystemRefID == ioSystem.IOSystemID)
                    .Select(device => (device.CentralDeviceInterface.EthernetAddresses.IPProtocol?.Item as CentralIPProtocolTypeSetInTheProject)?.SubnetMask)
                    .Concat(configuration.Devices.DecentralDevice
                        .Where(device => device.DecentralDeviceInterface.EthernetAddresses?.IOSystemRefID == ioSystem.IOSystemID)
                        .Select(device => (device.DecentralDeviceInterface.EthernetAddresses.IPProtocol?.Item as DecentralIPProtocolTypeSetInTheProject)?.SubnetMask))
                    .Where(mask => !string.IsNullOrEmpty(mask));
                if (masks.Distinct().Count() > 1)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.SubnetMaskDifferenceInIOSystem, ioSystem.IOSystemID);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A synchronized IO controller takes the send clock of its sync domain and sets none of
        /// its own; a sync domain with synchronized members gives its send clock.
        /// </summary>
        private bool CheckSendClock(Configuration configuration)
        {
            // Subnets without domain management add no sync domains.
            List<SyncDomainType> syncDomains = configuration.Subnet
                .SelectMany(subnet => subnet.DomainManagement?.SyncDomains ?? new List<SyncDomainType>()).ToList();
            // A deferred query; it runs when the second loop enumerates it.
            var synchronized = configuration.Devices.CentralDevice
                .Select(device => device.CentralDeviceInterface.AdvancedOptions?.RealTimeSettings?.Synchronization)
                .Where(sync => sync != null && sync.SynchronizationRole != SyncRole.Unsynchronized)
                .Select(sync => sync.SyncDomainRefID)
                .Concat(configuration.Devices.DecentralDevice
                    .Select(device => device.DecentralDeviceInterface.AdvancedOptions?.RealTimeSettings?.Synchronization)
                    .Where(sync => sync != null && sync.SynchronizationRole != SyncRole.Unsynchronized)
                    .Select(sync => sync.SyncDomainRefID));

            // Only IO controllers are checked for a send clock of their own.
            foreach (CentralDeviceType centralDevice in configuration.Devices.CentralDevice)
            {
                CentralAdvancedOptionsTypeRealTimeSettings realTimeSettings = centralDevice.CentralDeviceInterface.AdvancedOptions?.RealTimeSettings;
                // IOCommunication?. gives a bool?, so "== true" treats a missing IOCommunication
                // as no send clock.
                if (realTimeSettings?.Synchronization != null && realTimeSettings.Synchronization.SynchronizationRole != SyncRole.Unsynchronized
                    && realTimeSettings.IOCommunication?.SendClockSpecified == true)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_SendClockMustBeUnderSyncDomain, centralDevice.DeviceRefID);
                    return false;
                }
            }

            // Distinct: each sync domain is checked once, however many members name it.
            foreach (string syncDomainRefId in synchronized.Distinct())
            {
                SyncDomainType syncDomain = syncDomains.FirstOrDefault(domain => domain.SyncDomainID == syncDomainRefId);
                // A reference to an unknown sync domain passes here.
                if (syncDomain != null && !syncDomain.SendClockSpecified)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_SendClockNotGivenInSyncDomaion", syncDomain.SyncDomainID);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A synchronized role needs an IO controller whose catalogue entry supports a
        /// synchronized role (IRT).
        /// </summary>
        private bool CheckIrtSupportForCentralDevice(ListOfNodes listOfNodes, SyncRole syncRole, string deviceRefId)
        {
            PNDriverType pnDriver = ListOfNodesChecker.GetListOfNodesCentralDeviceById(deviceRefId, listOfNodes);
            // Unsynchronized roles pass, and so do IDs that are not in the list of nodes.
            if (syncRole == SyncRole.Unsynchronized || pnDriver == null)
            {
                return true;
            }

            // The entry is used without a null check or catch, so this is to run only where
            // CheckCentralDeviceCatalog has passed for the device.
            CentralDeviceCatalog centralDeviceCatalog = Catalog.GetCentralDeviceCatalog(pnDriver.Interface.InterfaceType, pnDriver.Interface.CustomInterfacePath,
                pnDriver.DeviceVersion, m_ListOfNodesPath);
            Enumerated syncRoles = centralDeviceCatalog.Interface.AttributeAccess.GetAnyAttribute<Enumerated>("PnIrtSyncRoleSupp", new AttributeAccessCode());
            // Any supported role other than NotSynchronized counts as support; a missing attribute
            // fails.
            if (syncRoles != null && syncRoles.List.Any(role => Convert.ToInt32(role) != (int)PnIrtSyncRole.NotSynchronized))
            {
                return true;
            }

            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_IRTNotSupportedForIOControllerInterface, deviceRefId);
            return false;
        }

        /// <summary>
        /// An IO device that takes its router settings from the IO controller sets no router of
        /// its own.
        /// </summary>
        private bool CheckDefaultRouterSettings(ConfigReader.Configuration.DecentralDeviceType xmlDecentralDevice, string deviceRefId, string interfaceRefId)
        {
            // Only an IP address set in the project can carry router settings.
            if (xmlDecentralDevice.DecentralDeviceInterface.EthernetAddresses?.IPProtocol?.Item is DecentralIPProtocolTypeSetInTheProject inProject
                && inProject.SynchronizeRouterSettingsWithIOController && !string.IsNullOrEmpty(inProject.RouterAddress))
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_WrongDefaultRouterSettingInIOD, deviceRefId, interfaceRefId);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A module or submodule gives each parameter record (by its index) once.
        /// </summary>
        private bool CheckParameterRecordDataItem(ConfigReader.Configuration.DecentralDeviceType xmlDecentralDevice)
        {
            foreach (ModuleType module in xmlDecentralDevice.Module)
            {
                // A module's records and each submodule's records are checked apart, so the same
                // index on a module and on its submodule is allowed.
                if (!AreRecordIndexesUnique(module.ParameterRecordDataItems, module.ModuleID)
                    || module.Submodule.Any(submodule => !AreRecordIndexesUnique(submodule.ParameterRecordDataItems, submodule.SubmoduleID)))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool AreRecordIndexesUnique(List<ParameterRecordDataItemsTypeParameterRecordDataItem> items, string ownerId)
        {
            // A null list passes. Groups keep first-occurrence order, so indexes 5, 7, 5, 7 report
            // 5.
            var repeated = items?.GroupBy(item => item.GSDRefIndex).FirstOrDefault(group => group.Count() > 1);
            if (repeated == null)
            {
                return true;
            }

            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_ParameterRecordDataItemIndexNotUnique, repeated.Key, ownerId);
            return false;
        }

        /// <summary>
        /// The parameter records a module or submodule sets are records of its catalogue entry
        /// (a module's are those of its virtual submodules), and each value a record sets is a
        /// changeable ref of that record, set to a value the ref allows.
        /// </summary>
        private bool CheckParameterRecordData(Devices devices, ListOfNodes listOfNodes)
        {
            foreach (ConfigReader.Configuration.DecentralDeviceType xmlDevice in devices.DecentralDevice)
            {
                ConfigReader.ListOfNodes.DecentralDeviceType lonDevice = listOfNodes.DecentralDevice.FirstOrDefault(device => device.DeviceID == xmlDevice.DeviceRefID);
                if (lonDevice == null)
                {
                    // Devices that are not in the list of nodes are skipped.
                    continue;
                }

                foreach (ModuleType module in xmlDevice.Module)
                {
                    // A module with the device's own GSD reference is the head module, and is read
                    // from the device catalogue.
                    ModuleCatalog moduleCatalog = module.GSDRefID == lonDevice.GSDRefID
                        ? DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(lonDevice.GSDPath, lonDevice.GSDRefID)
                        : ModuleCatalogHelper.GetModuleCatalogWithGsdPath(lonDevice.GSDPath, module.GSDRefID);
                    // No catalogue means no records, so any record the module sets fails as
                    // unknown.
                    List<SubmoduleCatalog> virtualSubmodules = moduleCatalog?.VirtualSubmoduleList ?? new List<SubmoduleCatalog>();
                    if (!AreRecordsInCatalog(module.ParameterRecordDataItems, virtualSubmodules, module.ModuleID))
                    {
                        return false;
                    }

                    foreach (ModuleTypeSubmodule submodule in module.Submodule)
                    {
                        // A submodule is looked up first as its own catalogue entry, then as a
                        // virtual submodule of its module by GsdId.
                        SubmoduleCatalog submoduleCatalog = SubmoduleCatalogHelper.GetSubmoduleCatalogWithGsdPath(lonDevice.GSDPath, submodule.GSDRefID)
                            ?? virtualSubmodules.FirstOrDefault(vsm => vsm.AttributeAccess.GetAnyAttribute<string>("GsdId", new AttributeAccessCode()) == submodule.GSDRefID);
                        // When nothing is found the list is empty, so any record the submodule
                        // sets fails as unknown.
                        if (!AreRecordsInCatalog(submodule.ParameterRecordDataItems, submoduleCatalog == null ? new List<SubmoduleCatalog>() : new List<SubmoduleCatalog> { submoduleCatalog }, submodule.SubmoduleID))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private static bool AreRecordsInCatalog(List<ParameterRecordDataItemsTypeParameterRecordDataItem> items, List<SubmoduleCatalog> catalogs, string ownerId)
        {
            List<ParameterRecordData> records = catalogs.Where(catalog => catalog.ParameterRecordDataList != null)
                .SelectMany(catalog => catalog.ParameterRecordDataList.OfType<ParameterRecordData>()).ToList();
            // Checks run in order: the record exists, the ref exists, the ref is changeable, the
            // value is allowed. The first failure ends the check. A null list passes.
            foreach (ParameterRecordDataItemsTypeParameterRecordDataItem item in items ?? new List<ParameterRecordDataItemsTypeParameterRecordDataItem>())
            {
                ParameterRecordData record = records.FirstOrDefault(candidate => candidate.Index == item.GSDRefIndex);
                if (record == null)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_ParameterRecordDataIndexNotExist, item.GSDRefIndex, ownerId);
                    return false;
                }

                foreach (ParameterRecordDataItemsTypeParameterRecordDataItemRef xmlRef in item.Ref)
                {
                    // The bit offset is matched only when the file gives one; otherwise the first
                    // ref at that byte offset is taken.
                    RefData refData = record.Refs?.OfType<RefData>().FirstOrDefault(candidate => candidate.ByteOffset == xmlRef.ByteOffset
                        && (!xmlRef.BitOffsetSpecified || candidate.BitOffset == xmlRef.BitOffset));
                    if (refData == null)
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_ParameterRecordDataRefIDNotExist, xmlRef.ByteOffset, item.GSDRefIndex, ownerId);
                        return false;
                    }

                    if (!refData.IsChangeable)
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_ParameterRecordDataIsNotChangeable", xmlRef.ByteOffset, item.GSDRefIndex, ownerId);
                        return false;
                    }

                    if (!IsValueAllowed(refData, xmlRef.Value))
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_ParameterRecordDataNotAllowedValue);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A numeric value is one of the ref's named values or lies in one of its ranges; a ref
        /// that names neither takes any value.
        /// </summary>
        private static bool IsValueAllowed(RefData refData, string value)
        {
            // Values from the file are parsed as invariant-culture decimals, and one that does not
            // parse, such as "0x10" or "1,5", is let through. So is any value of a ref without
            // Values.
            if (refData.Values == null || !decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number))
            {
                return true;
            }

            // Catalogue values may be hex: "0x1F" goes through GsdDescription.Number, and the
            // others parse as invariant decimals.
            decimal Number(object text) => text.ToString().StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? GsdDescription.Number(text.ToString()) : decimal.Parse(text.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
            // Enum refs need an equal named value; the others need an inclusive range, so an area
            // from 0 to 255 allows 255 and refuses 256. Items of the other kind are ignored.
            return refData.ValueType == ValueTypes.Enum
                ? refData.Values.OfType<ValueItem>().Any(item => Number(item.Value) == number)
                : refData.Values.OfType<AreaItem>().Any(area => Number(area.MinValue) <= number && number <= Number(area.MaxValue));
        }

        /// <summary>
        /// The GSD references of the input files are in the catalogue: each IO device's access
        /// point, the modules the device may take, and their submodules.
        /// </summary>
        private bool CheckGsdRefId(Configuration configuration, ListOfNodes listOfNodes)
        {
            foreach (ConfigReader.Configuration.DecentralDeviceType xmlDevice in configuration.Devices.DecentralDevice)
            {
                ConfigReader.ListOfNodes.DecentralDeviceType lonDevice = listOfNodes.DecentralDevice.FirstOrDefault(device => device.DeviceID == xmlDevice.DeviceRefID);
                if (lonDevice == null)
                {
                    continue;
                }

                DecentralDeviceCatalog deviceCatalog = DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(lonDevice.GSDPath, lonDevice.GSDRefID);
                if (deviceCatalog == null)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_IncorrectGSDRefIDDevice, lonDevice.GSDRefID, lonDevice.DeviceID);
                    return false;
                }

                // A module without a reference stands for a removed one; the access point's own
                // reference stands for the head module.
                foreach (ModuleType module in xmlDevice.Module.Where(module => !string.IsNullOrEmpty(module.GSDRefID)))
                {
                    // The head module uses the device catalogue and is not tested for
                    // pluggability.
                    ModuleCatalog moduleCatalog = deviceCatalog;
                    if (module.GSDRefID != lonDevice.GSDRefID)
                    {
                        moduleCatalog = ModuleCatalogHelper.GetModuleCatalogWithGsdPath(lonDevice.GSDPath, module.GSDRefID);
                        if (moduleCatalog == null)
                        {
                            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_IncorrectGSDRefIDModule, module.GSDRefID, module.ModuleID);
                            return false;
                        }

                        if (!deviceCatalog.PluggableModuleList.ContainsKey(module.GSDRefID))
                        {
                            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_ModuleIsNotPluggableForDevice, module.GSDRefID, xmlDevice.DeviceRefID);
                            return false;
                        }
                    }

                    foreach (ModuleTypeSubmodule submodule in module.Submodule.Where(submodule => !string.IsNullOrEmpty(submodule.GSDRefID)))
                    {
                        // A submodule passes when it is a catalogue entry of its own or a virtual
                        // submodule of its module.
                        if (SubmoduleCatalogHelper.GetSubmoduleCatalogWithGsdPath(lonDevice.GSDPath, submodule.GSDRefID) == null
                            && moduleCatalog.VirtualSubmoduleList.All(vsm => vsm.AttributeAccess.GetAnyAttribute<string>("GsdId", new AttributeAccessCode()) != submodule.GSDRefID))
                        {
                            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_IncorrectGSDRefIDSubmodule, submodule.GSDRefID, submodule.SubmoduleID);
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The references inside the configuration: module and submodule IDs are unique in their
        /// device, and the modules and submodules that isochronous mode and shared devices name,
        /// and the IO controllers a device is shared with, are there. A module reference equal to
        /// the device's own ID stands for the head module, whose submodules are not checked.
        /// </summary>
        private bool CheckConfigurationRefIDs(Configuration configuration, ListOfNodes listOfNodes)
        {
            foreach (ConfigReader.Configuration.DecentralDeviceType xmlDevice in configuration.Devices.DecentralDevice)
            {
                string deviceRefId = xmlDevice.DeviceRefID;
                // Module IDs need to be unique only within a device.
                string repeatedModule = xmlDevice.Module.GroupBy(module => module.ModuleID).FirstOrDefault(group => group.Count() > 1)?.Key;
                if (repeatedModule != null)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_ModuleIdUsedMoreThanOnce, repeatedModule, deviceRefId);
                    return false;
                }

                // Submodule IDs must be unique across all modules of the device, not only within
                // one module.
                string repeatedSubmodule = xmlDevice.Module.SelectMany(module => module.Submodule).GroupBy(submodule => submodule.SubmoduleID)
                    .FirstOrDefault(group => group.Count() > 1)?.Key;
                if (repeatedSubmodule != null)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_SubmoduleIdUsedMoreThanOnce, repeatedSubmodule, deviceRefId);
                    return false;
                }

                // Without isochronous mode there is nothing to check.
                foreach (IsochronousModeTypeIsochronousSubmodule isochronous in xmlDevice.DecentralDeviceInterface.IsochronousMode?.IsochronousSubmodule
                    ?? new List<IsochronousModeTypeIsochronousSubmodule>())
                {
                    if (!IsModuleReferenceValid(xmlDevice, isochronous.ModuleRefID, new[] { isochronous.SubmoduleRefID },
                        ConsistencyConstants.XML_ModuleRefIDWithoutModuleUnderIsochronousModule, ConsistencyConstants.XML_SubModuleRefIDWithoutSubModuleUnderIsochronousModule))
                    {
                        return false;
                    }
                }

                foreach (SharedDeviceType sharedDevice in xmlDevice.SharedDevice)
                {
                    // The IO controller must be a central device of this configuration.
                    if (!configuration.Devices.CentralDevice.Exists(centralDevice => centralDevice.DeviceRefID == sharedDevice.DeviceRefID))
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_IOControllerDoesNotExistForSharedDevice, sharedDevice.DeviceRefID, deviceRefId);
                        return false;
                    }

                    foreach (SharedModuleType sharedModule in sharedDevice.SharedModule)
                    {
                        if (!IsModuleReferenceValid(xmlDevice, sharedModule.ModuleRefID, sharedModule.SharedSubmodule.Select(submodule => submodule.SubmoduleRefID),
                            ConsistencyConstants.XML_ModuleRefIDWithoutModuleUnderSharedDevice, ConsistencyConstants.XML_SubModuleRefIDWithoutSubModuleUnderSharedDevice))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private static bool IsModuleReferenceValid(ConfigReader.Configuration.DecentralDeviceType xmlDevice, string moduleRefId, IEnumerable<string> submoduleRefIds,
            string moduleMessageKey, string submoduleMessageKey)
        {
            // The head module reference passes without checking the submodules named with it.
            if (moduleRefId == xmlDevice.DeviceRefID)
            {
                return true;
            }

            ModuleType module = xmlDevice.Module.FirstOrDefault(candidate => candidate.ModuleID == moduleRefId);
            if (module == null)
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, moduleMessageKey, moduleRefId, xmlDevice.DeviceRefID);
                return false;
            }

            // No submodule references pass; otherwise the first one that is not under the module
            // is reported.
            string missing = submoduleRefIds.FirstOrDefault(submoduleRefId => !module.Submodule.Exists(submodule => submodule.SubmoduleID == submoduleRefId));
            if (missing != null)
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, submoduleMessageKey, missing, xmlDevice.DeviceRefID);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The start addresses of the first two address ranges (start and end, inclusive, by
        /// index) that overlap, in the order of the lists; empty when none do.
        /// </summary>
        private static List<uint> CheckConsistencyFromIOAddress(List<uint> startAddresses, List<uint> endAddresses)
        {
            // Pairs are tried in list order, and the first overlap found is reported. endAddresses
            // is indexed like startAddresses and needs at least as many items. Ranges are
            // inclusive, so [0,3] and [3,5] overlap. Example: [0,3], [4,7], [2,5] gives {0, 2}.
            for (int first = 0; first < startAddresses.Count; first++)
            {
                for (int second = first + 1; second < startAddresses.Count; second++)
                {
                    if (startAddresses[first] <= endAddresses[second] && startAddresses[second] <= endAddresses[first])
                    {
                        return new List<uint> { startAddresses[first], startAddresses[second] };
                    }
                }
            }

            return new List<uint>();
        }

        /// <summary>
        /// Marks the addresses of the range (inclusive) as used; addresses past the table are left
        /// to the range check.
        /// </summary>
        private static void FillAvailableIOAddress(uint startAddress, uint endAddress, bool[] availableIOAddresses)
        {
            // false marks a used address. A start above the end marks nothing.
            for (uint address = startAddress; address <= endAddress && address < availableIOAddresses.Length; address++)
            {
                availableIOAddresses[address] = false;
            }
        }
    }
}
