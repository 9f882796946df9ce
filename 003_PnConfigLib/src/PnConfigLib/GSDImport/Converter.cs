using System.Collections.Generic;
using System.IO;
using System.Linq;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.Gsd.Interpreter;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.GSDImport.ComponentConverters;
using PnConfigLib.GSDImport.Helper;
using PnConfigLib.Importer.GSDImport.Helper;

namespace PnConfigLib.GSDImport
{
    /// <summary>
    /// Fills the catalogue from the GSDML files the list of nodes names: each device with its
    /// interface and ports, and the modules and submodules of its file, keyed "fileName\ID".
    /// </summary>
    internal static class Converter
    {
        private static Gsd.Interpreter.Interpreter s_Interpreter;

        /// <summary>
        /// The GSDML file being converted.
        /// </summary>
        internal static string XmlFilePath { get; private set; }

        /// <summary>
        /// The primary-language text of the file being converted; empty when it has none.
        /// </summary>
        internal static string GetTextFromTextId(string textId)
        {
            return s_Interpreter?.GetText(textId) ?? string.Empty;
        }

        /// <summary>
        /// A GSDPath that is not rooted is found beside the list of nodes. A file that is missing
        /// or does not pass the schema check is logged as an error and gives false; a device
        /// whose GSDRefID the file lacks gets no entry.
        /// </summary>
        internal static bool ImportGSDMLs(ListOfNodes listOfNodes, ConsistencyManager consistencyManager, string listOfNodesPath)
        {
            bool imported = true;
            foreach (DecentralDeviceType device in listOfNodes.DecentralDevice ?? new List<DecentralDeviceType>())
            {
                string gsdPath = (device.GSDPath ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar);
                if (!Path.IsPathRooted(gsdPath) && !string.IsNullOrEmpty(listOfNodesPath))
                {
                    gsdPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(listOfNodesPath)), gsdPath);
                }

                if (!File.Exists(gsdPath))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_GSDMLExistence", device.GSDPath);
                    imported = false;
                    continue;
                }

                string deviceKey = CatalogHelper.GetGsdKeyByGsdPath(gsdPath, device.GSDRefID);
                if (Catalog.DeviceList.ContainsKey(deviceKey))
                {
                    continue;
                }

                string fileName = Path.GetFileName(gsdPath);
                var interpreter = new Gsd.Interpreter.Interpreter();
                if (!consistencyManager.ValidateGSDML(new GsdmlIntegrationTarget(new FileInfo(fileName.ToLowerInvariant())).Version, gsdPath)
                    || !interpreter.AssignGsd(gsdPath, ModelOptions.DeviceAndDapGsd, "en", false))
                {
                    imported = false;
                    continue;
                }

