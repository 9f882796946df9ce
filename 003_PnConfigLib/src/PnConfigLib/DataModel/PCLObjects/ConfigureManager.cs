using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.LAddresses;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Net;
using PnConfigLib.HWCNBL.NodeBL;
using PnConfigLib.HWCNBL.PNInterface;
using PnConfigLib.HWCNBL.PortBL;
using PnConfigLib.HWCNBL.DomainManagement;
using PnConfigLib.HWCNBL.Utilities.Network;
using PnConfigLib.Importer.GSDImport.Helper;
using PnConfigLib.PnProjectManager;
using LonDecentralDevice = PnConfigLib.ConfigReader.ListOfNodes.DecentralDeviceType;
using ListOfNodes = PnConfigLib.ConfigReader.ListOfNodes.ListOfNodes;
using PclSubnet = PnConfigLib.DataModel.PCLObjects.Subnet;

namespace PnConfigLib.DataModel.PCLObjects
{
    /// <summary>
    /// Builds the project objects of a run from the input model and the catalogue, and attaches
    /// their business logic to them.
    /// </summary>
    internal partial class ConfigureManager
    {
        private readonly Project m_Project;
        private readonly Configuration m_Configuration;
        private readonly ListOfNodes m_ListOfNodes;
        private readonly Topology m_Topology;
        private readonly Dictionary<string, PclSubnet> m_Subnets = new Dictionary<string, PclSubnet>();
        private readonly Dictionary<string, IOSystem> m_IoSystems = new Dictionary<string, IOSystem>();
        private readonly Dictionary<string, (SyncDomain Domain, SyncDomainType Xml)> m_SyncDomains = new Dictionary<string, (SyncDomain, SyncDomainType)>();
        private readonly Dictionary<string, PclObject> m_Devices = new Dictionary<string, PclObject>();
        private readonly Dictionary<Port, (TopologyTypePortInterconnection, bool)> m_Interconnections = new Dictionary<Port, (TopologyTypePortInterconnection, bool)>();
        private readonly List<(Port Port, PortType Xml)> m_Ports = new List<(Port, PortType)>();
        private readonly List<(Submodule Submodule, string IoSystemId, bool IsInput, uint? Start, int Length)> m_IOAddresses = new List<(Submodule, string, bool, uint?, int)>();
        /// <summary>
        /// Every made object takes the next address, counting up from 256, so the numbers follow
        /// the order in which objects are created.
        /// </summary>
        private int m_NextLAddress = 256;

        public ConfigureManager(Project project, Configuration configuration, ListOfNodes listOfNodes, Topology topology)
        {
            m_Project = project;
            m_Configuration = configuration;
            m_ListOfNodes = listOfNodes;
            m_Topology = topology;
        }

