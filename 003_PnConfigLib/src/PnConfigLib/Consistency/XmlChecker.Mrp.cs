/*
 * Validates the parts of an XML configuration that deal with ports and media redundancy (MRP)
 * before they are used further. FillXmlPortsAndCheckConsistency rejects duplicate port numbers and
 * adds any ports that the device catalog defines but the XML omits. It then checks that ports sit
 * on permitted, non-colliding physical subslots, and finally sorts the caller's port list in
 * place. CheckMrpDomain walks the central and decentral devices. It rejects devices that are
 * synchronized while taking part in a ring, and uses the helper checks to match ring counts and
 * instance numbers against the catalog limit and to resolve each ring's domain reference. Every
 * check logs an error through ConsistencyLogger and returns false at the first failure, so later
 * checks are not run.
 */
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.Importer.GSDImport.Helper;
using PnConfigLib.PnProjectManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PnConfigLib.Consistency
{
    // Checks pn specific configuration from the Xml file to be consistent.
    internal partial class XmlChecker
    {
        /// <summary>
        /// Check the ports that are mentioned in the xml. If there are ports defined on the submodule that
        /// are not mentioned in the xml then a proposal for how to configure such ports is made.
        /// </summary>
        /// <param name="portCatalog">Ports of the GSD submodule</param>
        /// <param name="xmlPorts">Ports from the Xml</param>
        private bool FillXmlPortsAndCheckConsistency(Dictionary<int, PortCatalog> systemDefinedPortLookup, List<PortType> xmlPorts, ICollection<uint> physicalSubSlots, SortedList<uint, PortCatalog> portCatalog = null)
        {
            // For every subslot of the device: get all defined ports from device catalog model and add port specific data.
            var systemDefinedFilledPorts = new Dictionary<uint, PortCatalog>();
            // The dictionary starts empty and is filled by the call, keyed by subslot number; its
            // keys drive the fill-up loop below.
            ConfigureManager.FillSystemDefinedValuesToPort(systemDefinedPortLookup, portCatalog, systemDefinedFilledPorts);

            // This is the caller's list, not a copy, so every port added and the final reordering
            // are visible to the caller.
            var completePorts = xmlPorts;
            // A byte, so port numbers generated by the fill-up loop start at 1 and count one per
            // system-defined subslot.
            byte iPortNumberCursor = 0;
            List<uint> alreadyKnownPortIds = new List<uint>();
            foreach (var p in completePorts)
            {
                if (alreadyKnownPortIds.Contains(p.PortNumber))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_PortNumberUsedMultipleTimes", p.PortNumber);
                    return false;
                }

                alreadyKnownPortIds.Add(p.PortNumber);
            }
            
            // Port numbers are assigned to subslots by position: the first key gets port 1, the
            // second port 2, and so on. For example, with keys 0x8001 and 0x8002 and an XML port 2
            // whose subslot is 0, port 1 is created on 0x8001 and port 2 is given subslot 0x8002.
            foreach (uint subslotNumberCursor in systemDefinedFilledPorts.Keys)
            {
                iPortNumberCursor++;
                // Because xmlPorts and completePorts are the same list, this also sees ports added
                // in earlier iterations, but those carry smaller numbers and cannot match.
                if (xmlPorts.All(p => p.PortNumber != iPortNumberCursor))
                {
                    var fillUpPort = new PortType { SubslotNumber = (ushort)subslotNumberCursor, PortNumber = iPortNumberCursor };
                    // The GsdId attribute is copied only when present; otherwise the added port
                    // keeps its default GSDRefID.
                    if (systemDefinedFilledPorts[subslotNumberCursor].AttributeAccess.AttributeList.ContainsKey("GsdId"))
                    {
                        fillUpPort.GSDRefID = systemDefinedFilledPorts[subslotNumberCursor].AttributeAccess.AttributeList["GsdId"] as string;
                    }
                    
                    completePorts.Add(fillUpPort);
                }
                else
                {
                    // A subslot of 0 in the XML means "not given", so the catalog subslot is
                    // taken; any other value must match the catalog subslot at this position.
                    if (xmlPorts.Find(p => p.PortNumber == iPortNumberCursor).SubslotNumber == 0)
                    {
                        completePorts.Find(p => p.PortNumber == iPortNumberCursor).SubslotNumber = (ushort)subslotNumberCursor;
                    }
                    else if (subslotNumberCursor != xmlPorts.Find(p => p.PortNumber == iPortNumberCursor).SubslotNumber)
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_SubslotNumberConfigurationIsWrong", subslotNumberCursor);
                        return false;
                    }
                }
            }

            var physicalSubslotsUsedByPorts = new List<int>();
            foreach (var xmlPort in completePorts)
            {
                Port portModel = new Port(xmlPort.PortNumber, xmlPort.SubslotNumber);
                // The physical subslot is read back from the newly built Port model rather than
                // from the XML port type.
                int subModSlot = portModel.AttributeAccess.GetAnyAttribute<int>("PnSubslotNumber", new AttributeAccessCode());
                if (subModSlot != 0) // 0 means the port is no submodule
                {
                    // The allowed-subslot check applies only when a port catalog was passed;
                    // without one, only collisions are checked.
                    if (portCatalog != null && !physicalSubSlots.Contains((uint) subModSlot) && !portCatalog.ContainsKey((uint) subModSlot))
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_PortSubmoduleNotHavePhysicalSubslot", subModSlot, portModel.Id);
                        return false;
                    }

                    // Two ports mapping to the same nonzero physical subslot are rejected.
                    if (!physicalSubslotsUsedByPorts.Contains(subModSlot))
                    {
                        physicalSubslotsUsedByPorts.Add(subModSlot);
                    }
                    else
                    {
                        ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_CollisionForPhysicalSubslot", subModSlot);
                        return false;
                    }
                }
            }

            // The list is copied, cleared and refilled so that the caller's list object itself
            // ends up ordered by port number.
            var sortedPorts = new List<PortType>(completePorts);
            completePorts.Clear();
            completePorts.AddRange(sortedPorts.OrderBy(portNum => portNum.PortNumber).ToList());
            return true;
        }

        private bool IsMrpdConfigured(List<MrpRingType> mrpRings, SyncRole syncRole, string deviceId)
        {
            // A null ring list, or rings in which every role is Notdeviceinthering, counts as no
            // participation. A synchronized device that takes part in any ring is reported and
            // rejected.
            if (syncRole != SyncRole.Unsynchronized && mrpRings != null && mrpRings.Any(r => r.MrpRole != MrpRole.Notdeviceinthering))
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_MrpdNotSupported", deviceId, syncRole);
                return true;
            }

            return false;
        }

        private bool CheckMrpDomain(Configuration configuration, ListOfNodes listOfNodes)
        {
            // Central devices get only the synchronization check and the domain-reference check;
            // instance counts are not checked for them.
            foreach (var xmlCentralDevice in configuration.Devices.CentralDevice)
            {
                var mrpRings = xmlCentralDevice.CentralDeviceInterface.AdvancedOptions.MediaRedundancy;
                var syncRole = xmlCentralDevice.CentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole;

                if (IsMrpdConfigured(mrpRings, syncRole, xmlCentralDevice.DeviceRefID))
                {
                    return false;
                }

                foreach (var xmlMrpRing in mrpRings)
                {
                    // Domains from all subnets are flattened together, so a ring may refer to a
                    // domain defined in any subnet.
                    if (!CheckMrpDomainRefId(configuration.Subnet.SelectMany(s => s.DomainManagement.MrpDomains), xmlMrpRing.MrpDomainRefID, xmlCentralDevice.DeviceRefID))
                    {
                        return false;
                    }
                }
            }

            foreach (var xmlDecentralDevice in configuration.Devices.DecentralDevice)
            {
                var mrpRings = xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.MediaRedundancy;
                var syncRole = xmlDecentralDevice.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole;

                if (IsMrpdConfigured(mrpRings, syncRole, xmlDecentralDevice.DeviceRefID))
                {
                    return false;
                }

                // This check comes after IsMrpdConfigured, which skips a null mrpRings, so it
                // guards only the steps below.
                if (mrpRings == null)
                {
                    continue;
                }

                // Without a node list there is no catalog to look up, so instance limits cannot be
                // derived and the device is skipped entirely.
                if (listOfNodes.DecentralDevice == null)
                {
                    continue;
                }

                // Stays 0 when no node matches the interface reference, which turns off the count
                // check in CheckMrpRingInstances.
                uint maxInstanceCount = 0;
                var listDevice = listOfNodes.DecentralDevice.FirstOrDefault(device => device.Interface.InterfaceID == xmlDecentralDevice.DecentralDeviceInterface.InterfaceRefID);
                if (listDevice != null)
                {
                    var catalogDevice = DecentralDeviceCatalogHelper.GetDecentralDeviceCatalogWithGsdPath(listDevice.GSDPath, listDevice.GSDRefID);
                    maxInstanceCount = catalogDevice.Interface.AttributeAccess.GetAnyAttribute<uint>("PnMrpMaxInstances", new AttributeAccessCode());
                    // A catalog that supports MRP but gives no instance maximum is treated as
                    // allowing exactly one instance.
                    if (maxInstanceCount == 0 && catalogDevice.Interface.AttributeAccess.GetAnyAttribute<bool>("PnMrpSupported", new AttributeAccessCode()))
                    {
                        maxInstanceCount = 1;
                    }
                }

                if (!CheckMrpRingInstances(mrpRings, xmlDecentralDevice.DeviceRefID, maxInstanceCount))
                {
                    return false;
                }
                
                foreach (var xmlMrpRing in mrpRings)
                {
                    // A single ring without an instance number is accepted as is. Once several
                    // rings exist, or an instance number is given, that number must fall within
                    // 1..maxInstanceCount.
                    if ((mrpRings.Count > 1) || (mrpRings.Count == 1 && xmlMrpRing.InstanceNumberSpecified))
                    {
                        if (!CheckMrpInstanceNumber(xmlMrpRing.InstanceNumber, maxInstanceCount, xmlDecentralDevice.DeviceRefID, xmlMrpRing.MrpDomainRefID))
                        {
                            return false;
                        }
                    }

                    if (!CheckMrpDomainRefId(configuration.Subnet.SelectMany(s => s.DomainManagement.MrpDomains), xmlMrpRing.MrpDomainRefID, xmlDecentralDevice.DeviceRefID))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private static bool CheckMrpRingInstances(IReadOnlyCollection<MrpRingType> mrpRings, string deviceId, uint maxInstanceCount)
        {
            // When a limit is known, the ring count must equal it exactly, not merely stay below
            // it. For example, a limit of 2 with one ring logs XML_MrpRingCount.
            if ((maxInstanceCount > 0) && (mrpRings.Count > 0) && (maxInstanceCount != mrpRings.Count))
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_MrpRingCount", deviceId, maxInstanceCount, mrpRings.Count);
                return false;
            }

            // Zero or one ring needs no instance numbers and cannot collide.
            if (mrpRings.Count <= 1)
            {
                return true;
            }

            if (!mrpRings.All(ring => ring.InstanceNumberSpecified))
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_MrpRingInstanceNumberIsSpecified", deviceId);
                return false;
            }

            // If the distinct count is smaller than the ring count, at least two rings share an
            // instance number.
            if (mrpRings.Select(ring => ring.InstanceNumber).Distinct().Count() != mrpRings.Count)
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_MrpInstanceNumberUniqueness", deviceId);
                return false;
            }

            return true;
        }

        private static bool CheckMrpInstanceNumber(int instanceNumber, uint maxInstancesNumber, string deviceId, string mrpDomainId)
        {
            // Valid instance numbers are 1-based and bounded by the limit. With a limit of 0,
            // every number fails.
            if ((instanceNumber >= 1) && (instanceNumber <= maxInstancesNumber))
            {
                return true;
            }

            StringBuilder sb = new StringBuilder();
            // Builds the list of allowed values for the message. For a limit of 3 it gives "1, 2,
            // 3"; for a limit of 0 it stays empty.
            for (int instanceCursor = 1; instanceCursor <= maxInstancesNumber; instanceCursor++)
            {
                sb.Append(instanceCursor);

                if (instanceCursor != maxInstancesNumber)
                {
                    sb.Append(", ");
                }
            }

            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_MrpInstanceNumberConsistency", sb, deviceId, mrpDomainId);

            return false;
        }

        private bool CheckMrpDomainRefId(IEnumerable<MrpDomainType> mrpDomains, string mrpDomainRefId, string deviceId)
        {
            // Uses an exact string comparison. An empty domain collection makes All true, so every
            // reference fails.
            if (mrpDomains.All(domain => domain.MrpDomainID != mrpDomainRefId))
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_MrpDomainRefIdConsistency", mrpDomainRefId, deviceId);
                return false;
            }

            return true;
        }
    }
}