                s_Interpreter = interpreter;
                XmlFilePath = gsdPath;
                DeviceAccessPoint dap = interpreter.GetDeviceAccessPoint(device.GSDRefID);
                if (dap != null)
                {
                    Catalog.DeviceList[deviceKey] = ConvertDevice(dap, new DeviceObject(interpreter.GetDeviceInfo()), fileName);
                    foreach (Module module in interpreter.GetAllModules())
                    {
                        Catalog.ModuleList[CatalogHelper.GetGsdKeyByGsdName(fileName, module.GsdID)] = ConvertModule(module, new ModuleCatalog(), fileName);
                    }

                    foreach (VirtualSubmodule submodule in interpreter.GetAllVirtualSubmodules())
                    {
                        Catalog.SubmoduleList[CatalogHelper.GetGsdKeyByGsdName(fileName, submodule.GsdID)] = new SubmoduleConverter(submodule).Convert(fileName);
                    }
                }
            }

            return imported;
        }

        /// <summary>
        /// The access point converted as a module, with the device's slots, modules, physical
        /// subslots, interface and ports, and whether it may be shared by controllers.
        /// </summary>
        private static DecentralDeviceCatalog ConvertDevice(DeviceAccessPoint dap, DeviceObject deviceObject, string fileName)
        {
            var device = (DecentralDeviceCatalog)ConvertModule(dap, new DecentralDeviceCatalog(), fileName);
            device.AttributeAccess.AddAnyAttribute("PnIoSharedDeviceSupported", dap.IsSharedDeviceSupported);
            new RackConverter(dap).Convert(device);
            foreach (Module module in dap.Modules)
            {
                device.PluggableModuleList[module.GsdID] = dap.GetModulePlugData(module.GsdID);
            }

            device.PhysicalSubslotList.AddRange(dap.PhysicalSubslots?.Cast<uint>() ?? new uint[0]);
            InterfaceSubmodule interfaceSubmodule = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule)?.Cast<InterfaceSubmodule>().FirstOrDefault();
            device.Interface = new InterfaceSubmoduleConverter(dap, interfaceSubmodule, deviceObject).Convert(fileName);
            device.Interface.PortList.AddRange(device.SystemDefinedPorts.Values);
            device.SystemDefinedSubmoduleList.AddRange(new[] { SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule, SystemDefinedSubmoduleTypes.AnyPortSubmodule }
                .SelectMany(type => dap.GetSystemDefinedSubmodules(type)?.Cast<SystemDefinedSubmoduleObject>() ?? new SystemDefinedSubmoduleObject[0]));

            return device;
        }

        /// <summary>
        /// Converts the module and hands the subslot layout the conversion collected on to the
        /// entry given, with the attributes of the conversion: its virtual submodules (in their
        /// subslots), its pluggable submodules and ports with their subslots, and its
        /// system-defined ports by subslot.
        /// </summary>
        private static ModuleCatalog ConvertModule(Module gsdModule, ModuleCatalog module, string fileName)
        {
            var converter = new ModuleConverter(gsdModule);
            ModuleCatalog converted = converter.Convert(fileName);
            foreach (KeyValuePair<string, object> attribute in converted.AttributeAccess.AttributeList)
            {
                module.AttributeAccess.AddAnyAttribute(attribute.Key, attribute.Value);
            }

            module.AvailableSubSlots = converted.AvailableSubSlots;
            SubslotHelper subslots = converter.SubslotHelper;
            foreach (KeyValuePair<string, VirtualSubmodule> submodule in subslots.VirtualSubmodules)
            {
                // in the first subslot its plug data fixes it in
                SubmoduleCatalog virtualSubmodule = new SubmoduleConverter(submodule.Value).Convert(fileName);
                uint[] fixedIn = subslots.VirtualSubmodulePlugData.GetValueOrDefault(submodule.Key)?.FixedInSlots;
                if (fixedIn != null && fixedIn.Length > 0)
                {
                    virtualSubmodule.AttributeAccess.AddAnyAttribute("PnSubslotNumber", (int)fixedIn[0]);
                }

                module.VirtualSubmoduleList.Add(virtualSubmodule);
            }

            foreach (KeyValuePair<string, ModulePlugData> plugData in subslots.PhysicalSubmodulePlugData)
            {
                module.PluggableSubmoduleList[plugData.Key] = plugData.Value;
            }

            foreach (PortSubmodule port in s_Interpreter.GetAllPluggablePorts())
            {
                ModulePlugData plugData = gsdModule.GetSubmodulePlugData(port.GsdID);
                if (plugData != null)
                {
                    module.PluggableSubmoduleList[port.GsdID] = plugData;
                    module.PluggablePorts[port.GsdID] = new PortSubmoduleConverter(port).Convert(fileName);
                }
            }

            foreach (PortSubmodule port in subslots.SystemDefinedSubmodules.OfType<PortSubmodule>())
            {
                module.SystemDefinedPorts[port.SubslotNumber] = new PortSubmoduleConverter(port).Convert(fileName);
            }

            return module;
        }
    }
}