        /// <summary>
        /// Subnets with their IO systems and sync domains first, then the controllers and the
        /// devices, then the port interconnections of the topology.
        /// </summary>
        internal void Configure(bool useConsistencyCheck, string listOfNodesPath)
        {
            foreach (ConfigReader.Configuration.Subnet xmlSubnet in m_Configuration.Subnet ?? new List<ConfigReader.Configuration.Subnet>())
            {
                ConfigureSubnet(xmlSubnet);
            }

            foreach (CentralDeviceType xmlDevice in m_Configuration.Devices?.CentralDevice ?? new List<CentralDeviceType>())
            {
                ConfigureCentralDevice(xmlDevice, listOfNodesPath);
            }

            // Decentral devices come after the central ones because a shared device looks up its
            // controller in m_Devices and takes that controller's IO system.
            foreach (DecentralDeviceType xmlDevice in m_Configuration.Devices?.DecentralDevice ?? new List<DecentralDeviceType>())
            {
                ConfigureDecentralDevice(xmlDevice);
            }

            // The start addresses the configuration gives first, so that those chosen for the
            // others avoid them; what a shared device leaves to another controller takes none.
            var ioAddressManager = new IOAddressManager();
            // Requests with a start address are reserved first, so the free addresses picked for
            // the others avoid them. OrderBy is stable, so each group keeps the order the
            // submodules were made in: requests A (no start), B (start 10), C (no start) are
            // reserved as B, A, C.
            foreach (var request in m_IOAddresses.Where(request => request.Submodule.GetSharedAccess() != SharedIoAssignment.NotAssigned).OrderBy(request => request.Start.HasValue ? 0 : 1))
            {
                uint start = ioAddressManager.Reserve(request.IoSystemId, request.IsInput, request.Start, request.Length);
                request.Submodule.AttributeAccess.AddAnyAttribute(request.IsInput ? "InputStartAddress" : "OutputStartAddress", (int)start);
            }

            // Interconnections come once all devices and their ports exist, so both ends can be
            // found.
            foreach (TopologyTypePortInterconnection interconnection in m_Topology?.PortInterconnection ?? new List<TopologyTypePortInterconnection>())
            {
                Port local = FindPort(interconnection.LocalPort.DeviceRefID, interconnection.LocalPort.SlotNumberSpecified, interconnection.LocalPort.SlotNumber, interconnection.LocalPort.PortNumber);
                Port partner = FindPort(interconnection.PartnerPort.DeviceRefID, interconnection.PartnerPort.SlotNumberSpecified, interconnection.PartnerPort.SlotNumber, interconnection.PartnerPort.PortNumber);
                // An interconnection is dropped without notice when either end has no device or no
                // port of that number.
                if (local != null && partner != null)
                {
                    local.SetPartnerPort(partner);
                    // A port named in several interconnections keeps only the last one here,
                    // though SetPartnerPort has already been called for each of them.
                    m_Interconnections[local] = (interconnection, true);
                    m_Interconnections[partner] = (interconnection, false);
                }
            }

            // The ports' logic comes once the partners are known, with the interconnection each
            // port takes part in.
            foreach ((Port port, PortType xmlPort) in m_Ports)
            {
                IPortBL portBL = PNBasePortBL.PortBLCreator(port);
                // A port in no interconnection gets the default pair: a null interconnection and
                // IsLocal false.
                m_Interconnections.TryGetValue(port, out (TopologyTypePortInterconnection Interconnection, bool IsLocal) link);
                portBL.Configure(xmlPort, link.Interconnection, port.GetInterface().GetPorts().Count, link.IsLocal);
                // A port, which its logic starts unshared, goes with its interface on a shared device.
                port.AttributeAccess.SetAnyAttribute("SharedIoAssignment", (uint)port.GetInterface().GetSharedAccess());
                m_Project.BusinessLogicList.Add(portBL);
            }
        }

        private void ConfigureSubnet(ConfigReader.Configuration.Subnet xmlSubnet)
        {
            var subnet = new PclSubnet(xmlSubnet.SubnetID);
            subnet.AttributeAccess.AddAnyAttribute("Name", xmlSubnet.SubnetID);
            // A repeated SubnetID replaces the earlier subnet in the lookup, while the earlier
            // subnet's logic stays in the list.
            m_Subnets[xmlSubnet.SubnetID] = subnet;
            m_Project.BusinessLogicList.Add(new NetIeBusinessLogic(subnet));

            foreach (SubnetIOSystem xmlIoSystem in xmlSubnet.IOSystem ?? new List<SubnetIOSystem>())
            {
                var ioSystem = new IOSystem(xmlIoSystem.IOSystemID) { LAddress = NewLAddress() };
                ioSystem.AttributeAccess.AddAnyAttribute("Name", string.IsNullOrEmpty(xmlIoSystem.General?.IOSystemName) ? xmlIoSystem.IOSystemID : xmlIoSystem.General.IOSystemName);
                // Without a configured IOSystemNumber, the position number is 100.
                ioSystem.AttributeAccess.AddAnyAttribute(AttributeNames.PositionNumber, (int)(xmlIoSystem.General != null && xmlIoSystem.General.IOSystemNumberSpecified ? xmlIoSystem.General.IOSystemNumber : 100));
                // The IO system's LAddress is registered in the shared LAddressContainer.
                LAddressContainer.UsedAddresses[ioSystem.LAddress] = ioSystem;
                m_IoSystems[xmlIoSystem.IOSystemID] = ioSystem;
            }

            foreach (SyncDomainType xmlSyncDomain in xmlSubnet.DomainManagement?.SyncDomains ?? new List<SyncDomainType>())
            {
                AddSyncDomain(subnet, xmlSyncDomain);
            }

            foreach (MrpDomainType xmlMrpDomain in xmlSubnet.DomainManagement?.MrpDomains ?? new List<MrpDomainType>())
            {
                var mrpDomain = new MrpDomain(xmlMrpDomain.MrpDomainID);
                subnet.AddElement(mrpDomain);
                var mrpDomainBusinessLogic = new MrpDomainBusinessLogic(mrpDomain);
                mrpDomainBusinessLogic.Configure(xmlMrpDomain);
                m_Project.BusinessLogicList.Add(mrpDomainBusinessLogic);
            }
        }

