/*
 * Checks a parsed configuration against the list of nodes, the topology and the PCL catalog by
 * running a fixed sequence of consistency checks. The constructor stores the parsed inputs and the
 * catalog path, then asks a ConsistencyCheckerFactory, given those same inputs, for one checker
 * per concern. Check mixes two checks written here, on address tailoring and central device ports,
 * with the factory checkers, and raises both events between the central-side and decentral-side
 * checks. A failing check written here logs an XML error through ConsistencyLogger and throws
 * ConsistencyCheckException, which ends the sequence.
 */
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.PCLCatalogObjects;
using System;
using System.Linq;

namespace PnConfigLib.Consistency.Checker.ConfigurationFileChecker
{
    /// <summary>
    /// Utility class to check the consistency between the configuration file and the catalogue contents based on the list of nodes file and topology file.
    /// </summary>
    internal class ConfigurationChecker
    {
        /// <summary>
        /// Checkers for each concern, filled once by Initialize from the factory and used only by
        /// Check.
        /// </summary>
        private IConsistencyChecker m_DecentralDeviceChecker;
        private IConsistencyChecker m_CentralDeviceChecker;
        private IConsistencyChecker m_SharedDeviceChecker;
        private IConsistencyChecker m_SubnetChecker;
        private IConsistencyChecker m_IsochronChecker;
        private IConsistencyChecker m_ParameterRecordDataChecker;
        private IConsistencyChecker m_PortChecker;
        private IConsistencyChecker m_MrpChecker;
        private IConsistencyChecker m_IOAddressChecker;
        private IConsistencyChecker m_GsdReferenceChecker;
        private IConsistencyChecker m_IPConfigurationChecker;
        private IConsistencyChecker m_SyncDomainChecker;
        private IConsistencyChecker m_IOSystemChecker;

        /// <summary>
        /// Parsed inputs and catalog path, shared unchanged with the factory and with the checks in
        /// this class.
        /// </summary>
        private readonly PnConfigLib.ConfigReader.Configuration.Configuration m_Configuration;
        private readonly PnConfigLib.ConfigReader.ListOfNodes.ListOfNodes m_ListOfNodes;
        private readonly PnConfigLib.ConfigReader.Topology.Topology m_Topology;
        private readonly string m_ListOfNodesPath;

        /// <summary>
        /// event which is fired before topology is to be checkd.
        /// </summary>
        internal event EventHandler TopologyCheck;

        /// <summary>
        /// Raised by Check just before TopologyCheck, after the central device and IO system
        /// checks.
        /// </summary>
        internal event EventHandler IsIRTProjectWithoutTopology;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cfg">The configuration file</param>
        /// <param name="lon">The list of nodes file</param>
        /// <param name="topo">The topology file</param >
        /// <param name="listOfNodesPath">The PCL catalog path</param >
        public ConfigurationChecker(PnConfigLib.ConfigReader.Configuration.Configuration cfg, PnConfigLib.ConfigReader.ListOfNodes.ListOfNodes lon, PnConfigLib.ConfigReader.Topology.Topology topo, String listOfNodesPath)
        {
            m_Configuration = cfg;
            m_ListOfNodes = lon;
            m_Topology = topo;
            m_ListOfNodesPath = listOfNodesPath;

            // Must run after the fields above are set, because the factory is built from them.
            Initialize();
        }

        /// <summary>
        /// Runs every check in order. Both events are raised without a null check, so each must
        /// have a subscriber before this is called.
        /// </summary>
        internal void Check()
        {
            // Runs before any factory checker, so an unsupported address tailoring setting stops
            // the run before the other checkers.
            IsAddressTailoringSupported();

            m_IPConfigurationChecker.Check();
            AreCentralDevicePortsValid();
            m_SubnetChecker.Check();
            m_CentralDeviceChecker.Check();
            m_IOSystemChecker.Check();

            // Raised here so handlers can act once the central devices, subnets and IO systems
            // have been checked, before the decentral devices are checked.
            IsIRTProjectWithoutTopology(this, new EventArgs());
            TopologyCheck(this, new EventArgs());

            m_DecentralDeviceChecker.Check();
            m_IsochronChecker.Check();
            m_MrpChecker.Check();
            m_GsdReferenceChecker.Check();
            m_SyncDomainChecker.Check();
            m_SharedDeviceChecker.Check();
            m_IOAddressChecker.Check();
            m_PortChecker.Check();
            m_ParameterRecordDataChecker.Check();
        }

