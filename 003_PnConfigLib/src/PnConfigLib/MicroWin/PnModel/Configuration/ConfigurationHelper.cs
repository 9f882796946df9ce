using System.Collections.Generic;
using System.Linq;
using PnConfigLib.MicroWin.PnModel.ListOfNodes;
using Reader = PnConfigLib.ConfigReader.Configuration;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    /// <summary>
    /// Converts the configuration model into the configuration the XML reader gives.
    /// </summary>
    internal static class ConfigurationHelper
    {

        /// <summary>
        /// The IDs are fixed, and the list of nodes is the one ListOfNodesHelper builds; the
        /// topology reference stays unset until a topology is given.
        /// </summary>
        internal static Reader.Configuration BuildConfiguration(PnConfiguration pnConfiguration)
        {
            // The configuration and its name use fixed IDs. ListOfNodesRefID and the schema
            // version come from ListOfNodesHelper, so this configuration points at the list of
            // nodes that helper builds. DeviceListConf must not be null.
            var configuration = new Reader.Configuration
            {
                ConfigurationID = "ConfigurationID",
                ConfigurationName = "ConfigurationName",
                ListOfNodesRefID = ListOfNodesHelper.ListOfNodesId,
                schemaVersion = ListOfNodesHelper.SchemaVersion,
                Devices = new Reader.Devices
                {
                    CentralDevice = new List<Reader.CentralDeviceType>(),
                    DecentralDevice = pnConfiguration.DeviceListConf.Select(BuildDecentralDevice).ToList()
                },
                Subnet = new List<Reader.Subnet>()
            };

            // There is at most one central device. Without a controller the list stays empty, not
            // null.
            if (pnConfiguration.ControllerConf != null)
            {
                configuration.Devices.CentralDevice.Add(BuildCentralDevice(pnConfiguration.ControllerConf));
            }

            // There is at most one subnet. Without a subnet configuration the list stays empty.
            if (pnConfiguration.SubnetConf != null)
            {
                configuration.Subnet.Add(BuildSubnet(pnConfiguration.SubnetConf));
            }

            return configuration;
        }

        private static Reader.CentralDeviceType BuildCentralDevice(PnControllerConf controllerConf)
        {
            var pnInterface = controllerConf.DeviceInterface;
            var addresses = pnInterface?.EthernetAddresses;
            var ipAddresses = addresses?.IpProtocol?.IpProtocolSetInProject;
            // Each level of the model may be missing, and a missing level leaves its element null.
            var options = pnInterface?.AdvancedOptions;

            // IsochronousMode is written only when an application cycle is specified, always with
            // "AutomaticSetting". RealTimeSettings and Ports are filled whenever advanced options
            // exist, and Ports is null when there are no ports.
            return new Reader.CentralDeviceType
            {
                DeviceRefID = controllerConf.DeviceRefId,
                CentralDeviceInterface = pnInterface == null ? null : new Reader.CentralDeviceTypeCentralDeviceInterface
                {
                    InterfaceRefID = pnInterface.InterfaceRefId,
                    EthernetAddresses = addresses == null ? null : new Reader.CentralDeviceEthernetAddressesType
                    {
                        SubnetRefID = addresses.SubnetRefId,
                        IOSystemRefID = addresses.IoSystemRefId,
                        IPProtocol = ipAddresses == null ? null : new Reader.CentralIPProtocolType
                        {
                            Item = new Reader.CentralIPProtocolTypeSetInTheProject
                            {
                                IPAddress = ipAddresses.IpAddress,
                                SubnetMask = ipAddresses.SubnetMask
                            }
                        },
                        PROFINETDeviceName = addresses.StationName == null ? null : new Reader.CentralDeviceNameType
                        {
                            Item = addresses.StationName.DeviceName
                        }
                    },
                    AdvancedOptions = options == null ? null : new Reader.CentralAdvancedOptionsType
                    {
                        IsochronousMode = !options.ApplicationCycleSpecified ? null : new Reader.CentralAdvancedOptionsTypeIsochronousMode
                        {
                            Item = "AutomaticSetting",
                            ApplicationCycle = options.ApplicationCycle,
                            ApplicationCycleSpecified = true
                        },
                        RealTimeSettings = new Reader.CentralAdvancedOptionsTypeRealTimeSettings
                        {
                            Synchronization = new Reader.CentralAdvancedOptionsTypeRealTimeSettingsSynchronization
                            {
                                SynchronizationRole = options.SyncRole,
                                SyncDomainRefID = options.SyncDomainRefId
                            }
                        },
                        Ports = BuildPorts(options.Ports)
                    }
                }
            };
        }

        private static Reader.DecentralDeviceType BuildDecentralDevice(PnDeviceConf deviceConf)
        {
            var pnInterface = deviceConf.DeviceInterface;
            var addresses = pnInterface?.EthernetAddresses;
            // ItemElementName is copied from the model's choice. Only SetInTheProject carries
            // addresses; any other choice carries a plain object with no values.
            var ipProtocol = addresses?.IpProtocol;
            var options = pnInterface?.AdvancedOptions;
            // Without synchronization settings the whole RealTimeSettings element is left null,
            // update time included.
            var synchronization = options?.RealTimeSettings?.Synchronization;
            // Without an update time, IOCycle is an empty IOCycleType. With one, ModeSpecified is
            // always true, so the mode is always written.
            var updateTime = options?.RealTimeSettings?.IoCycle?.IoCycleUpdateTime;
            // When isochronous mode is set, its IsochronousSubmodules list must not be null.
            var isochronousMode = pnInterface?.IsochronousMode;

            // DeviceModules and each module's SubModuleList must not be null. Missing addresses,
            // records or ports become null elements.
            return new Reader.DecentralDeviceType
            {
                DeviceRefID = deviceConf.DeviceRefId,
                DecentralDeviceInterface = pnInterface == null ? null : new Reader.DecentralDeviceTypeDecentralDeviceInterface
                {
                    InterfaceRefID = pnInterface.InterfaceRefId,
                    EthernetAddresses = addresses == null ? null : new Reader.DecentralDeviceEthernetAddressesType
                    {
                        SubnetRefID = addresses.SubnetRefId,
                        IOSystemRefID = addresses.IoSystemRefId,
                        IPProtocol = ipProtocol == null ? null : new Reader.DecentralIPProtocolType
                        {
                            ItemElementName = ipProtocol.ItemChoiceType,
                            Item = ipProtocol.ItemChoiceType == Reader.ItemChoiceType.SetInTheProject
                                ? new Reader.DecentralIPProtocolTypeSetInTheProject
                                {
                                    IPAddress = ipProtocol.IpProtocolSetInTheProject?.IpAddress,
                                    SubnetMask = ipProtocol.IpProtocolSetInTheProject?.SubnetMask
                                }
                                : new object()
                        },
                        PROFINETDeviceName = addresses.ProfinetDeviceName == null ? null : new Reader.DecentralDeviceEthernetAddressesTypePROFINETDeviceName
                        {
                            Item = addresses.ProfinetDeviceName.DeviceName,
                            DeviceNumber = addresses.ProfinetDeviceName.DeviceNumber
                        }
                    },
                    AdvancedOptions = options == null ? null : new Reader.DecentralAdvancedOptionsType
                    {
                        RealTimeSettings = synchronization == null ? null : new Reader.DecentralAdvancedOptionsTypeRealTimeSettings
                        {
                            Synchronization = new Reader.DecentralAdvancedOptionsTypeRealTimeSettingsSynchronization
                            {
                                SynchronizationRole = synchronization.SyncRole,
                                SyncDomainRefID = synchronization.SyncDomainRefId
                            },
                            IOCycle = updateTime == null ? new Reader.IOCycleType() : new Reader.IOCycleType
                            {
                                UpdateTime = new Reader.IOCycleTypeUpdateTime { Mode = updateTime.UpdateTimeMode, ModeSpecified = true, Value = updateTime.UpdateTime }
                            }
                        },
                        Ports = BuildPorts(options.Ports)
                    },
                    IsochronousMode = isochronousMode == null ? null : new Reader.IsochronousModeType
                    {
                        IsoModeEnabled = isochronousMode.IsoModeEnabled,
                        IsochronousSubmodule = isochronousMode.IsochronousSubmodules.Select(submodule => new Reader.IsochronousModeTypeIsochronousSubmodule
                        {
                            ModuleRefID = submodule.ModuleRefId,
                            SubmoduleRefID = submodule.SubModuleRefId
                        }).ToList()
                    }
                },
                Module = deviceConf.DeviceModules.Select(module => new Reader.ModuleType
                {
                    ModuleID = module.ModuleId,
                    SlotNumber = module.SlotNumber,
                    GSDRefID = module.GsdRefId,
                    IOAddresses = BuildIoAddresses(module.IoAddress),
                    ParameterRecordDataItems = BuildRecords(module.ParameterRecordDataItems),
                    Submodule = module.SubModuleList.Select(submodule => new Reader.ModuleTypeSubmodule
                    {
                        SubmoduleID = submodule.SubModuleId,
                        SubslotNumber = submodule.SubSlotNumber,
                        GSDRefID = submodule.GsdRefId,
                        IOAddresses = BuildIoAddresses(submodule.IoAddress),
                        ParameterRecordDataItems = BuildRecords(submodule.ParameterRecordDataItems)
                    }).ToList(),
                    Port = BuildPorts(module.Ports)
                }).ToList()
            };
        }

        /// <summary>
        /// Input address first, then output address; null when the model gives neither.
        /// </summary>
        private static List<object> BuildIoAddresses(PnDeviceSubmoduleInOutAddress ioAddress)
        {
            // Input comes before output. A model with neither gives null, not an empty list.
            var addresses = new List<object>();
            if (ioAddress?.InputAddress != null)
            {
                addresses.Add(new Reader.ModuleTypeInputAddresses { StartAddress = ioAddress.InputAddress.StartAddress });
            }

            if (ioAddress?.OutputAddress != null)
            {
                addresses.Add(new Reader.ModuleTypeOutputAddresses { StartAddress = ioAddress.OutputAddress.StartAddress });
            }

            return addresses.Count == 0 ? null : addresses;
        }

        private static List<Reader.PortType> BuildPorts(List<PnDevicePort> ports)
        {
            // Null and empty port lists both give null.
            if (ports == null || ports.Count == 0)
            {
                return null;
            }

            return ports.Select(port => new Reader.PortType
            {
                PortNumber = port.PortNumber,
                GSDRefID = port.GsdRefId,
                SubslotNumber = (ushort)port.SubslotNumber,
                SubslotNumberSpecified = port.SubslotNumberSpecified,
                PortOptions = port.PortOptions == null ? null : new Reader.PortTypePortOptions
                {
                    ActivateThisPortForUse = port.PortOptions.ActivateThisPortForUse,
                    TransmissionRate = port.PortOptions.TransmissionRate,
                    Monitor = port.PortOptions.Monitor,
                    EnableAutonegotiation = port.PortOptions.EnableAutoNegotiation,
                    EndOfDetectionOfAccessibleDevices = port.PortOptions.EndOfDetectionOfAccessibleDevices,
                    EndOfTheSyncDomain = port.PortOptions.EndOfTheSyncDomain,
                    EndOfTopologyDiscovery = port.PortOptions.EndOfTopologyDiscovery
                },
                ParameterRecordDataItems = BuildRecords(port.ParameterRecordDataItems)
            }).ToList();
        }

        /// <summary>
        /// The parameter records with the values they set; null when the model gives none.
        /// </summary>
        private static List<Reader.ParameterRecordDataItemsTypeParameterRecordDataItem> BuildRecords(List<PnParameterRecordDataItem> items)
        {
            // Null and empty record lists both give null. Each record's RecordDataItemRefs must
            // not be null.
            if (items == null || items.Count == 0)
            {
                return null;
            }

            return items.Select(item => new Reader.ParameterRecordDataItemsTypeParameterRecordDataItem
            {
                GSDRefIndex = item.GsdRefIndex,
                Ref = item.RecordDataItemRefs.Select(itemRef => new Reader.ParameterRecordDataItemsTypeParameterRecordDataItemRef
                {
                    ByteOffset = itemRef.ByteOffset,
                    BitOffset = (uint)itemRef.BitOffset,
                    BitOffsetSpecified = itemRef.BitOffsetSpecified,
                    Value = itemRef.Value
                }).ToList()
            }).ToList();
        }

        private static Reader.Subnet BuildSubnet(PnSubnetConf subnetConf)
        {
            var ioSystem = subnetConf.IoSystem;
            // A missing domain management, sync domain set or list leaves DomainManagement null.
            var syncDomains = subnetConf.DomainManagement?.SyncDomains?.SyncDomainList;

            return new Reader.Subnet
            {
                SubnetID = subnetConf.SubnetId,
                IOSystem = ioSystem == null ? null : new List<Reader.SubnetIOSystem>
                {
                    new Reader.SubnetIOSystem
                    {
                        // IOSystemNumberSpecified and SendClockSpecified are always true, so the
                        // number and the send clock are written even when zero.
                        IOSystemID = ioSystem.IoSystemId,
                        General = ioSystem.IoSystemGeneral == null ? null : new Reader.SubnetIOSystemGeneral
                        {
                            IOSystemName = ioSystem.IoSystemGeneral.IoSystemName,
                            IOSystemNumber = (uint)ioSystem.IoSystemGeneral.IoSystemNumber,
                            IOSystemNumberSpecified = true
                        }
                    }
                },
                DomainManagement = syncDomains == null ? null : new Reader.SubnetDomainManagement
                {
                    SyncDomains = syncDomains.Select(syncDomain => new Reader.SyncDomainType
                    {
                        SyncDomainID = syncDomain.SyncDomainId,
                        SyncDomainName = syncDomain.SyncDomainName,
                        SendClock = syncDomain.SendClock,
                        SendClockSpecified = true,
                        ActivateHighPerformance = syncDomain.ActivateHighPerformance,
                        PermitUsageOfFastForwarding = syncDomain.PermitUsageOfFastForwarding
                    }).ToList()
                }
            };
        }
    }
}