        private void ConfigureCentralDevice(CentralDeviceType xmlDevice, string listOfNodesPath)
        {
            // Without a matching PNDriver entry, or without a catalogue for it, the device is
            // skipped silently. It is then absent from m_Devices, so interconnections and shared
            // devices naming it do not resolve.
            ConfigReader.ListOfNodes.PNDriverType lonDevice = m_ListOfNodes.PNDriver?.FirstOrDefault(driver => driver.DeviceID == xmlDevice.DeviceRefID);
            CentralDeviceCatalog catalog = lonDevice == null ? null
                : Catalog.GetCentralDeviceCatalog(lonDevice.Interface.InterfaceType, lonDevice.Interface.CustomInterfacePath, lonDevice.DeviceVersion, listOfNodesPath);
            if (catalog == null)
            {
                return;
            }

            var device = new CentralDevice(xmlDevice.DeviceRefID) { PCLCatalogObject = catalog, LAddress = NewLAddress() };
            CopyAttributes(catalog, device);
            device.AttributeAccess.AddAnyAttribute("Name", lonDevice.DeviceName ?? xmlDevice.DeviceRefID);
            device.AttributeAccess.AddAnyAttribute("DeviceVersion", lonDevice.DeviceVersion);
            device.AttributeAccess.AddAnyAttribute("InterfaceType", lonDevice.Interface.InterfaceType);
            m_Devices[xmlDevice.DeviceRefID] = device;

            CentralDeviceTypeCentralDeviceInterface xmlInterface = xmlDevice.CentralDeviceInterface;
            Interface pnInterface = NewInterface(xmlInterface.InterfaceRefID, catalog.Interface, lonDevice.Interface.InterfaceName);
            device.AddInterface(pnInterface);
            // PnIOC must exist before Synchronize, which writes the sync role on the IO connector
            // as well as on the interface.
            pnInterface.PnIOC = new PnIoc();
            // An IP address is taken only when the configuration sets it in the project. Otherwise
            // the name of station falls back to the list of nodes' device name.
            ConfigureNode(pnInterface, xmlInterface.EthernetAddresses?.SubnetRefID,
                (xmlInterface.EthernetAddresses?.IPProtocol?.Item as CentralIPProtocolTypeSetInTheProject)?.IPAddress,
                (xmlInterface.EthernetAddresses?.IPProtocol?.Item as CentralIPProtocolTypeSetInTheProject)?.SubnetMask,
                xmlInterface.EthernetAddresses?.PROFINETDeviceName?.Item as string ?? lonDevice.DeviceName);
            if (xmlInterface.EthernetAddresses?.IOSystemRefID != null && m_IoSystems.TryGetValue(xmlInterface.EthernetAddresses.IOSystemRefID, out IOSystem ioSystem))
            {
                pnInterface.PnIOC.IOSystem = ioSystem;
            }

            AddPorts(pnInterface.AddPort, catalog.Interface.PortList, xmlInterface.AdvancedOptions?.Ports);
            SyncDomainType syncDomain = Synchronize(pnInterface, xmlInterface.EthernetAddresses?.SubnetRefID, xmlInterface.AdvancedOptions?.RealTimeSettings?.Synchronization?.SyncDomainRefID,
                xmlInterface.AdvancedOptions?.RealTimeSettings?.Synchronization?.SynchronizationRole ?? SyncRole.Unsynchronized);
            CreateInterfaceBL(pnInterface).Configure(xmlInterface, syncDomain);
            m_Project.BusinessLogicList.Add(new CentralDeviceBL(device));
        }

