/*
 * Validates the IO-address, slot, subslot and sync-domain settings of a project XML against GSD
 * catalog data, reporting each violation through ConsistencyLogger with ConsistencyType.XML and
 * severity Error. The checks pair each decentral device in the list of nodes with its
 * configuration entry by device ID, then resolve catalog objects from the GSD path and GSD
 * reference IDs. CheckIOAddressDefinition drives most of the work: it checks the device's own
 * virtual submodules, then every pluggable module through CheckIOAddressDefinitionForModule, then
 * modules and submodules whose catalog entries carry no IO data. All of these share the rule in
 * CheckModuleVsmIOAddressDefinition for where IO addresses may be written. Each bool method
 * returns false at the first failing device or module, after logging.
 */
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.Importer.GSDImport.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using PnConfigLib.DataModel.AttributeUtilities;
using IoTypeCode = PnConfigLib.HWCNBL.Constants.AttributeValues.IoTypes;

namespace PnConfigLib.Consistency
{
    internal partial class XmlChecker
    {
        /// <summary>
        /// Accepts the module's slot number if it appears in the UsedInSlots array of any pluggable
        /// module in the device catalog, not only the module with the same GSD ID. Slots are
        /// compared as strings, and the module's number is formatted with the invariant culture.
        /// For example, slot 3 matches if some entry lists 3 among its used slots. Entries with a
        /// null UsedInSlots are skipped. If nothing matches, an error naming the module ID and slot
        /// is logged and false is returned.
        /// </summary>
        private static bool CheckIfUsedInSlotNumberIsValid(DecentralDeviceCatalog decentralDeviceCatalog,
            ModuleType module)
        {
            bool slotIsCorrect = false;
            foreach (var slotRelation in decentralDeviceCatalog.PluggableModuleList.Values)
            {
                if (slotRelation.UsedInSlots == null)
                {
                    continue;
                }

                foreach (var slot in slotRelation.UsedInSlots)
                {
                    if (slot.ToString() == module.SlotNumber.ToString(CultureInfo.InvariantCulture))
                    {
                        slotIsCorrect = true;
                        // The break only leaves the inner loop, so the outer loop still visits the
                        // remaining pluggable modules, although the result is already fixed.
                        break;
                    }
                }
            }

            if (!slotIsCorrect)
            {
                ConsistencyLogger.Log(
                    ConsistencyType.XML,
                    LogSeverity.Error,
                    string.Empty,
                    "XML_SlotIsNotAvailableForRemovingModule",
                    module.ModuleID,
                    module.SlotNumber);
            }

            return slotIsCorrect;
        }