        private void IsAddressTailoringSupported()
        {
            // Flattens the IO systems of all subnets into one sequence; the result is null only
            // when the configuration has no Subnet list.
            var ioSystems = m_Configuration.Subnet?.SelectMany(s => s.IOSystem);

            if (ioSystems == null)
            {
                return;
            }
            foreach (var ioSys in ioSystems)
            {
                // The property pattern is false when General is null, so an IO system without
                // general settings counts as not multiple-use.
                bool isIOMultiUse = ioSys.General is { MultipleUseIOSystem: true };


                if (isIOMultiUse)
                {
                    // Only the first central device whose interface references this IO system is
                    // checked; if none references it, the IO system is skipped.
                    CentralDeviceType centralDevice = m_Configuration.Devices.CentralDevice.FirstOrDefault(cd => cd.CentralDeviceInterface?.EthernetAddresses?.IOSystemRefID == ioSys.IOSystemID);
                    if (centralDevice != null)
                    {
                        var cdListOfNodes = ListOfNodesChecker.GetListOfNodesCentralDeviceById(centralDevice.DeviceRefID, this.m_ListOfNodes);

                        if (cdListOfNodes != null)
                        {
                            CentralDeviceCatalog cdevCatalog = PnConfigLib.DataModel.Catalog.GetCentralDeviceCatalog(cdListOfNodes.Interface.InterfaceType, cdListOfNodes.Interface.CustomInterfacePath, cdListOfNodes.DeviceVersion, this.m_ListOfNodesPath);

                            // If the catalog interface lacks the PnIoAddressTailoring attribute,
                            // the default false applies and tailoring counts as unsupported.
                            bool isAddressTailooringSupported = cdevCatalog.Interface.AttributeAccess.GetAnyAttribute<bool>("PnIoAddressTailoring", new DataModel.AttributeUtilities.AttributeAccessCode(), false);

                            if (!isAddressTailooringSupported)
                            {
                                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_AddressTailoringActivatedButNotSupported", ioSys.IOSystemID, centralDevice.DeviceRefID);
                                // The first IO system that fails ends the loop, and later IO
                                // systems are not checked.
                                throw new ConsistencyCheckException();
                            }
                        }
                    }
                }
            }
        }

        private void AreCentralDevicePortsValid()
        {
            // Without PN driver entries there is nothing to compare, so the check passes.
            if (m_ListOfNodes?.PNDriver == null)
            {
                return;
            }

            foreach (var pnd in m_ListOfNodes.PNDriver)
            {
                //Find central device port number in list of nodes:
                var intf = pnd.Interface;
                // The catalog entry is loaded for every PN driver, even when the configuration has
                // no central device for it.
                CentralDeviceCatalog cdevCat = PnConfigLib.DataModel.Catalog.GetCentralDeviceCatalog(intf.InterfaceType, intf.CustomInterfacePath, pnd.DeviceVersion, this.m_ListOfNodesPath);
              
                if (m_Configuration?.Devices?.CentralDevice != null)
                {
                    // Matches by interface ID, so a PN driver whose interface is not referenced in
                    // the configuration is skipped.
                    CentralDeviceType cdType = m_Configuration.Devices.CentralDevice.FirstOrDefault(c => c.CentralDeviceInterface.InterfaceRefID == pnd.Interface.InterfaceID);

                    if (cdType is not null)
                    {
                        // The configuration may use at most as many ports as the catalog interface
                        // offers; for example, a catalog with 2 ports and a configuration with 3
                        // ports logs the interface ID, 2 and 3, then throws.
                        if (cdevCat.Interface.PortList.Count < cdType.CentralDeviceInterface.AdvancedOptions.Ports.Count)
                        {
                            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_InvalidCentralDevicePortCount", cdType.CentralDeviceInterface.InterfaceRefID, cdevCat.Interface.PortList.Count, cdType.CentralDeviceInterface.AdvancedOptions.Ports.Count);
                            throw new ConsistencyCheckException();
                        }
                    }
                }
            }
        }

        private void Initialize()
        {

            // One factory serves all checkers, so each checker works on the same configuration,
            // list of nodes, catalog path and topology.
            ConsistencyCheckerFactory consCheckFactory = new ConsistencyCheckerFactory(this.m_Configuration, this.m_ListOfNodes, this.m_ListOfNodesPath, this.m_Topology);

            m_CentralDeviceChecker = consCheckFactory.GetCentralDeviceChecker();

            m_DecentralDeviceChecker = consCheckFactory.GetDecentralDeviceChecker();

            m_SharedDeviceChecker = consCheckFactory.GetSharedDeviceChecker();

            m_SubnetChecker = consCheckFactory.GetSubnetChecker();

            m_IsochronChecker = consCheckFactory.GetIsochronChecker();

            m_MrpChecker = consCheckFactory.GetMrpChecker();

            m_GsdReferenceChecker = consCheckFactory.GetGsdReferenceChecker();

            m_ParameterRecordDataChecker = consCheckFactory.GetParameterRecordDataChecker();

            m_IOAddressChecker = consCheckFactory.GetIOAddressChecker();

            m_PortChecker = consCheckFactory.GetPortChecker();

            m_IPConfigurationChecker = consCheckFactory.GetIPConfigurationChecker();

            m_SyncDomainChecker = consCheckFactory.GetSyncDomainChecker();

            m_IOSystemChecker = consCheckFactory.GetIOSystemChecker();
        }

    }
}