        private void ConfigureDecentralDevice(DecentralDeviceType xmlDevice)
        {
            LonDecentralDevice lonDevice = ProjectManagerUtilities.GetDecentralDeviceFromListOfNodes(m_ListOfNodes, xmlDevice.DeviceRefID);
            // Backslashes become slashes so that Path.GetFileName strips the folders on every
            // platform: "C:\gsd\dev.xml" gives "dev.xml".
            string gsdFileName = Path.GetFileName(lonDevice?.GSDPath?.Replace('\\', '/') ?? string.Empty);
            DecentralDeviceCatalog catalog = lonDevice == null ? null : DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdName(gsdFileName, lonDevice.GSDRefID);
            // A device whose GSD catalogue entry is not found is skipped silently, like a central
            // one.
            if (catalog == null)
            {
                return;
            }

            // A decentral device takes two addresses, one for the device and one for the station.
            var device = new DecentralDevice(xmlDevice.DeviceRefID) { PCLCatalogObject = catalog, LAddress = NewLAddress(), StationLAddress = NewLAddress() };
            CopyAttributes(catalog, device);
            device.AttributeAccess.AddAnyAttribute("Name", lonDevice.DeviceName ?? xmlDevice.DeviceRefID);
            device.AttributeAccess.AddAnyAttribute("PositionNumber", 0);
            device.AttributeAccess.AddAnyAttribute("GSDFileName", gsdFileName);
            m_Devices[xmlDevice.DeviceRefID] = device;

            DecentralDeviceTypeDecentralDeviceInterface xmlInterface = xmlDevice.DecentralDeviceInterface;
            Interface pnInterface = NewInterface(xmlInterface.InterfaceRefID, catalog.Interface, lonDevice.Interface?.InterfaceName);
            device.AddInterface(pnInterface);
            // PnIOD must exist before Synchronize for the same reason; the role is written on it
            // rather than on a controller.
            pnInterface.PnIOD = new PnIod();
            // The station number is 0 when the configuration gives no device number.
            pnInterface.PnIOD.AttributeAccess.AddAnyAttribute("PnStationNumber", (int)(xmlInterface.EthernetAddresses?.PROFINETDeviceName?.DeviceNumber ?? 0));
            var ipInProject = xmlInterface.EthernetAddresses?.IPProtocol?.Item as DecentralIPProtocolTypeSetInTheProject;
            ConfigureNode(pnInterface, xmlInterface.EthernetAddresses?.SubnetRefID, ipInProject?.IPAddress, ipInProject?.SubnetMask,
                xmlInterface.EthernetAddresses?.PROFINETDeviceName?.Item as string ?? lonDevice.DeviceName);
            string ioSystemId = xmlInterface.EthernetAddresses?.IOSystemRefID;
            // A shared device is in the IO system of the controller its (first) SharedDevice entry
            // names.
            SharedDeviceType shared = xmlDevice.SharedDevice?.FirstOrDefault();
            // The controller's IO system replaces the IOSystemRefID of the device's own interface.
            // If the controller has none, the device joins no IO system.
            if (shared != null && m_Devices.TryGetValue(shared.DeviceRefID, out PclObject controller))
            {
                ioSystemId = controller.GetInterface().PnIOC.IOSystem?.Id;
            }

            if (ioSystemId != null && m_IoSystems.TryGetValue(ioSystemId, out IOSystem ioSystem))
            {
                pnInterface.PnIOD.IOSystem = ioSystem;
            }

            Dictionary<uint, PortCatalog> ports = new Dictionary<uint, PortCatalog>();
            FillSystemDefinedValuesToPort(FillPortCatalogValues(catalog, gsdFileName), null, ports);
            AddPorts(pnInterface.AddPort, ports.Values, xmlInterface.AdvancedOptions?.Ports, catalog);
            SyncDomainType syncDomain = Synchronize(pnInterface, xmlInterface.EthernetAddresses?.SubnetRefID, xmlInterface.AdvancedOptions?.RealTimeSettings?.Synchronization?.SyncDomainRefID,
                xmlInterface.AdvancedOptions?.RealTimeSettings?.Synchronization?.SynchronizationRole ?? SyncRole.Unsynchronized);
            pnInterface.AttributeAccess.AddAnyAttribute(PnConstants.AttributeNamePnIsochron, xmlInterface.IsochronousMode?.IsoModeEnabled ?? false);

            // The head module of the configuration carries the IO addresses of the device's own
            // virtual submodules.
            ModuleType headModule = xmlDevice.Module?.FirstOrDefault(module => module.GSDRefID == lonDevice.GSDRefID);
            foreach (SubmoduleCatalog virtualSubmodule in catalog.VirtualSubmoduleList)
            {
                // The subslot is 1 when the catalogue entry gives none.
                var submodule = new Submodule(virtualSubmodule, virtualSubmodule.AttributeAccess.GetAnyAttribute<int>("PnSubslotNumber", new AttributeAccessCode(), 1));
                CopyAttributes(virtualSubmodule, submodule);
                submodule.LAddress = NewLAddress();
                device.AddSubmodule(submodule, true);
                // Every virtual submodule takes the first input and the first output start address
                // of the head module.
                AssignIOAddresses(submodule, headModule?.IOAddresses, ioSystemId);
                submodule.AttributeAccess.AddAnyAttribute("ParameterRecordDataItems", headModule?.ParameterRecordDataItems);
            }

            foreach (ModuleType xmlModule in xmlDevice.Module ?? new List<ModuleType>())
            {
                // Modules whose catalogue entry cannot be found are skipped silently.
                ModuleCatalog moduleCatalog = xmlModule == headModule ? null : ModuleCatalogHelper.GetModuleCatalogWithGsdName(gsdFileName, xmlModule.GSDRefID);
                if (moduleCatalog != null)
                {
                    device.AddModule(NewModule(xmlModule, moduleCatalog, gsdFileName, ioSystemId));
                }
            }

            // This has to follow the module loop, because it walks device.GetModules() and would
            // miss modules added later.
            if (shared != null)
            {
                AssignSharedDevice(device, shared);
            }

            // The logic comes once the device holds its modules, whose attributes it reads.
            foreach (IsochronousModeTypeIsochronousSubmodule isochronousSubmodule in xmlInterface.IsochronousMode?.IsochronousSubmodule ?? new List<IsochronousModeTypeIsochronousSubmodule>())
            {
                // A null SubmoduleRefID marks every submodule of the module.
                device.GetModules().Where(module => module.Id == isochronousSubmodule.ModuleRefID).SelectMany(module => module.GetElements())
                    .Where(submodule => submodule.Id == isochronousSubmodule.SubmoduleRefID || isochronousSubmodule.SubmoduleRefID == null)
                    .ToList().ForEach(submodule => submodule.AttributeAccess.AddAnyAttribute("ClockSyncMode", true));
            }

            IInterfaceBusinessLogic interfaceBL = CreateInterfaceBL(pnInterface);
            // The overload with the domain is used only when Synchronize found or made one for
            // this interface.
            if (pnInterface.SyncDomain != null)
            {
                interfaceBL.Configure(xmlInterface, syncDomain);
            }
            else
            {
                interfaceBL.Configure(xmlInterface);
            }

            pnInterface.Node.NodeBusinessLogic.Configure(xmlInterface);
        }