        /// <summary>
        /// For the catalog module stored under moduleCatalogPath, every virtual submodule whose
        /// GsdId equals the XML submodule's GSDRefID must have the same subslot number as the XML
        /// entry. If the module or its list is absent, or no entry shares the GsdId, there is
        /// nothing to compare and the method returns true.
        /// </summary>
        private bool CheckVirtualSubmoduleSubslotNumber(string moduleCatalogPath,
            ModuleTypeSubmodule xmlSubmodule)
        {
            if (Catalog.ModuleList[moduleCatalogPath] != null)
            {
                if (Catalog.ModuleList[moduleCatalogPath].VirtualSubmoduleList != null)
                {
                    // The Any guard with ContainsKey makes sure at least one candidate has a matching
                    // GsdId, and the FindAll below checks for that attribute on each entry before reading it.
                    if (Catalog.ModuleList[moduleCatalogPath].VirtualSubmoduleList.Any(vsm =>
                        vsm.AttributeAccess.AttributeList.ContainsKey("GsdId") &&
                        vsm.AttributeAccess.AttributeList["GsdId"].ToString() == xmlSubmodule.GSDRefID))
                    {
                        foreach (var vsm in Catalog.ModuleList[moduleCatalogPath].VirtualSubmoduleList.FindAll(vsm =>
                            vsm.AttributeAccess.AttributeList.ContainsKey("GsdId") &&
                            vsm.AttributeAccess.AttributeList["GsdId"].ToString() == xmlSubmodule.GSDRefID))
                        {
                            // PnSubslotNumber is read as uint, and 1u is passed as the default
                            // value. Example: an XML subslot 2 against a catalog value of 1 logs
                            // XML_WrongSubslotNumberForVsm with 2, the submodule ID and 1.
                            var catalogSubslotNumber = vsm.AttributeAccess.GetAnyAttribute<uint>("PnSubslotNumber",
                                new AttributeAccessCode(), 1u);
                            if (xmlSubmodule.SubslotNumber != catalogSubslotNumber)
                            {
                                ConsistencyLogger.Log(
                                    ConsistencyType.XML,
                                    LogSeverity.Error,
                                    string.Empty,
                                    "XML_WrongSubslotNumberForVsm",
                                    xmlSubmodule.SubslotNumber,
                                    xmlSubmodule.SubmoduleID,
                                    catalogSubslotNumber);
                                // Returns at the first mismatch, so later matching catalog entries
                                // are not compared.
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Decides whether IO addresses may sit on the module element or must sit on its
        /// submodules. A null or empty candidate list, or a null module, always passes. With
        /// exactly one candidate, addresses may appear on the module or on the submodule that
        /// references the candidate's GsdId, but not on both. With two or more candidates, the
        /// module element itself must carry no addresses, so each submodule has to hold its own.
        /// </summary>
        private bool CheckModuleVsmIOAddressDefinition(ModuleType xmlModule, IEnumerable<SubmoduleCatalog> submodues,
            string moduleGsdId)
        {
            if (submodues != null)
            {
                int submoduleCount = submodues.Count();
                if (submoduleCount != 0)
                {
                    if (xmlModule == null)
                    {
                        return true;
                    }

                    if (submodues.Count() == 1)
                    {
                        var currentSmCatalog = submodues.FirstOrDefault();
                        // Fails only when all three hold: the module has at least one IO address,
                        // a submodule references the candidate's GsdId, and that same submodule
                        // also has addresses. Example: the module has addresses and the submodule
                        // has none, so the check passes.
                        if (xmlModule.IOAddresses != null &&
                            xmlModule.IOAddresses.Count > 0 &&
                            xmlModule.Submodule.Exists(sm =>
                                sm.GSDRefID == (string) currentSmCatalog.AttributeAccess.AttributeList["GsdId"]) &&
                            xmlModule.Submodule.Exists(sm =>
                                sm.GSDRefID == (string) currentSmCatalog?.AttributeAccess.AttributeList["GsdId"] &&
                                sm.IOAddresses != null &&
                                sm.IOAddresses.Count > 0))
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_VsmIOAddressesDefinedTwice",
                                moduleGsdId,
                                currentSmCatalog?.AttributeAccess.AttributeList["GsdId"]);
                            return false;
                        }
                    }
                    else
                    {
                        // Example: two input virtual submodules and a module with one IO address
                        // log XML_IOAddressesDefinitionOfMultipleVsm with the ID path passed in as
                        // moduleGsdId.
                        if (xmlModule.IOAddresses != null &&
                            xmlModule.IOAddresses.Count > 0)
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_IOAddressesDefinitionOfMultipleVsm",
                                moduleGsdId);
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Enforces the sync-domain rule for each decentral device that is attached to an IO
        /// system. When the catalog interface has PnParameterizationDisallowed set to true, any
        /// sync domain the device names must equal the one on the central device that has the same
        /// IOSystemRefID. Otherwise the device must name a sync domain.
        /// </summary>
        private bool CheckSyncDomainRef(ConfigReader.Configuration.Configuration configuration, ConfigReader.ListOfNodes.ListOfNodes lon)
        {
            foreach (ConfigReader.Configuration.DecentralDeviceType xmlDevice in configuration.Devices.DecentralDevice)
            {
                string iosystemRefId = xmlDevice.DecentralDeviceInterface.EthernetAddresses.IOSystemRefID;
                if (string.IsNullOrEmpty(iosystemRefId))
                {
                    //There is no synchdomain to this iodevic in prpfile, and consequently no consistency rule
                    continue;
                }

                // The configuration device is paired with its list-of-nodes entry so that its GSD
                // path and GSD reference ID can be used to find the catalog.
                var lonDevice = lon.DecentralDevice.FirstOrDefault(d => d.DeviceID == xmlDevice.DeviceRefID);

                var deviceCatalog = DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(
                    lonDevice.GSDPath,
                    lonDevice.GSDRefID);

                if (deviceCatalog == null)
                {
                    continue;
                }

                // A missing attribute counts as false. A present one is cast straight to bool.
                bool pdev = deviceCatalog.Interface.AttributeAccess.AttributeList
                                .ContainsKey("PnParameterizationDisallowed") &&
                            (bool) deviceCatalog.Interface.AttributeAccess.AttributeList["PnParameterizationDisallowed"];
                string syncDomainRefId =
                    xmlDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SyncDomainRefID;

                if (pdev && !string.IsNullOrEmpty(syncDomainRefId))
                {
                    // Takes the first central device on the same IO system. If there is none, or
                    // the list is null, centralDevice is null and the comparison below sees null
                    // against a non-empty ID, so the error is logged.
                    var centralDevice =
                        configuration.Devices.CentralDevice?.FirstOrDefault(cd =>
                            cd.CentralDeviceInterface.EthernetAddresses.IOSystemRefID ==
                            xmlDevice.DecentralDeviceInterface.EthernetAddresses.IOSystemRefID);
                    if (centralDevice?.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization
                            .SyncDomainRefID != xmlDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings
                            .Synchronization.SyncDomainRefID)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_SyncDomainOfPDEV",
                            xmlDevice.DeviceRefID);
                        return false;
                    }
                }

                // Here the flag is false and the device names no sync domain, which is reported
                // with the device and interface reference IDs.
                if (!pdev && string.IsNullOrEmpty(syncDomainRefId))
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_SyncDomainNotFounfForIOD",
                        xmlDevice.DeviceRefID,
                        xmlDevice.DecentralDeviceInterface.InterfaceRefID);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the IO-address checks device by device. Devices without a configuration entry or
        /// without a catalog are skipped. For the rest, the device's own virtual submodules are
        /// checked first, then each pluggable module key in the catalog, then the modules and
        /// submodules typed without IO data. The first device that fails makes the method return
        /// false.
        /// </summary>
        private bool CheckIOAddressDefinition(ConfigReader.ListOfNodes.ListOfNodes lon, ConfigReader.Configuration.Configuration configuration)
        {
            foreach (ConfigReader.ListOfNodes.DecentralDeviceType lonDevice in lon.DecentralDevice)
            {
                var decentralDevice =
                    configuration.Devices.DecentralDevice.FirstOrDefault(d => d.DeviceRefID == lonDevice.DeviceID);
                if (decentralDevice == null)
                {
                    continue;
                }

                var deviceCatalog = DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(
                    lonDevice.GSDPath,
                    lonDevice.GSDRefID);

                if (deviceCatalog == null)
                {
                    continue;
                }

                // The device ID joined with its GSD reference ID by a backslash. It is only passed
                // on, and appears in logged messages.
                string deviceIdPath = StringOperations.CombineParametersWithBackSlash(
                    lonDevice.DeviceID,
                    lonDevice.GSDRefID);

                // Errors from all module elements of this device are collected here before
                // returning, so each failing module gets its own log entry.
                bool ioAddressDefinitionIsCorrect = true;

                //Check device modules
                //If there's no module element in the configuration
                if (!decentralDevice.Module.Exists(m => m.GSDRefID == lonDevice.GSDRefID))
                {
                    //Virtual submodule(s) of the device
                    var xmlModule =
                        decentralDevice.Module.FirstOrDefault(m => m.GSDRefID == lonDevice.GSDRefID);
                    // Only device-level virtual submodules whose IoType is Input or Output count
                    // as candidates, so the rule for one versus several candidates is applied to
                    // IO-bearing entries only.
                    if (!CheckModuleVsmIOAddressDefinition(
                        xmlModule,
                        deviceCatalog.VirtualSubmoduleList.Where(vsm =>
                            (IoTypeCode) vsm.AttributeAccess.AttributeList["IoType"] == IoTypeCode.Input ||
                            (IoTypeCode) vsm.AttributeAccess.AttributeList["IoType"] == IoTypeCode.Output),
                        deviceIdPath))
                    {
                        ioAddressDefinitionIsCorrect = false;
                    }
                }
                else
                {
                    // A device may be configured with several module elements that carry the
                    // device's own GSD reference ID, and each one is checked against the same
                    // candidates.
                    foreach (var xmlModule in decentralDevice.Module.FindAll(m => m.GSDRefID == lonDevice.GSDRefID))
                    {
                        //Virtual submodule(s) of the device
                        if (!CheckModuleVsmIOAddressDefinition(
                            xmlModule,
                            deviceCatalog.VirtualSubmoduleList.Where(vsm =>
                                (IoTypeCode) vsm.AttributeAccess.AttributeList["IoType"] == IoTypeCode.Input ||
                                (IoTypeCode) vsm.AttributeAccess.AttributeList["IoType"] == IoTypeCode.Output),
                            deviceIdPath))
                        {
                            ioAddressDefinitionIsCorrect = false;
                        }
                    }
                }

                if (!ioAddressDefinitionIsCorrect)
                {
                    return false;
                }

                // Each pluggable module key from the device catalog is checked, whether or not the
                // configuration uses that module.
                foreach (var pluggableModuleKey in deviceCatalog.PluggableModuleList.Keys)
                {
                    var lonFileNameWithExt = Path.GetFileName(lonDevice.GSDPath);

                    // The GSD file name without its directory, joined with the module key, forms
                    // the key looked up in Catalog.ModuleList by the per-module check.
                    string moduleIdPath = StringOperations.CombineParametersWithBackSlash(
                        lonFileNameWithExt,
                        pluggableModuleKey);
                    if (!decentralDevice.Module.Exists(m => m.GSDRefID == pluggableModuleKey))
                    {
                        var xmlPlugModule =
                            decentralDevice.Module.FirstOrDefault(m => m.GSDRefID == pluggableModuleKey);
                        if (CheckIOAddressDefinitionForModule(deviceCatalog, pluggableModuleKey, moduleIdPath,
                            xmlPlugModule, lonDevice, decentralDevice) == false)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Every configured instance of this module type is checked on its own, so
                        // one type plugged into several slots is validated once per instance.
                        foreach (var xmlPlugModule in decentralDevice.Module.FindAll(m =>
                            m.GSDRefID == pluggableModuleKey))
                        {
                            if (CheckIOAddressDefinitionForModule(deviceCatalog, pluggableModuleKey, moduleIdPath,
                                xmlPlugModule, lonDevice, decentralDevice) == false)
                            {
                                return false;
                            }
                        }
                    }
                }

                // Runs only after all address-placement checks for the device have passed.
                if (!CheckNotIOAddressTypedModuleAndSubmodules(decentralDevice, lonDevice.GSDPath))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the IO-address placement rule to one pluggable module, depending on how the
        /// device catalog binds it to slots. Fixed modules are checked once. Modules listed for
        /// specific used slots are checked once per slot not held by a different module. Modules
        /// that are only allowed in slots are checked when configured. Candidates are the catalog
        /// module's virtual submodules that have input or output data items.
        /// </summary>
        private bool CheckIOAddressDefinitionForModule(
            DecentralDeviceCatalog deviceCatalog,
            string pluggableModuleKey,
            string moduleIdPath,
            ModuleType xmlPlugModule,
            ConfigReader.ListOfNodes.DecentralDeviceType lonDevice,
            ConfigReader.Configuration.DecentralDeviceType decentralDevice)
        {
            // The device ID joined with the module key is the identifier passed to the helper and
            // shown in its log messages.
            string deviceModuleIdPath = StringOperations.CombineParametersWithBackSlash(
                lonDevice.DeviceID,
                pluggableModuleKey);
            // A null FixedInSlots array makes the null-conditional length null, and the comparison
            // is then false, so the fixed-slot branch is skipped.
            if (deviceCatalog.PluggableModuleList[pluggableModuleKey].FixedInSlots?.Length > 0)
            {
                if (Catalog.ModuleList[moduleIdPath].VirtualSubmoduleList != null)
                {
                    bool moduleIoAddress = CheckModuleVsmIOAddressDefinition(
                        xmlPlugModule,
                        Catalog.ModuleList[moduleIdPath].VirtualSubmoduleList.Where(vsm =>
                            vsm.IOData != null &&
                            (vsm.IOData.InputDataItems != null ||
                             vsm.IOData.OutputDataItems != null)),
                        deviceModuleIdPath);
                    if (!moduleIoAddress)
                    {
                        return false;
                    }
                }
            }

            var usedInSlotArray = deviceCatalog.PluggableModuleList[pluggableModuleKey].UsedInSlots;
            if (usedInSlotArray != null && usedInSlotArray.Length > 0)
            {
                // Example: UsedInSlots is {1, 2} and slot 1 already holds a module with another
                // GSD reference ID. Slot 1 is skipped and the check runs only for slot 2. The same
                // XML module is passed on every pass, so several free slots repeat the identical
                // check.
                foreach (uint slot in usedInSlotArray)
                {
                    // check whether the slot is already occupied by another module
                    bool usedSlotIsOccupied
                        = decentralDevice.Module.Exists(m =>
                            m.SlotNumber == slot && m.GSDRefID != pluggableModuleKey);

                    if (usedSlotIsOccupied)
                    {
                        continue;
                    }

                    bool moduleIoAddress = CheckModuleVsmIOAddressDefinition(
                        xmlPlugModule,
                        Catalog.ModuleList[moduleIdPath].VirtualSubmoduleList?.Where(vsm =>
                            vsm.IOData != null &&
                            (vsm.IOData.InputDataItems != null ||
                             vsm.IOData.OutputDataItems != null)),
                        deviceModuleIdPath);
                    if (!moduleIoAddress)
                    {
                        return false;
                    }
                }
            }

            // Covers modules with neither used nor fixed slots that still have allowed slots. Such
            // a module need not be configured, so a missing XML element is not an error.
            if (deviceCatalog.PluggableModuleList[pluggableModuleKey].UsedInSlots == null &&
                deviceCatalog.PluggableModuleList[pluggableModuleKey].FixedInSlots == null &&
                deviceCatalog.PluggableModuleList[pluggableModuleKey].AllowedInSlots != null)
            {
                if (xmlPlugModule == null)
                {
                    return true;
                }

                bool moduleIoAddress = CheckModuleVsmIOAddressDefinition(
                    xmlPlugModule,
                    Catalog.ModuleList[moduleIdPath].VirtualSubmoduleList?.Where(vsm =>
                        vsm.IOData != null &&
                        (vsm.IOData.InputDataItems != null ||
                         vsm.IOData.OutputDataItems != null)),
                    deviceModuleIdPath);
                if (!moduleIoAddress)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rejects IO addresses on modules or submodules whose catalog entries describe no input or
        /// output data. Each module's GSD reference ID is looked up both as a module catalog and as
        /// a device catalog, because the device's head module is itself a device in the catalog.
        /// Submodules are then checked against their own submodule catalog and against the matching
        /// virtual submodules of both parent catalogs.
        /// </summary>
        private bool CheckNotIOAddressTypedModuleAndSubmodules(ConfigReader.Configuration.DecentralDeviceType xmlDevice, string gsdPath)
        {
            if (xmlDevice.Module == null)
            {
                return true;
            }

            foreach (ModuleType xmlModule in xmlDevice.Module)
            {
                var moduleCatalog = ModuleCatalogHelper.GetModuleCatalogWithGsdPath(gsdPath, xmlModule.GSDRefID);
                DecentralDeviceCatalog decentralDeviceCatalog =
                    DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(gsdPath, xmlModule.GSDRefID);
                // A module with IO addresses fails if either found catalog has no virtual
                // submodule with input or output items. A null IOData counts as having none. All
                // returns true on an empty list, so a catalog with no virtual submodules also
                // makes addressed modules fail.
                if (xmlModule.IOAddresses != null &&
                    xmlModule.IOAddresses.Count > 0 &&
                    ((moduleCatalog != null && moduleCatalog.VirtualSubmoduleList.All(vsm =>
                         vsm.IOData?.InputDataItems == null && vsm.IOData?.OutputDataItems == null)) ||
                     (decentralDeviceCatalog != null && decentralDeviceCatalog.VirtualSubmoduleList.All(vsm =>
                         vsm.IOData?.InputDataItems == null && vsm.IOData?.OutputDataItems == null))))
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.XML,
                        LogSeverity.Error,
                        string.Empty,
                        "XML_NotIOAddressTypedModule",
                        xmlModule.ModuleID);
                    return false;
                }

                foreach (var xmlSubmodule in xmlModule.Submodule)
                {
                    SubmoduleCatalog submoduleCatalog =
                        SubmoduleCatalogHelper.GetSubmoduleCatalogWithGsdName(gsdPath, xmlSubmodule.GSDRefID);
                    // Submodules without any IO address cannot break this rule, so they are
                    // skipped before any catalog is consulted.
                    if (xmlSubmodule.IOAddresses == null ||
                        !(xmlSubmodule.IOAddresses.Count > 0))
                    {
                        continue;
                    }

                    if (submoduleCatalog != null &&
                        submoduleCatalog.IOData.InputDataItems == null &&
                        submoduleCatalog.IOData.OutputDataItems == null)
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.XML,
                            LogSeverity.Error,
                            string.Empty,
                            "XML_NotIOAddressTypedModule",
                            xmlSubmodule.SubmoduleID);
                        return false;
                    }

                    // Virtual submodules of the module catalog that share the submodule's GsdId
                    // are checked next. Any one of them without input and output items fails the
                    // check.
                    if (moduleCatalog?.VirtualSubmoduleList != null)
                    {
                        foreach (var vsm in moduleCatalog.VirtualSubmoduleList.FindAll(sm =>
                            (string) sm.AttributeAccess.AttributeList["GsdId"] == xmlSubmodule.GSDRefID))
                        {
                            if (vsm.IOData.InputDataItems == null && vsm.IOData.OutputDataItems == null)
                            {
                                ConsistencyLogger.Log(
                                    ConsistencyType.XML,
                                    LogSeverity.Error,
                                    string.Empty,
                                    "XML_NotIOAddressTypedModule",
                                    xmlSubmodule.SubmoduleID);
                                return false;
                            }
                        }
                    }

                    // The device catalog is checked last, and only when it exists and has a
                    // virtual-submodule list, for the head-module case.
                    if (decentralDeviceCatalog?.VirtualSubmoduleList == null)
                    {
                        continue;
                    }

                    foreach (var vsm in decentralDeviceCatalog.VirtualSubmoduleList?.FindAll(sm =>
                        (string) sm.AttributeAccess.AttributeList["GsdId"] == xmlSubmodule.GSDRefID))
                    {
                        if (vsm.IOData.InputDataItems == null && vsm.IOData.OutputDataItems == null)
                        {
                            ConsistencyLogger.Log(
                                ConsistencyType.XML,
                                LogSeverity.Error,
                                string.Empty,
                                "XML_NotIOAddressTypedModule",
                                xmlSubmodule.SubmoduleID);
                            return false;
                        }
                    }
                }
            }

            return true;
        }
    }
}
