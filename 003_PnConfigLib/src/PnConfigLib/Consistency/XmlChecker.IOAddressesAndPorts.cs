/*
 * Validates the IO addresses and ports of a loaded configuration against GSD catalog data, logging
 * problems through ConsistencyLogger and returning false at the first failure. CheckIOAddresses
 * walks the decentral devices of the list of nodes and derives an end address for each module and
 * submodule IO address from the catalog's InAddressRange or OutAddressRange. It groups these
 * ranges by IO system, where a shared device's part goes to the IO system of the central device
 * that lists it, and then checks the ranges for exceeding the maximum and for collisions.
 * CheckPort rebuilds each decentral device with its interface, modules and submodules from the
 * catalogs. It then validates port GSD IDs and subslot numbers through the device and module
 * validators, which share HasPluggableSubmoduleValidSubslotNr, before a final port consistency
 * check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.Importer.GSDImport.Helper;
using PnConfigLib.PnProjectManager;
using AttributeValues = PnConfigLib.HWCNBL.Constants.AttributeValues;
using Module = PnConfigLib.DataModel.PCLObjects.Module;

namespace PnConfigLib.Consistency
{
    /// <summary>
    /// This class performs the consistency check of the configuration file, which is
    /// related to the load operation.
    /// </summary>
    internal partial class XmlChecker
    {
        #region private methods

        /// <summary>
        /// This method does a check on the IOaddresses.
        /// </summary>
        /// <param name="configuration">This parameter contains the configuration from the xml file.</param>
        /// <param name="listOfNodes">This parameter contains a list of GSDML paths, which is needed for the search for
        /// the input and output addresses.</param>
        /// <returns> Returns true if the check is successful, else false.</returns>
        private bool CheckIOAddresses(Configuration configuration,ListOfNodes listOfNodes)
        {

            // Collects the IDs of every IO system under every subnet; each becomes a key of the
            // per-system address tables below, and any IO system an address is later filed under
            // must be one of them, otherwise the dictionary lookup throws KeyNotFoundException.
            List<string> ioSystems = new List<string>();

            configuration.Subnet.ForEach(w => w.IOSystem.ForEach(d => ioSystems.Add(d.IOSystemID)));


            // Maps each central device's ref ID to the IO system of its interface, so shared
            // modules can be routed to the owning controller's IO system; Add throws
            // ArgumentException if two central devices share a ref ID.
            var centralDeviceIOSystem = new Dictionary<string, string>();
            // Per IO system and direction, the start and end lists are parallel: entry i of the
            // start list and entry i of the end list describe the same range, so both are always
            // appended together.
            var startIoAddressesForInput = new Dictionary<string, List<uint>>();
            var startIoAddressesForOutput = new Dictionary<string, List<uint>>();
            var endIoAddressesForInput = new Dictionary<string, List<uint>>();
            var endIoAddressesForOutput = new Dictionary<string, List<uint>>();
            // One flag per address from 0 to s_MaximumIOAddress inclusive (hence the + 1) for each
            // IO system and direction, set to true in the loop below before any range is passed to
            // FillAvailableIOAddress.
            var availableIoAddressesForInput = new Dictionary<string, bool[]>();
            var availableIoAddressesForOutput = new Dictionary<string, bool[]>();

            configuration.Devices.CentralDevice.ForEach(w => centralDeviceIOSystem.Add(w.DeviceRefID, w.CentralDeviceInterface.EthernetAddresses.IOSystemRefID));


            foreach (var ioSystem in ioSystems)
            {
                startIoAddressesForInput[ioSystem] = new List<uint>();
                startIoAddressesForOutput[ioSystem] = new List<uint>();
                endIoAddressesForInput[ioSystem] = new List<uint>();
                endIoAddressesForOutput[ioSystem] = new List<uint>();
                availableIoAddressesForInput[ioSystem] = new bool[s_MaximumIOAddress + 1];
                availableIoAddressesForOutput[ioSystem] = new bool[s_MaximumIOAddress + 1];
                for (int i = 0; i < availableIoAddressesForInput[ioSystem].Length; i++)
                {
                    availableIoAddressesForInput[ioSystem][i] = true;
                    availableIoAddressesForOutput[ioSystem][i] = true;
                }
            }

            // Iterates the list of nodes rather than the configuration, so only devices present in
            // both are checked; SingleOrDefault throws if the configuration holds the same device
            // ref ID twice.
            foreach (ConfigReader.ListOfNodes.DecentralDeviceType lonDecentralDevice in listOfNodes.DecentralDevice)
            {
                var decentralDevice = configuration.Devices.DecentralDevice.SingleOrDefault(e => e.DeviceRefID == lonDecentralDevice.DeviceID);
                // A device with neither an IO system reference nor shared-device entries belongs
                // to no IO system, so its addresses are not checked at all.
                if ((null == decentralDevice) || ((null == decentralDevice.DecentralDeviceInterface.EthernetAddresses.IOSystemRefID) && (0 >= decentralDevice.SharedDevice.Count)))
                {
                    continue;
                }

                // For a shared device the IO system is not taken from its own interface; it starts
                // empty and is set per module or submodule from the central device whose
                // SharedModule entry lists it.
                var isShared = (null != decentralDevice.SharedDevice) && (decentralDevice.SharedDevice.Count > 0);
                var currentIoSystemRefId = isShared ? string.Empty : decentralDevice.DecentralDeviceInterface.EthernetAddresses.IOSystemRefID;

                foreach (var module in decentralDevice.Module)
                {
                    // True for every module of an unshared device; for a shared device only when
                    // some SharedDevice entry lists this module ID, otherwise the module's own
                    // addresses are skipped below while its submodules are still judged on their
                    // own.
                    var isModuleOrSubmoduleSharedWithCentralDevice = !isShared ||
                                                                      decentralDevice.SharedDevice.Exists(w => w.SharedModule.Exists(d => d.ModuleRefID == module.ModuleID));
                    if (isModuleOrSubmoduleSharedWithCentralDevice && isShared)
                    {
                        // Find takes the first SharedDevice entry that lists the module, so if
                        // several central devices list it, the first one's IO system is used; its
                        // DeviceRefID must be a central device collected above.
                        currentIoSystemRefId = centralDeviceIOSystem[decentralDevice.SharedDevice.Find(w => w.SharedModule.Exists(d => d.ModuleRefID == module.ModuleID)).DeviceRefID];
                    }
                    #region IOAddress of module
                    foreach (var ioAddress in module.IOAddresses)
                    {
                        if (!isModuleOrSubmoduleSharedWithCentralDevice)
                        {
                            continue;
                        }
                        // Starts at 0, so the += below acts as a plain assignment of the computed
                        // end address.
                        uint endIoAddress = 0;
                        // Only an address object of exactly type ModuleTypeInputAddresses counts
                        // as input; any other object is cast to ModuleTypeOutputAddresses in the
                        // else branch.
                        var isIoAddressInput = ioAddress.GetType() == typeof(ModuleTypeInputAddresses);

                        PclCatalogObject pclCatalogObject = null;

                        // The module catalog is looked up by GSD path and the module's GSD ref ID;
                        // when that fails the node's device catalog is used instead, so a module
                        // entry referring to the device itself can still find a range.
                        ModuleCatalog moduleCatalog = ModuleCatalogHelper.GetModuleCatalogWithGsdPath(lonDecentralDevice.GSDPath, module.GSDRefID);
                        List<SubmoduleCatalog> virtualSubmoduleList = null;

                        if (moduleCatalog != null)
                        {
                            pclCatalogObject = moduleCatalog;
                            virtualSubmoduleList = moduleCatalog.VirtualSubmoduleList;
                        }
                        else
                        {
                            DecentralDeviceCatalog decentralDeviceCatalog = DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(lonDecentralDevice.GSDPath, lonDecentralDevice.GSDRefID);
                            if (decentralDeviceCatalog != null)
                            {
                                pclCatalogObject = decentralDeviceCatalog;
                                virtualSubmoduleList = decentralDeviceCatalog.VirtualSubmoduleList;
                            }
                        }

                        if (isIoAddressInput)
                        {
                            var startAddress = ((ModuleTypeInputAddresses)ioAddress).StartAddress;
                            if (null != pclCatalogObject &&
                                 pclCatalogObject.AttributeAccess.AttributeList.ContainsKey("InAddressRange"))
                            {
                                // The catalog object's own InAddressRange takes precedence; worked
                                // example: start 100 with InAddressRange 4 gives 4 + 100 - 1 =
                                // 103, covering addresses 100 to 103. Convert.ToUInt32 with the
                                // invariant culture throws if the value cannot be read as a uint.
                                endIoAddress += Convert.ToUInt32(pclCatalogObject.AttributeAccess.AttributeList["InAddressRange"], CultureInfo.InvariantCulture) + startAddress - 1;
                            }


                            else if (null != virtualSubmoduleList &&
                                 virtualSubmoduleList.FindAll(w => w.AttributeAccess.AttributeList.ContainsKey("InAddressRange")).Count == 1)
                            {
                                // Used only when exactly one virtual submodule declares
                                // InAddressRange; with none or several the range is ambiguous and
                                // the branch below reports the address type as missing.
                                endIoAddress += Convert.ToUInt32(virtualSubmoduleList.Find(w => w.AttributeAccess.AttributeList.ContainsKey("InAddressRange")).AttributeAccess.AttributeList["InAddressRange"], CultureInfo.InvariantCulture) + startAddress - 1;
                            }
                            else
                            {
                                // Without a range the whole check fails at once and no later
                                // device is examined.
                                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_TypeOfIOAddressNotExist",
                                    AttributeValues.IoTypes.Input, module.ModuleID);
                                return false;
                            }

                            // Start, end and flag array are all filed under the IO system chosen
                            // for this module, which for a shared device is the central device's
                            // IO system.
                            startIoAddressesForInput[currentIoSystemRefId].Add(startAddress);
                            endIoAddressesForInput[currentIoSystemRefId].Add(endIoAddress);
                            FillAvailableIOAddress(startAddress, endIoAddress, availableIoAddressesForInput[currentIoSystemRefId]);
                        }
                        else
                        {
                            // Mirrors the input branch with OutAddressRange: catalog object first,
                            // then exactly one virtual submodule, otherwise an error naming the
                            // output type.
                            var startAddress = ((ModuleTypeOutputAddresses)ioAddress).StartAddress;

                            if (null != pclCatalogObject &&
                                pclCatalogObject.AttributeAccess.AttributeList.ContainsKey("OutAddressRange"))
                            {
                                endIoAddress += Convert.ToUInt32(pclCatalogObject.AttributeAccess.AttributeList["OutAddressRange"], CultureInfo.InvariantCulture) + startAddress - 1;
                            }


                            else if (null != virtualSubmoduleList &&
                                 virtualSubmoduleList.FindAll(w => w.AttributeAccess.AttributeList.ContainsKey("OutAddressRange")).Count == 1)
                            {
                                endIoAddress += Convert.ToUInt32(virtualSubmoduleList.Find(w => w.AttributeAccess.AttributeList.ContainsKey("OutAddressRange")).AttributeAccess.AttributeList["OutAddressRange"], CultureInfo.InvariantCulture) + startAddress - 1;
                            }
                            else
                            {
                                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_TypeOfIOAddressNotExist",
                                    AttributeValues.IoTypes.Output.ToString(), module.ModuleID);
                                return false;
                            }
                            startIoAddressesForOutput[currentIoSystemRefId].Add(startAddress);
                            endIoAddressesForOutput[currentIoSystemRefId].Add(endIoAddress);
                            FillAvailableIOAddress(startAddress, endIoAddress, availableIoAddressesForOutput[currentIoSystemRefId]);
                        }
                    }
                    #endregion
                    #region IOAddress of Submodule
                    foreach (var submodule in module.Submodule)
                    {
                        #region isSubmoduleOfModuleSharedWithCentralDevice

                        // A submodule of a shared device is checked when some SharedModule entry
                        // refers either to its module or to the device itself and lists this
                        // submodule ID in SharedSubmodule; this is decided independently of
                        // whether the module is shared.
                        var isSubmoduleOfModuleSharedWithCentralDevice = !isShared ||
                                                                         decentralDevice.SharedDevice.Exists(
                                                                             w =>
                                                                                 w.SharedModule.Exists(
                                                                                     d =>
                                                                                         (d.ModuleRefID ==
                                                                                          module.ModuleID ||
                                                                                          d.ModuleRefID ==
                                                                                          decentralDevice.DeviceRefID) &&
                                                                                         d.SharedSubmodule
                                                                                             .Exists(s =>
                                                                                                 s.SubmoduleRefID ==
                                                                                                 submodule.SubmoduleID)));
                        #endregion
                        if (isSubmoduleOfModuleSharedWithCentralDevice && isShared)
                        {
                            // Same first-match rule as for modules, applied with the submodule
                            // criteria, so a shared submodule can land in a different IO system
                            // than its module.
                            currentIoSystemRefId =
                                centralDeviceIOSystem[
                                    decentralDevice.SharedDevice.Find(
                                        w =>
                                            w.SharedModule.Exists(
                                                d =>
                                                    (d.ModuleRefID == module.ModuleID ||
                                                     d.ModuleRefID == decentralDevice.DeviceRefID) &&
                                                    d.SharedSubmodule.Exists(s => s.SubmoduleRefID == submodule.SubmoduleID)))
                                        .DeviceRefID];
                        }
                        foreach (var ioAddress in submodule.IOAddresses)
                        {
                            uint endIoAddress = 0;

                            var isIoAddressInput = ioAddress.GetType() == typeof(ModuleTypeInputAddresses);
                            // Submodules have no fallback to the module or virtual submodules, so
                            // only the submodule catalog's own range attribute counts, and the
                            // lookup must resolve to a catalog.
                            var submoduleCatalog = SubmoduleCatalogHelper.GetSubmoduleCatalogWithGsdPath(lonDecentralDevice.GSDPath, submodule.GSDRefID);
                            // Unshared submodules of a shared device fall through both branches,
                            // so their addresses are neither recorded nor range-checked.
                            if (isSubmoduleOfModuleSharedWithCentralDevice && isIoAddressInput)
                            {
                                var startAddress = ((ModuleTypeInputAddresses)ioAddress).StartAddress;

                                if (submoduleCatalog.AttributeAccess.AttributeList.ContainsKey("InAddressRange"))
                                {
                                    // Worked example: start 20 with InAddressRange 2 gives end 21,
                                    // so the submodule occupies addresses 20 and 21.
                                    endIoAddress += Convert.ToUInt32(submoduleCatalog.AttributeAccess.AttributeList["InAddressRange"], CultureInfo.InvariantCulture) + startAddress - 1;
                                }
                                else
                                {
                                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_TypeOfIOAddressNotExist",
                                        AttributeValues.IoTypes.Input.ToString(), submodule.SubmoduleID);
                                    return false;
                                }
                                // Appended in step with the end list so the collision check can
                                // pair each start with its end.
                                startIoAddressesForInput[currentIoSystemRefId].Add(startAddress);
                                endIoAddressesForInput[currentIoSystemRefId].Add(endIoAddress);
                                FillAvailableIOAddress(startAddress, endIoAddress, availableIoAddressesForInput[currentIoSystemRefId]);

                            }
                            else if (isSubmoduleOfModuleSharedWithCentralDevice)
                            {
                                //Ausgabe
                                var startAddress = ((ModuleTypeOutputAddresses)ioAddress).StartAddress;

                                // Output counterpart of the submodule input branch, requiring
                                // OutAddressRange on the submodule catalog.
                                if (submoduleCatalog.AttributeAccess.AttributeList.ContainsKey("OutAddressRange"))
                                {
                                    endIoAddress += Convert.ToUInt32(submoduleCatalog.AttributeAccess.AttributeList["OutAddressRange"], CultureInfo.InvariantCulture) + startAddress - 1;
                                }
                                else
                                {
                                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_TypeOfIOAddressNotExist",
                                        AttributeValues.IoTypes.Output.ToString(), submodule.SubmoduleID);
                                    return false;
                                }
                                startIoAddressesForOutput[currentIoSystemRefId].Add(startAddress);
                                endIoAddressesForOutput[currentIoSystemRefId].Add(endIoAddress);
                                FillAvailableIOAddress(startAddress, endIoAddress, availableIoAddressesForOutput[currentIoSystemRefId]);
                            }

                        }
                    }
                    #endregion
                }
            }

            // Runs only after every device has been collected; each of the four dictionaries is
            // wrapped in its own InputOutputAddressMap and checked separately, and the chain stops
            // at the first that reports an exceeded address, which has already been logged.
            if (!CheckIOAddressExceeded(new InputOutputAddressMap(startIoAddressesForInput)) ||
                !CheckIOAddressExceeded(new InputOutputAddressMap(endIoAddressesForInput)) ||
                !CheckIOAddressExceeded(new InputOutputAddressMap(startIoAddressesForOutput)) ||
                !CheckIOAddressExceeded(new InputOutputAddressMap(endIoAddressesForOutput)))
            {
                return false;
            }
            // Collisions are checked per IO system, so equal ranges in different IO systems do not
            // conflict; inputs are checked before outputs and the first collision ends the check.
            foreach (var ioSystem in ioSystems)
            {
                // Receives the parallel start and end lists; a result with at least two entries is
                // treated as a collision, and its first two values go into the log message
                // together with the IO system ID.
                List<uint> addressCollision = CheckConsistencyFromIOAddress(startIoAddressesForInput[ioSystem], endIoAddressesForInput[ioSystem]);

                if (addressCollision.Count > 1)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_CollisionInIOAddress",
                        AttributeValues.IoTypes.Input, addressCollision[0], addressCollision[1], ioSystem);

                    return false;
                }

                addressCollision = CheckConsistencyFromIOAddress(startIoAddressesForOutput[ioSystem], endIoAddressesForOutput[ioSystem]);

                if (addressCollision.Count > 1)
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_CollisionInIOAddress",
                        AttributeValues.IoTypes.Output, addressCollision[0], addressCollision[1], ioSystem);
                    return false;
                }
            }
            // Reached only when every range had a catalog size, none exceeded the maximum and no
            // IO system had an input or output collision.
            return true;
        }

        /// <summary>
        /// This function checks whether there is an exceeds of the IO Address.
        /// </summary>
        /// <param name="inputOutputAddressMap">This parameter contains all addresses of the input and output.</param>
        /// <returns>True if the maximum input address was not exceeded otherwise false.</returns>
        private static bool CheckIOAddressExceeded(InputOutputAddressMap inputOutputAddressMap)
        {
            // Only the map's StartIOAddressesForOutput is read; each address in each list is
            // compared with s_MaximumIOAddress, the first one above it logs
            // XML_IOAddressRangeExceeded and returns false, and an empty map returns true.
            foreach (var ioAddresses in inputOutputAddressMap.StartIOAddressesForOutput)
            {
                foreach (var ioAddress in ioAddresses.Value)
                {
                    if (ioAddress <= s_MaximumIOAddress)
                    {
                        continue;
                    }
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_IOAddressRangeExceeded");
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// This method does a check on the ports.
        /// </summary>
        /// <param name="configuration">This parameter contains the configuration from the xml file.</param>
        /// <param name="listOfNodes">This parameter contains a list of GSDML paths, which is needed for the search for
        /// the port and module gsd ids and subslotnumbers.</param>
        /// <returns> Returns true if the check is successful, else false.</returns>
        private bool CheckPort(Configuration configuration, ListOfNodes listOfNodes)
        {
            // A single IOAddressManager is created for all devices and passed by ref to
            // FillModuleValues, so whatever it holds after one device is still present when the
            // next device is filled.
            IOAddressManager ioAddressManager = new IOAddressManager();

            foreach (ConfigReader.Configuration.DecentralDeviceType decentralDevice in configuration.Devices.DecentralDevice)
            {
                // The node entry for the device's ref ID is expected to exist; Path.GetFileName
                // drops the directories, and the catalogs below are resolved by GSD file name, not
                // full path.
                ConfigReader.ListOfNodes.DecentralDeviceType lonDecentralDevice = ProjectManagerUtilities.GetDecentralDeviceFromListOfNodes(listOfNodes, decentralDevice.DeviceRefID);

                string gsdFileName = Path.GetFileName(lonDecentralDevice.GSDPath);
                DecentralDeviceCatalog decentralDeviceCatalog = DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdName(gsdFileName, lonDecentralDevice.GSDRefID);

                // Builds an in-memory device whose catalog is the device catalog and whose single
                // interface uses the catalog's Interface entry.
                DecentralDevice pclDecentralDevice = pclDecentralDevice = new DecentralDevice(decentralDevice.DeviceRefID);

                pclDecentralDevice.PCLCatalogObject = decentralDeviceCatalog;

                Interface pclInterface = new Interface(decentralDevice.DecentralDeviceInterface.InterfaceRefID);
                pclInterface.PCLCatalogObject = decentralDeviceCatalog.Interface;

                pclDecentralDevice.AddInterface(pclInterface);

                // Fill plugged port list
                Dictionary<int, PortCatalog> pluggedPorts = ConfigureManager.FillPortCatalogValues(decentralDeviceCatalog, gsdFileName);

                // Fill module catalogs
                ConfigureManager.FillModuleValues(decentralDevice, decentralDeviceCatalog, gsdFileName, ref ioAddressManager);

                // A null module list adds no modules; the validators below handle that case as
                // well.
                if (decentralDevice.Module != null)
                {
                    // Modules with an empty GSD ref ID or the device's own GSD ref ID are skipped,
                    // so an entry that refers to the device itself is not rebuilt as a module.
                    foreach (ModuleType moduleType in decentralDevice.Module.Where(m => !string.IsNullOrEmpty(m.GSDRefID)
                    && m.GSDRefID != lonDecentralDevice.GSDRefID))
                    {
                        Module pclModule = new Module(moduleType.ModuleID);
                        // The module catalog is used without a null check below, so each selected
                        // module's GSD ref ID must resolve in the GSD file.
                        ModuleCatalog moduleCatalog = ModuleCatalogHelper.GetModuleCatalogWithGsdName(gsdFileName, moduleType.GSDRefID);

                        pclModule.PCLCatalogObject = moduleCatalog;
                        pclDecentralDevice.AddModule(pclModule);

                        foreach (SubmoduleCatalog virtualSubmodule in moduleCatalog.VirtualSubmoduleList)
                        {
                            AttributeAccessCode attributeErrorCode = new AttributeAccessCode();

                            // Each virtual submodule gets its subslot number from the
                            // PnSubslotNumber attribute, with 1 as the default when the attribute
                            // is absent.
                            uint slotNumber = virtualSubmodule.AttributeAccess.GetAnyAttribute<uint>("PnSubslotNumber", attributeErrorCode, 1);
                            Submodule submodule = new Submodule(virtualSubmodule, (int)slotNumber);
                            pclModule.AddSubmodule(submodule, isVirtualSubmodule: true);
                        }

                        foreach (ModuleTypeSubmodule moduleTypeSubmodule in moduleType.Submodule)
                        {
                            SubmoduleCatalog submoduleCatalog = SubmoduleCatalogHelper.GetSubmoduleCatalogWithGsdName(gsdFileName, moduleTypeSubmodule.GSDRefID);
                            // Configured submodules are added with subslot -1 instead of a number
                            // read from the catalog, and flagged as not virtual.
                            Submodule submodule = new Submodule(submoduleCatalog, -1);
                            pclModule.AddSubmodule(submodule, isVirtualSubmodule: false);
                        }
                    }
                }

                // GSD IDs and subslot numbers are validated first so an unknown port GSD ID is
                // reported with its own message; the first failing device ends the whole check.
                if (!ArePortGsdIdAndSubslotNumbersValid(decentralDevice, decentralDeviceCatalog, gsdFileName))
                {
                    return false;
                }

                // The system-defined ports are copied into a SortedList, so they are passed
                // ordered by their uint key while the catalog's own collection stays unchanged.
                if (!FillXmlPortsAndCheckConsistency(pluggedPorts, decentralDevice.DecentralDeviceInterface.AdvancedOptions.Ports,
                    decentralDeviceCatalog.PhysicalSubslotList, new SortedList<uint, PortCatalog>(decentralDeviceCatalog.SystemDefinedPorts)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check if the gsd ids and subslot numbers of the device and modules are valid.
        /// </summary>
        /// <param name="xmlDecentralDevice">This parameter contains the decentral device information.</param>
        /// <param name="decentralDeviceCatalog">This parameter contains the decentral catalog information.</param>
        /// <param name="gsdFileName">This parameter is the gsd file name which is needed for the gsd manager.</param>
        /// <returns>True, if all gsd ids and subslot numbers of the device and modules are valid, otherwise false.</returns>
        private bool ArePortGsdIdAndSubslotNumbersValid(ConfigReader.Configuration.DecentralDeviceType xmlDecentralDevice, DecentralDeviceCatalog decentralDeviceCatalog, string gsdFileName)
        {
            // Device ports are checked first; a failure there skips all module checks.
            if (!IsDevicePortGsdIdAndSubslotNumberValid(xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.Ports, decentralDeviceCatalog, xmlDecentralDevice.DeviceRefID))
            {
                return false;
            }
            if (xmlDecentralDevice.Module == null)
            {
                // No module, no check needed
                return true;
            }
            foreach (ModuleType xmlModule in xmlDecentralDevice.Module)
            {
                // A module whose GSD ref ID has no module catalog is skipped rather than treated
                // as an error.
                ModuleCatalog moduleCatalog = ModuleCatalogHelper.GetModuleCatalogWithGsdName(gsdFileName, xmlModule.GSDRefID);

                if (moduleCatalog == null)
                {
                    continue;
                }
                if (!IsModulePortGsdIdAndSubslotNumberValid(xmlModule.Port, moduleCatalog, xmlDecentralDevice.DeviceRefID))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if the gsd ids and subslotnumbers of the device port are valid.
        /// </summary>
        /// <param name="xmlPorts">This parameter contains the ports information.</param>
        /// <param name="deviceCatalog">This parameter contains the decentral catalog information.</param>
        /// <param name="deviceId">This parameter contains a id which is only used if an error message occurs.</param>
        /// <returns>True, if all gsd ids and subslot numbers from the device ports are valid, otherwise false.</returns>
        private bool IsDevicePortGsdIdAndSubslotNumberValid(IEnumerable<PortType> xmlPorts, DecentralDeviceCatalog deviceCatalog,
            string deviceId)
        {
            // Ports without a GSD ref ID are skipped entirely, since nothing can be matched
            // against the catalog.
            foreach (var xmlPort in xmlPorts)
            {
                if (string.IsNullOrEmpty(xmlPort.GSDRefID))
                {
                    continue;
                }

                // A port GSD ID is known when it is a key of the pluggable submodule list or
                // equals the GsdID of some system-defined submodule; otherwise
                // XML_NotValidPortGsdId is logged.
                if (!deviceCatalog.PluggableSubmoduleList.ContainsKey(xmlPort.GSDRefID) &&
                    deviceCatalog.SystemDefinedSubmoduleList.All(sysDef => sysDef.GsdID != xmlPort.GSDRefID))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty,
                        "XML_NotValidPortGsdId", xmlPort.GSDRefID, deviceId);
                    return false;
                }
                // Without an explicit subslot number only the GSD ID is validated.
                if (!xmlPort.SubslotNumberSpecified)
                {
                    continue;
                }
                // Defaults to true so a GSD ID that is only system-defined passes this part and is
                // judged by the system-defined test alone.
                bool isPluggableSubmodule = true;
                if (deviceCatalog.PluggableSubmoduleList.ContainsKey(xmlPort.GSDRefID))
                {
                    // The device's physical subslot list is passed, so fixed or used slot
                    // relations also accept any physical subslot of the device.
                    isPluggableSubmodule = HasPluggableSubmoduleValidSubslotNr(deviceCatalog.PluggableSubmoduleList[xmlPort.GSDRefID],
                        deviceCatalog.PhysicalSubslotList, xmlPort.SubslotNumber);
                }
                // True when a system-defined submodule with this GSD ID sits at another subslot;
                // e.g. catalog subslot 5 and port subslot 6 make this true and the port fails,
                // while port subslot 5 passes.
                bool isSystemDefinedSubmodule = deviceCatalog.SystemDefinedSubmoduleList.Any(
                    sysDef => sysDef.GsdID == xmlPort.GSDRefID &&
                    sysDef.SubslotNumber != xmlPort.SubslotNumber);

                // Both conditions must hold; otherwise XML_NotValidPortSubslotNumber is logged
                // with the subslot, device and GSD ID.
                if (isPluggableSubmodule && !isSystemDefinedSubmodule)
                {
                    continue;
                }
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_NotValidPortSubslotNumber", xmlPort.SubslotNumber, deviceId, xmlPort.GSDRefID);

                return false;
            }
            return true;
        }

        /// <summary>
        /// Check if the gsd ids and subslotnumbers of the module ports are valid.
        /// </summary>
        /// <param name="xmlPorts">This parameter contains the ports information.</param>
        /// <param name="moduleCatalog">This parameter contains the module catalog information.</param>
        /// <param name="deviceId">This parameter contains a id which is only used if an error message occurs.</param>
        /// <returns>True, if all gsd ids and subslot numbers from the module ports are valid, otherwise false.</returns>
        private bool IsModulePortGsdIdAndSubslotNumberValid(IEnumerable<PortType> xmlPorts, ModuleCatalog moduleCatalog,
           string deviceId)
        {
            foreach (PortType xmlPort in xmlPorts)
            {
                if (string.IsNullOrEmpty(xmlPort.GSDRefID))
                {
                    continue;
                }

                // Same known-ID rule as for device ports, except that a module's system-defined
                // ports come from SystemDefinedPorts.
                if (!moduleCatalog.PluggableSubmoduleList.ContainsKey(xmlPort.GSDRefID) &&
                    moduleCatalog.SystemDefinedPorts.Values.All(sysDef => sysDef.GsdId != xmlPort.GSDRefID))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_NotValidPortGsdId", xmlPort.GSDRefID, deviceId);
                    return false;
                }

                if (!xmlPort.SubslotNumberSpecified)
                {
                    continue;
                }

                bool isPluggableSubmodule = true;
                if (moduleCatalog.PluggableSubmoduleList.ContainsKey(xmlPort.GSDRefID))
                {
                    // Null is passed for the physical subslot list, so for module ports fixed and
                    // used slot relations accept only the subslots they list themselves.
                    isPluggableSubmodule = HasPluggableSubmoduleValidSubslotNr(moduleCatalog.PluggableSubmoduleList[xmlPort.GSDRefID], null,
                        xmlPort.SubslotNumber);
                }
                // SystemDefinedPorts is keyed by subslot number, so the port fails when a
                // system-defined port with the same GSD ID is keyed by a different subslot.
                bool isSystemDefinedSubmodule = moduleCatalog.SystemDefinedPorts.Any(sysDef =>
                            sysDef.Value.GsdId == xmlPort.GSDRefID &&
                            xmlPort.SubslotNumber != sysDef.Key);

                if (isPluggableSubmodule && !isSystemDefinedSubmodule)
                {
                    continue;
                }

                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_NotValidPortSubslotNumber", xmlPort.SubslotNumber, deviceId, xmlPort.GSDRefID);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Is pluggable submodule subslot number valid?
        /// </summary>
        /// <param name="pluggableSubmoduleSlotRelation">The <see cref="ModulePlugData"/> of the pluggable submodule.</param>
        /// <param name="pyhsicalSubSlotList">The list of physical subslots of the parent module.</param>
        /// <param name="subslotNr">The subslot number.</param>
        /// <returns>True if the pluggable submodule is plugged in a valid subslot, otherwise false.</returns>
        private static bool HasPluggableSubmoduleValidSubslotNr(ModulePlugData pluggableSubmoduleSlotRelation, ICollection<uint> pyhsicalSubSlotList, uint subslotNr)
        {
            // Starts as true so a relation with no allowed, fixed or used slot list accepts any
            // subslot.
            bool isPluggableSubmoduleValid = true;
            // Only the first non-null list is consulted, in the order allowed, fixed, used; e.g.
            // AllowedInSlots {2, 3} with subslot 4 gives false even if FixedInSlots or the
            // physical list contains 4.
            if (null != pluggableSubmoduleSlotRelation.AllowedInSlots)
            {
                // OfType<uint> keeps only elements that are uint, so entries stored as any other
                // type never match.
                isPluggableSubmoduleValid =
                    pluggableSubmoduleSlotRelation.AllowedInSlots.OfType<uint>().Contains(subslotNr);

            }
            else if (null != pluggableSubmoduleSlotRelation.FixedInSlots)
            {
                // Fixed slots also accept any subslot in the physical subslot list when one is
                // supplied; with null only the fixed list counts.
                isPluggableSubmoduleValid =
                    pluggableSubmoduleSlotRelation.FixedInSlots.OfType<uint>().Contains(subslotNr) ||
                    (pyhsicalSubSlotList != null && pyhsicalSubSlotList.Contains(subslotNr));
            }
            else if (null != pluggableSubmoduleSlotRelation.UsedInSlots)
            {
                // Used slots follow the same rule as fixed slots, including the physical subslot
                // fallback.
                isPluggableSubmoduleValid =
                    pluggableSubmoduleSlotRelation.UsedInSlots.OfType<uint>().Contains(subslotNr) ||
                    (pyhsicalSubSlotList != null && pyhsicalSubSlotList.Contains(subslotNr));

            }
            return isPluggableSubmoduleValid;
        }
        #endregion
    }
}