        /// <summary>
        /// What the device's SharedDevice entry does not list is left to other controllers
        /// (SharedIoAssignment not assigned): the head's virtual submodules unless it lists the
        /// device itself, each module it does not list with its submodules, the submodules a
        /// listed module does not list where it lists any, and the interface unless the PDEV is
        /// shared (its ports follow it).
        /// </summary>
        private static void AssignSharedDevice(DecentralDevice device, SharedDeviceType shared)
        {
            var notAssigned = new List<PclObject>();
            // The head's virtual submodules stay assigned only when the SharedDevice entry lists
            // the device's own ID as a module.
            if (!shared.SharedModule.Exists(sharedModule => sharedModule.ModuleRefID == device.Id))
            {
                notAssigned.AddRange(device.GetVirtualSubmodules());
            }

            foreach (Module module in device.GetModules())
            {
                SharedModuleType listed = shared.SharedModule.FirstOrDefault(sharedModule => sharedModule.ModuleRefID == module.Id);
                if (listed == null)
                {
                    notAssigned.Add(module);
                }

                // An unlisted module gives up all its submodules. A listed module with an empty
                // SharedSubmodule list keeps all of them. A module listed with only S1 gives up
                // its S2.
                notAssigned.AddRange(module.GetElements().Where(submodule => listed == null
                    || (listed.SharedSubmodule.Count > 0 && !listed.SharedSubmodule.Exists(sharedSubmodule => sharedSubmodule.SubmoduleRefID == submodule.Id))));
            }

            // The ports are not listed here; after their logic is configured, they copy the
            // interface's assignment.
            if (!shared.IsPDEVShared)
            {
                notAssigned.Add(device.GetInterface());
            }

            notAssigned.ForEach(element => element.AttributeAccess.AddAnyAttribute("SharedIoAssignment", (uint)SharedIoAssignment.NotAssigned));
        }

