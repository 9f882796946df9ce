/*
 * Builds a fixed PROFINET configuration object for one controller, PN_Driver_1, and three devices,
 * S200_1, S200_2 and V90_1, on one subnet, one IO system and one sync domain. The parts of the
 * graph are tied together only by matching strings. Device and interface IDs must equal those in
 * MWListOfNodes. Subnet, IO system and sync domain references must equal the IDs declared in the
 * Subnet section at the end. V90_1's isochronous references must equal IDs in its own Module list.
 * Renaming any ID therefore means changing every place that names it, here and in the other two
 * samples.
 */
using System.Collections.Generic;

namespace PnConfigLib.MWPNProject
{
    using PnConfigLib.ConfigReader.Configuration;

    /// <summary>
    /// Sample configuration with one controller, two S200 drives and one isochronous V90 drive.
    /// </summary>
    internal class MWConfiguration
    {
        /// <summary>
        /// Each call builds and returns a new object graph, so a caller can change the result
        /// without affecting later calls. ListOfNodesRefID must equal the ListOfNodesID in
        /// MWListOfNodes, and TopologyRefID must equal the TopologyID in MWTopology. schemaVersion
        /// 1.0 is the same value the other two samples use.
        /// </summary>
        public static Configuration CreateConfiguration()
        {
            // Optional numbers in this graph come with a paired ...Specified flag, such as
            // ApplicationCycleSpecified, IOSystemNumberSpecified and SendClockSpecified. Each
            // number and its flag are set together to true here, so any optional value added later
            // should set its flag in the same way.
            return new Configuration
            {
                ConfigurationID = "ConfigurationID",
                ConfigurationName = "ConfigurationName",
                ListOfNodesRefID = "ListOfNodesID",
                TopologyRefID = "TopologyID",
                schemaVersion = "1.0",
                Devices = new Devices
                {
                    CentralDevice = new List<CentralDeviceType>
                    {
                        new CentralDeviceType
                        {
                            DeviceRefID = "PN_Driver_1",
                            CentralDeviceInterface = new CentralDeviceTypeCentralDeviceInterface
                            {
                                InterfaceRefID = "PN_Driver_1_Interface",
                                EthernetAddresses = new CentralDeviceEthernetAddressesType
                                {
                                    SubnetRefID = "PNIE_1",
                                    IOSystemRefID = "PROFINETIO-System_100",
                                    IPProtocol = new CentralIPProtocolType
                                    {
                                        Item = new CentralIPProtocolTypeSetInTheProject
                                        {
                                            IPAddress = "192.168.2.1",
                                            SubnetMask = "255.255.255.0"
                                        }
                                    },
                                    PROFINETDeviceName = new CentralDeviceNameType
                                    {
                                        Item = "plc200smart"
                                    }
                                },
                                AdvancedOptions = new CentralAdvancedOptionsType
                                {
                                    IsochronousMode = new CentralAdvancedOptionsTypeIsochronousMode
                                    {
                                        ApplicationCycle = 2f,
                                        ApplicationCycleSpecified = true,
                                        Item = "AutomaticSetting"
                                    },
                                    RealTimeSettings = new CentralAdvancedOptionsTypeRealTimeSettings
                                    {
                                        Synchronization = new CentralAdvancedOptionsTypeRealTimeSettingsSynchronization
                                        {
                                            SynchronizationRole = SyncRole.SyncMaster,
                                            SyncDomainRefID = "Sync-Domain1"
                                        }
                                    }
                                }
                            }
                        }
                    },
                    DecentralDevice = new List<DecentralDeviceType>
                    {
                        new DecentralDeviceType
                        {
                            DeviceRefID = "S200_1",
                            DecentralDeviceInterface = new DecentralDeviceTypeDecentralDeviceInterface
                            {
                                InterfaceRefID = "S200_1_Interface",
                                EthernetAddresses = new DecentralDeviceEthernetAddressesType
                                {
                                    SubnetRefID = "PNIE_1",
                                    IOSystemRefID = "PROFINETIO-System_100",
                                    IPProtocol = new DecentralIPProtocolType
                                    {
                                        ItemElementName = ItemChoiceType.SetInTheProject,
                                        Item = new DecentralIPProtocolTypeSetInTheProject
                                        {
                                            IPAddress = "192.168.2.125",
                                            SubnetMask = "255.255.255.0"
                                        }
                                    },
                                    PROFINETDeviceName = new DecentralDeviceEthernetAddressesTypePROFINETDeviceName
                                    {
                                        Item = "s200irt-112-5",
                                        DeviceNumber = 1u
                                    }
                                },
                                AdvancedOptions = new DecentralAdvancedOptionsType
                                {
                                    RealTimeSettings = new DecentralAdvancedOptionsTypeRealTimeSettings
                                    {
                                        Synchronization = new DecentralAdvancedOptionsTypeRealTimeSettingsSynchronization
                                        {
                                            SynchronizationRole = SyncRole.SyncSlave,
                                            SyncDomainRefID = "Sync-Domain1"
                                        }
                                    }
                                }
                            }
                        },
                        new DecentralDeviceType
                        {
                            DeviceRefID = "S200_2",
                            DecentralDeviceInterface = new DecentralDeviceTypeDecentralDeviceInterface
                            {
                                InterfaceRefID = "S200_2_Interface",
                                EthernetAddresses = new DecentralDeviceEthernetAddressesType
                                {
                                    SubnetRefID = "PNIE_1",
                                    IOSystemRefID = "PROFINETIO-System_100",
                                    IPProtocol = new DecentralIPProtocolType
                                    {
                                        ItemElementName = ItemChoiceType.SetInTheProject,
                                        Item = new DecentralIPProtocolTypeSetInTheProject
                                        {
                                            IPAddress = "192.168.2.126",
                                            SubnetMask = "255.255.255.0"
                                        }
                                    },
                                    PROFINETDeviceName = new DecentralDeviceEthernetAddressesTypePROFINETDeviceName
                                    {
                                        Item = "s200irt-112-6",
                                        DeviceNumber = 2u
                                    }
                                },
                                AdvancedOptions = new DecentralAdvancedOptionsType
                                {
                                    RealTimeSettings = new DecentralAdvancedOptionsTypeRealTimeSettings
                                    {
                                        Synchronization = new DecentralAdvancedOptionsTypeRealTimeSettingsSynchronization
                                        {
                                            SynchronizationRole = SyncRole.SyncSlave,
                                            SyncDomainRefID = "Sync-Domain1"
                                        }
                                    }
                                }
                            }
                        },
                        new DecentralDeviceType
                        {
                            DeviceRefID = "V90_1",
                            DecentralDeviceInterface = new DecentralDeviceTypeDecentralDeviceInterface
                            {
                                InterfaceRefID = "V90_1_Interface",
                                EthernetAddresses = new DecentralDeviceEthernetAddressesType
                                {
                                    SubnetRefID = "PNIE_1",
                                    IOSystemRefID = "PROFINETIO-System_100",
                                    IPProtocol = new DecentralIPProtocolType
                                    {
                                        ItemElementName = ItemChoiceType.SetInTheProject,
                                        Item = new DecentralIPProtocolTypeSetInTheProject
                                        {
                                            IPAddress = "192.168.2.127",
                                            SubnetMask = "255.255.255.0"
                                        }
                                    },
                                    PROFINETDeviceName = new DecentralDeviceEthernetAddressesTypePROFINETDeviceName
                                    {
                                        Item = "v90irt-105-1",
                                        DeviceNumber = 3u
                                    }
                                },
                                AdvancedOptions = new DecentralAdvancedOptionsType
                                {
                                    RealTimeSettings = new DecentralAdvancedOptionsTypeRealTimeSettings
                                    {
                                        Synchronization = new DecentralAdvancedOptionsTypeRealTimeSettingsSynchronization
                                        {
                                            SynchronizationRole = SyncRole.SyncSlave,
                                            SyncDomainRefID = "Sync-Domain1"
                                        }
                                    }
                                },
                                IsochronousMode = new IsochronousModeType
                                {
                                    IsoModeEnabled = true,
                                    IsochronousSubmodule = new List<IsochronousModeTypeIsochronousSubmodule>
                                    {
                                        new IsochronousModeTypeIsochronousSubmodule
                                        {
                                            // Only V90_1 enables isochronous mode. This reference
                                            // must name a submodule that exists in this device's
                                            // Module list, here standard_v90_150 inside
                                            // ID_DRIVE_V90D, both declared just below.
                                            SubmoduleRefID = "standard_v90_150",
                                            ModuleRefID = "ID_DRIVE_V90D"
                                        }
                                    }
                                }
                            },
                            Module = new List<ModuleType>
                            {
                                new ModuleType
                                {
                                    // The one module placed on V90_1, at slot 1. Its ModuleID is
                                    // the target of the isochronous ModuleRefID above. GSDRefID is
                                    // a module identifier from the device description that
                                    // MWListOfNodes lists for V90_1.
                                    ModuleID = "ID_DRIVE_V90D",
                                    SlotNumber = 1,
                                    GSDRefID = "IDM_DRIVE",
                                    Submodule = new List<ModuleTypeSubmodule>
                                    {
                                        new ModuleTypeSubmodule
                                        {
                                            // Submodule at subslot 3, the target of SubmoduleRefID
                                            // above. IOAddresses is a list of plain objects that
                                            // holds one input and one output address entry, told
                                            // apart only by their type; both start at 200.
                                            SubmoduleID = "standard_v90_150",
                                            SubslotNumber = 3,
                                            GSDRefID = "IDS_TEL105",
                                            IOAddresses = new List<object>
                                            {
                                                new ModuleTypeInputAddresses { StartAddress = 200u },
                                                new ModuleTypeOutputAddresses { StartAddress = 200u }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                },
                Subnet = new List<Subnet>
                {
                    new Subnet
                    {
                        // The single subnet; its SubnetID is what every SubnetRefID in the device
                        // interfaces points to.
                        SubnetID = "PNIE_1",
                        IOSystem = new List<SubnetIOSystem>
                        {
                            new SubnetIOSystem
                            {
                                // IOSystemID is the target of every IOSystemRefID above. IO system
                                // number 100 is marked present through IOSystemNumberSpecified.
                                IOSystemID = "PROFINETIO-System_100",
                                General = new SubnetIOSystemGeneral
                                {
                                    IOSystemName = "PROFINET IO-System",
                                    IOSystemNumber = 100,
                                    IOSystemNumberSpecified = true
                                }
                            }
                        },
                        DomainManagement = new SubnetDomainManagement
                        {
                            SyncDomains = new List<SyncDomainType>
                            {
                                new SyncDomainType
                                {
                                    // SyncDomainID is what the SyncDomainRefID of the controller
                                    // and of each device points to. SyncDomainName differs from it
                                    // and is not used by any reference. SendClock is 2, the same
                                    // number as the controller's ApplicationCycle.
                                    SyncDomainID = "Sync-Domain1",
                                    SyncDomainName = "Sync-Domain_1",
                                    SendClock = 2f,
                                    SendClockSpecified = true
                                }
                            }
                        }
                    }
                }
            };
        }
    }
}