        private Module NewModule(ModuleType xmlModule, ModuleCatalog catalog, string gsdFileName, string ioSystemId)
        {
            var module = new Module(xmlModule.ModuleID) { PCLCatalogObject = catalog, LAddress = NewLAddress() };
            CopyAttributes(catalog, module);
            module.AttributeAccess.AddAnyAttribute("Name", xmlModule.ModuleID);
            module.AttributeAccess.AddAnyAttribute("PositionNumber", xmlModule.SlotNumber);
            // a virtual submodule the configuration names is made as it configures it, below
            foreach (SubmoduleCatalog virtualSubmodule in catalog.VirtualSubmoduleList.Where(virtualSubmodule => xmlModule.Submodule?.Any(xmlSubmodule =>
                xmlSubmodule.GSDRefID == virtualSubmodule.AttributeAccess.GetAnyAttribute<string>("GsdId", new AttributeAccessCode(), null)) != true))
            {
                // The subslot is 1 when the catalogue entry gives none, and the submodule is named
                // after its module.
                var submodule = new Submodule(virtualSubmodule, virtualSubmodule.AttributeAccess.GetAnyAttribute<int>("PnSubslotNumber", new AttributeAccessCode(), 1));
                CopyAttributes(virtualSubmodule, submodule);
                submodule.AttributeAccess.AddAnyAttribute("Name", xmlModule.ModuleID);
                submodule.LAddress = NewLAddress();
                module.AddSubmodule(submodule, true);
                AssignIOAddresses(submodule, xmlModule.IOAddresses, ioSystemId);
                submodule.AttributeAccess.AddAnyAttribute("ParameterRecordDataItems", xmlModule.ParameterRecordDataItems);
            }

            foreach (ModuleTypeSubmodule xmlSubmodule in xmlModule.Submodule ?? new List<ModuleTypeSubmodule>())
            {
                SubmoduleCatalog submoduleCatalog = SubmoduleCatalogHelper.GetSubmoduleCatalogWithGsdName(gsdFileName, xmlSubmodule.GSDRefID);
                // A submodule whose catalogue entry cannot be found is skipped silently.
                if (submoduleCatalog == null)
                {
                    continue;
                }

                var submodule = new Submodule(submoduleCatalog, xmlSubmodule.SubslotNumber);
                CopyAttributes(submoduleCatalog, submodule);
                submodule.AttributeAccess.AddAnyAttribute("PnSubslotNumber", xmlSubmodule.SubslotNumber);
                submodule.AttributeAccess.AddAnyAttribute("Name", xmlSubmodule.SubmoduleID);
                // The Id becomes the configuration's submodule ID, which is what the isochronous
                // and shared-device lookups compare against.
                submodule.Id = xmlSubmodule.SubmoduleID;
                submodule.LAddress = NewLAddress();
                module.AddSubmodule(submodule, false);
                AssignIOAddresses(submodule, xmlSubmodule.IOAddresses, ioSystemId);
                submodule.AttributeAccess.AddAnyAttribute("ParameterRecordDataItems", xmlSubmodule.ParameterRecordDataItems);
            }

            // A module's ports are the catalogue's system-defined ports plus the pluggable ones
            // the configuration plugs in.
            AddPorts(module.AddPort, catalog.SystemDefinedPorts.Values, xmlModule.Port, catalog);
            return module;
        }

        /// <summary>
        /// The start addresses the configuration gives, else the lowest free ones of the IO
        /// system, for the input and output lengths the catalogue gives; reserved once all
        /// devices are made.
        /// </summary>
        private void AssignIOAddresses(Submodule submodule, List<object> xmlAddresses, string ioSystemId)
        {
            int inLength = submodule.AttributeAccess.GetAnyAttribute<int>("InAddressRange", new AttributeAccessCode(), 0);
            int outLength = submodule.AttributeAccess.GetAnyAttribute<int>("OutAddressRange", new AttributeAccessCode(), 0);
            // A length of zero, or a missing range attribute, makes no request, so the submodule
            // gets no start address attribute.
            if (inLength > 0)
            {
                // Submodules without an IO system are all reserved under the same empty key. A
                // null start address leaves the choice to the IOAddressManager.
                m_IOAddresses.Add((submodule, ioSystemId ?? string.Empty, true, xmlAddresses?.OfType<ModuleTypeInputAddresses>().FirstOrDefault()?.StartAddress, inLength));
            }

            if (outLength > 0)
            {
                m_IOAddresses.Add((submodule, ioSystemId ?? string.Empty, false, xmlAddresses?.OfType<ModuleTypeOutputAddresses>().FirstOrDefault()?.StartAddress, outLength));
            }
        }

        private Interface NewInterface(string id, InterfaceCatalog catalog, string name)
        {
            var pnInterface = new Interface(id) { PCLCatalogObject = catalog, LAddress = NewLAddress() };
            CopyAttributes(catalog, pnInterface);
            pnInterface.AttributeAccess.AddAnyAttribute("Name", name ?? id);
            // This check relies on CopyAttributes having run first. 32768 is used only when the
            // catalogue gives no subslot.
            if (!pnInterface.AttributeAccess.AttributeList.ContainsKey("PnSubslotNumber"))
            {
                pnInterface.AttributeAccess.AddAnyAttribute("PnSubslotNumber", 32768);
            }

            return pnInterface;
        }

        /// <summary>
        /// The node of the interface, on its subnet, with its IP address and name of station;
        /// an interface without an address in the project gets it from its IO controller.
        /// </summary>
        private void ConfigureNode(Interface pnInterface, string subnetId, string ipAddress, string subnetMask, string nameOfStation)
        {
            var node = new Node();
            pnInterface.Node = node;
            var nodeBusinessLogic = new NodeIeBusinessLogic(node);
            node.NodeBusinessLogic = nodeBusinessLogic;
            if (subnetId != null && m_Subnets.TryGetValue(subnetId, out PclSubnet subnet))
            {
                // The cast relies on ConfigureSubnet having given every subnet a
                // NetIeBusinessLogic.
                node.Subnet = subnet;
                ((NetIeBusinessLogic)subnet.NetBL).Nodes.Add(node);
            }

            if (ipAddress != null)
            {
                node.AttributeAccess.SetAnyAttribute("NodeIPAddress", new IPAddress(ipAddress, node).AsInt64);
                // Without a mask, an address set in the project gets 255.255.255.0.
                node.AttributeAccess.SetAnyAttribute("NodeIPSubnetMask", new IPSubnetMask(subnetMask ?? "255.255.255.0", node).AsInt64);
                node.AttributeAccess.SetAnyAttribute("NodeIPConfiguration", (int)NodeIPConfiguration.Project);
                node.AttributeAccess.SetAnyAttribute("NodeIPAddresseSetByUser", true);
            }
            else
            {
                // Without an IP address in the project, the node takes its address from its IO
                // controller.
                node.AttributeAccess.SetAnyAttribute("NodeIPConfiguration", (int)NodeIPConfiguration.ViaIoController);
            }

            // Both station name attributes are set; they are empty when neither the configuration
            // nor the list of nodes gives a name.
            node.AttributeAccess.SetAnyAttribute("PnNameOfStation", nameOfStation ?? string.Empty);
            node.AttributeAccess.SetAnyAttribute("PnNameOfStationVirtual", nameOfStation ?? string.Empty);
            m_Project.BusinessLogicList.Add(nodeBusinessLogic);
        }

        /// <summary>
        /// The interface joins the sync domain it names, else the first of its subnet, which is
        /// made when the subnet has none; returns the domain's configuration.
        /// </summary>
        private SyncDomainType Synchronize(Interface pnInterface, string subnetId, string syncDomainId, SyncRole syncRole)
        {
            // A named domain that is not known falls back to the subnet's domain, just as a
            // missing name does.
            if (syncDomainId == null || !m_SyncDomains.TryGetValue(syncDomainId, out (SyncDomain Domain, SyncDomainType Xml) syncDomain))
            {
                // With no subnet, or an unknown one, the lookup gives null, and a domain is picked
                // only if its parent is null. When nothing matches, the default tuple leaves both
                // Domain and Xml null.
                syncDomain = m_SyncDomains.Values.FirstOrDefault(domain => domain.Domain.ParentObject == m_Subnets.GetValueOrDefault(subnetId ?? string.Empty));
                if (syncDomain.Domain == null && subnetId != null && m_Subnets.TryGetValue(subnetId, out PclSubnet subnet))
                {
                    // The default domain of subnet "PNIE_1" is "PNIE_1_Sync-Domain". It is
                    // registered, so the next interface of that subnet finds it through the lookup
                    // above instead of making another.
                    syncDomain = AddSyncDomain(subnet, new SyncDomainType { SyncDomainID = subnetId + "_Sync-Domain", SyncDomainName = "Sync-Domain" });
                }
            }

            pnInterface.SyncDomain = syncDomain.Domain;
            // Any role other than master or slave maps to NotSynchronized.
            PnIrtSyncRole role = syncRole == SyncRole.SyncMaster ? PnIrtSyncRole.SyncMaster : syncRole == SyncRole.SyncSlave ? PnIrtSyncRole.SyncSlave : PnIrtSyncRole.NotSynchronized;
            pnInterface.AttributeAccess.AddAnyAttribute("PnIrtSyncRole", role);
            // the IO connector, whose role the records and the domain's checks read, too
            ((PclObject)pnInterface.PnIOD ?? pnInterface.PnIOC)?.AttributeAccess.AddAnyAttribute("PnIrtSyncRole", (byte)role);
            return syncDomain.Xml;
        }

        private (SyncDomain, SyncDomainType) AddSyncDomain(PclSubnet subnet, SyncDomainType xmlSyncDomain)
        {
            var syncDomain = new SyncDomain(xmlSyncDomain.SyncDomainID);
            syncDomain.AttributeAccess.AddAnyAttribute("Name", string.IsNullOrEmpty(xmlSyncDomain.SyncDomainName) ? xmlSyncDomain.SyncDomainID : xmlSyncDomain.SyncDomainName);
            subnet.AddElement(syncDomain);
            var syncDomainBusinessLogic = new SyncDomainBusinessLogic(syncDomain);
            syncDomainBusinessLogic.Configure(xmlSyncDomain);
            m_Project.BusinessLogicList.Add(syncDomainBusinessLogic);
            // The domain is registered under its ID; a repeated ID replaces the earlier entry.
            return m_SyncDomains[xmlSyncDomain.SyncDomainID] = (syncDomain, xmlSyncDomain);
        }

        private IInterfaceBusinessLogic CreateInterfaceBL(Interface pnInterface)
        {
            IInterfaceBusinessLogic interfaceBL = PnIoInterfaceBusinessLogic.InterfaceBLCreator(pnInterface);
            m_Project.BusinessLogicList.Add(interfaceBL);
            return interfaceBL;
        }

        /// <summary>
        /// One port per catalogue entry, and per pluggable port of the module that the
        /// configuration plugs in a subslot, numbered from 1 in subslot order, named as the
        /// configuration's port of that number names it.
        /// </summary>
        private void AddPorts(Action<Port> add, IEnumerable<PortCatalog> catalogPorts, List<PortType> xmlPorts, ModuleCatalog module = null)
        {
            IEnumerable<(int Subslot, PortCatalog Catalog)> plugged = (xmlPorts ?? new List<PortType>())
                .Where(xmlPort => xmlPort.SubslotNumberSpecified && xmlPort.GSDRefID != null && module?.PluggablePorts.ContainsKey(xmlPort.GSDRefID) == true)
                .Select(xmlPort => ((int)xmlPort.SubslotNumber, module.PluggablePorts[xmlPort.GSDRefID]));
            int portNumber = 0;
            // OrderBy is stable, so catalogue ports sharing a subslot keep their catalogue order,
            // and catalogue ports come before plugged ones at the same subslot.
            foreach ((int subslot, PortCatalog catalogPort) in catalogPorts.Select(port => (Subslot: port.AttributeAccess.GetAnyAttribute<int>("PnSubslotNumber", new AttributeAccessCode(), 0), Catalog: port))
                .Concat(plugged).OrderBy(port => port.Subslot))
            {
                portNumber++;
                // A port without a subslot in its catalogue gets 32768 plus its number. Its number
                // counts every port in subslot order, so the unnumbered ones come first: a
                // catalogue port without a subslot and a port plugged at subslot 5 become port 1
                // at subslot 32769 and port 2 at subslot 5.
                int subslotNumber = subslot == 0 ? 32768 + portNumber : subslot;
                var port = new Port(portNumber, subslotNumber)
                {
                    PCLCatalogObject = catalogPort,
                    LAddress = NewLAddress()
                };
                CopyAttributes(catalogPort, port);
                port.AttributeAccess.AddAnyAttribute("PnSubslotNumber", subslotNumber);
                port.AttributeAccess.AddAnyAttribute("PnPortNumber", portNumber);
                port.AttributeAccess.AddAnyAttribute("PositionNumber", portNumber);
                add(port);
                // The configuration's port is matched by port number. Without one, a bare PortType
                // with just that number stands in, so the port logic never gets a null entry.
                m_Ports.Add((port, xmlPorts?.FirstOrDefault(xmlPort => xmlPort.PortNumber == portNumber)
                    ?? new PortType { PortNumber = (byte)portNumber }));
            }
        }

        private Port FindPort(string deviceId, bool slotSpecified, uint slotNumber, uint portNumber)
        {
            if (deviceId == null || !m_Devices.TryGetValue(deviceId, out PclObject device))
            {
                return null;
            }

            // Only a decentral device with a nonzero slot is searched by module. A module lacking
            // PositionNumber reads -1 and never matches. Central devices and slot 0 use the
            // interface's ports.
            IEnumerable<Port> ports = slotSpecified && device is DecentralDevice decentralDevice && slotNumber != 0
                ? decentralDevice.GetModules().Where(module => module.AttributeAccess.GetAnyAttribute<int>("PositionNumber", new AttributeAccessCode(), -1) == slotNumber).SelectMany(module => module.GetPorts())
                : device.GetInterface().GetPorts();
            return ports.FirstOrDefault(port => port.PortNumber == portNumber);
        }

        /// <summary>
        /// An object starts with the attributes of its catalogue entry.
        /// </summary>
        private static void CopyAttributes(PclCatalogObject catalog, PclObject target)
        {
            foreach (KeyValuePair<string, object> attribute in catalog.AttributeAccess.AttributeList)
            {
                target.AttributeAccess.AddAnyAttribute(attribute.Key, attribute.Value);
            }
        }

        private LAddress NewLAddress()
        {
            var address = new LAddress(m_NextLAddress++);
            return address;
        }
    }
}
