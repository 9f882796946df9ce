using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PnConfigLib.Compiler.DataTypes;
using PnConfigLib.Compiler.DataTypes.Interfaces;
using PnConfigLib.Compiler.DataTypes.Variable;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.MicroWin.PnData;
using PnConfigLib.MicroWin.PnModel.Configuration;
using PnConfigLib.MicroWin.PnModel.ListOfNodes;
using PnConfigLib.MicroWin.PnModel.Topology;
using Xunit;
using CompiledCentralDevice = PnConfigLib.Compiler.DataTypes.CentralDevice;
using PclCentralDevice = PnConfigLib.DataModel.PCLObjects.CentralDevice;

namespace Tests003ModelApi
{
    /// <summary>
    /// Sharing this collection with the other 003 test classes makes xUnit run them one after
    /// another rather than in parallel.
    /// </summary>
    [Collection("003 consistency log")]
    public class ModelApiTests : Tests003.PartState
    {
        public ModelApiTests() : base("pnmodel")
        {
        }

        /// <summary>
        /// File.Create overwrites any earlier file. The using block closes the stream before the
        /// path is returned, so the reader gets a complete file.
        /// </summary>
        private string Write<T>(string name, T model)
        {
            string path = Path.Combine(m_Folder, name);
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, model);
            }

            return path;
        }

        /// <summary>
        /// SubslotNumberSpecified has to be set along with the number. The round-trip test expects
        /// it to come back true for the second port.
        /// </summary>
        private static PnDevicePort Port(byte number, int subslot) => new PnDevicePort
        {
            PortNumber = number,
            SubslotNumber = subslot,
            SubslotNumberSpecified = true,
            PortOptions = new PnDevicePortOptions { ActivateThisPortForUse = true, TransmissionRate = TransmissionRate.TP100MbpsFullDuplex, EnableAutoNegotiation = true, EndOfTheSyncDomain = true }
        };

        /// <summary>
        /// A null ip gives SetByTheIOController with no project settings; any other value gives
        /// SetInTheProject with a /24 mask. The device name is the id in lower case ("DeviceB_1"
        /// gives "deviceb_1"), matching the DeviceName in the list of nodes. Every device is a sync
        /// slave on PNIE_1, PROFINETIO-System_100 and Sync-Domain1, which BuildModel defines for
        /// the controller and subnet.
        /// </summary>
        private static PnDeviceConf Device(string id, string ip, uint number) => new PnDeviceConf
        {
            DeviceRefId = id,
            DeviceInterface = new PnDeviceInterface
            {
                InterfaceRefId = id + "_Interface",
                EthernetAddresses = new PnDeviceEthernetAddresses
                {
                    SubnetRefId = "PNIE_1",
                    IoSystemRefId = "PROFINETIO-System_100",
                    IpProtocol = new PnDeviceIpProtocol
                    {
                        ItemChoiceType = ip == null ? ItemChoiceType.SetByTheIOController : ItemChoiceType.SetInTheProject,
                        IpProtocolSetInTheProject = ip == null ? null : new PnDeviceIpProtocolSetInTheProject { IpAddress = ip, SubnetMask = "255.255.255.0" }
                    },
                    ProfinetDeviceName = new PnDeviceName { DeviceName = id.ToLowerInvariant(), DeviceNumber = number }
                },
                AdvancedOptions = new PnDeviceAdvancedOptions
                {
                    RealTimeSettings = new PnDeviceAdvancedOptionsRealTimeSettings
                    {
                        Synchronization = new PnDeviceAdvancedOptionsRealTimeSettingsSynchronization { SyncRole = SyncRole.SyncSlave, SyncDomainRefId = "Sync-Domain1" }
                    }
                }
            }
        };

        /// <summary>
        /// A controller and two devices on one subnet in a line, the second device isochronous
        /// with a drive module and its ports on the interface.
        /// </summary>
        private static (PnConfiguration, PnListOfNodes, PnTopology) BuildModel()
        {
            // With no address, device A is asserted to come back as SetByTheIOController.
            var deviceA = Device("DeviceA_1", null, 1);
            var deviceB = Device("DeviceB_1", "192.168.2.127", 2);
            // The read-back checks the second port: number 2 with subslot 0x8002 (32770) as a
            // ushort.
            deviceB.DeviceInterface.AdvancedOptions.Ports.Add(Port(1, 0x8001));
            deviceB.DeviceInterface.AdvancedOptions.Ports.Add(Port(2, 0x8002));
            deviceB.DeviceInterface.IsochronousMode = new PnDeviceIsochronousMode { IsoModeEnabled = true };
            // These references must name the module and submodule added just below. The test
            // asserts that they match after reading back.
            deviceB.DeviceInterface.IsochronousMode.IsochronousSubmodules.Add(new PnDeviceIsochronousSubmodule { ModuleRefId = "ID_MODULE_B", SubModuleRefId = "standard_deviceb_150" });
            var module = new PnDeviceModule { ModuleId = "ID_MODULE_B", SlotNumber = 1, GsdRefId = "IDM_DRIVE" };
            // The input address must stay the first IO address and the output the second, because
            // the assertions index them that way.
            module.SubModuleList.Add(new PnDeviceSubModule
            {
                SubModuleId = "standard_deviceb_150",
                SubSlotNumber = 3,
                GsdRefId = "IDS_TEL105",
                IoAddress = new PnDeviceSubmoduleInOutAddress { InputAddress = new PnDeviceSubModuleInputAddress(200), OutputAddress = new PnDeviceSubModuleOutputAddress(210) }
            });
            deviceB.DeviceModules.Add(module);

            var configuration = new PnConfiguration
            {
                ControllerConf = new PnControllerConf
                {
                    DeviceRefId = "PN_Driver_1",
                    DeviceInterface = new PnControllerInterface
                    {
                        InterfaceRefId = "PN_Driver_1_Interface",
                        EthernetAddresses = new PnControllerEthernetAddresses
                        {
                            SubnetRefId = "PNIE_1",
                            IoSystemRefId = "PROFINETIO-System_100",
                            IpProtocol = new PnControllerIpProtocol { IpProtocolSetInProject = new PnControllerIpProtocolSetInProject("192.168.2.1", "255.255.255.0", "0.0.0.0") },
                            StationName = new PnControllerName { DeviceName = "plc200smart" }
                        },
                        AdvancedOptions = new PnControllerAdvancedOptions { SyncRole = SyncRole.SyncMaster, SyncDomainRefId = "Sync-Domain1", ApplicationCycle = 2f, ApplicationCycleSpecified = true }
                    }
                },
                DeviceListConf = { deviceA, deviceB },
                SubnetConf = new PnSubnetConf
                {
                    SubnetId = "PNIE_1",
                    IoSystem = new PnIoSystem { IoSystemId = "PROFINETIO-System_100", IoSystemGeneral = new IoSystemGeneral { IoSystemName = "PROFINET IO-System", IoSystemNumber = 100 } },
                    DomainManagement = new PnDomainManagement
                    {
                        SyncDomains = new PnSyncDomains { SyncDomainList = new List<PnSyncDomain> { new PnSyncDomain { SyncDomainId = "Sync-Domain1", SyncDomainName = "Sync-Domain_1", SendClock = 2f } } }
                    }
                }
            };

            // The DeviceId and InterfaceId values must equal the configuration's DeviceRefId and
            // InterfaceRefId. The catalogue test shows that CP1625Host gives two controller ports.
            var listOfNodes = new PnListOfNodes
            {
                ControllerNode = new PnControllerNode
                {
                    DeviceId = "PN_Driver_1",
                    DeviceName = "PROFINET Driver",
                    DeviceVersion = "v3.1",
                    Interface = new PnControllerInterfaceNode { InterfaceId = "PN_Driver_1_Interface", InterfaceName = "PN_Driver_1_Interface", InterfaceType = PNDriverInterfaceEnum.CP1625Host }
                },
                DeviceNodeList =
                {
                    new PnDeviceNode { DeviceId = "DeviceA_1", DeviceName = "devicea_1", GsdPath = "GSDML-V2.42-Examplevendor-DeviceA-20240101.xml", GsdRefId = "IDD_A", Interface = new PnDeviceInterfaceNode { InterfaceId = "DeviceA_1_Interface", InterfaceName = "DeviceA_1_Interface" } },
                    new PnDeviceNode { DeviceId = "DeviceB_1", DeviceName = "deviceb_1", GsdPath = "GSDML-V2.32-Examplevendor-DeviceB-20240101.xml", GsdRefId = "IDD_B", Interface = new PnDeviceInterfaceNode { InterfaceId = "DeviceB_1_Interface", InterfaceName = "DeviceB_1_Interface" } }
                }
            };

            // This builds the interface id the same way Device does (id + "_Interface"), so
            // topology references match the configuration.
            PnInterconnectedPort At(string device, int port) => new PnInterconnectedPort { DeviceRefId = device, InterfaceRefId = device + "_Interface", PortNumber = port };
            // This is a line: controller port 1 to device A port 1, then device A port 2 to device
            // B port 2.
            var topology = new PnTopology
            {
                PortInterconnectionList =
                {
                    new PnPortInterconnection { LocalPort = At("PN_Driver_1", 1), PartnerPort = At("DeviceA_1", 1) },
                    new PnPortInterconnection { LocalPort = At("DeviceA_1", 2), PartnerPort = At("DeviceB_1", 2) }
                }
            };
            // Only this one partner port is marked. The test expects false on the local port and
            // true here, so the flag must be carried per port.
            topology.PortInterconnectionList[1].PartnerPort.SlotNumberSpecified = true;
            return (configuration, listOfNodes, topology);
        }

        /// <summary>
        /// Comparing the serialized XML compares whole object graphs without relying on Equals.
        /// </summary>
        private static string ToXml<T>(T model)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, model);
            return writer.ToString();
        }

        [Fact]
        public void TheModelObjectsGiveTheReaderModelTheFilesReadBack()
        {
            var (pnConfiguration, pnListOfNodes, pnTopology) = BuildModel();
            Configuration built = ConfigurationHelper.BuildConfiguration(pnConfiguration);
            ListOfNodes builtNodes = ListOfNodesHelper.BuildListOfNodes(pnListOfNodes);
            Topology builtTopology = TopologyHelper.BuildTopology(pnTopology);
            // This links the configuration to the topology built here. The read-back value is
            // expected to be "TopologyID".
            built.TopologyRefID = builtTopology.TopologyID;

            // The three Write calls run in argument order, so every file exists before the reader
            // opens any of them.
            new PnConfigLib.ConfigReader.ConfigReader().DeserializeXMLFiles(
                Write("Configuration.xml", built), out Configuration configuration,
                Write("ListOfNodes.xml", builtNodes), out ListOfNodes listOfNodes,
                Write("Topology.xml", builtTopology), true, out Topology topology);

            // Identical XML before and after shows that the files lose nothing through the reader.
            Assert.Equal(ToXml(built), ToXml(configuration));
            Assert.Equal(ToXml(builtNodes), ToXml(listOfNodes));
            Assert.Equal(ToXml(builtTopology), ToXml(topology));

            // the references between the three files meet
            Assert.Equal(listOfNodes.ListOfNodesID, configuration.ListOfNodesRefID);
            Assert.Equal(listOfNodes.ListOfNodesID, topology.ListOfNodesRefID);
            Assert.Equal("TopologyID", configuration.TopologyRefID);

            var controller = Assert.Single(configuration.Devices.CentralDevice).CentralDeviceInterface;
            // IPProtocol.Item is typed as object. The cast throws if the reader gives another
            // choice than the project-set one.
            Assert.Equal("192.168.2.1", ((CentralIPProtocolTypeSetInTheProject)controller.EthernetAddresses.IPProtocol.Item).IPAddress);
            Assert.Equal("plc200smart", controller.EthernetAddresses.PROFINETDeviceName.Item);
            Assert.Equal(2f, controller.AdvancedOptions.IsochronousMode.ApplicationCycle);
            Assert.Equal(SyncRole.SyncMaster, controller.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole);

            // The reader keeps the order of DeviceListConf, and the indexes below rely on that.
            Assert.Equal(new[] { "DeviceA_1", "DeviceB_1" }, configuration.Devices.DecentralDevice.Select(d => d.DeviceRefID));
            var deviceA = configuration.Devices.DecentralDevice[0].DecentralDeviceInterface;
            Assert.Equal(ItemChoiceType.SetByTheIOController, deviceA.EthernetAddresses.IPProtocol.ItemElementName);
            var deviceB = configuration.Devices.DecentralDevice[1];
            Assert.Equal("192.168.2.127", ((DecentralIPProtocolTypeSetInTheProject)deviceB.DecentralDeviceInterface.EthernetAddresses.IPProtocol.Item).IPAddress);
            Assert.Equal(2u, deviceB.DecentralDeviceInterface.EthernetAddresses.PROFINETDeviceName.DeviceNumber);
            var port = deviceB.DecentralDeviceInterface.AdvancedOptions.Ports[1];
            Assert.Equal((2, (ushort)0x8002, true, true), (port.PortNumber, port.SubslotNumber, port.SubslotNumberSpecified, port.PortOptions.EnableAutonegotiation));
            var isochronous = Assert.Single(deviceB.DecentralDeviceInterface.IsochronousMode.IsochronousSubmodule);
            var submodule = Assert.Single(Assert.Single(deviceB.Module).Submodule);
            Assert.Equal((isochronous.ModuleRefID, isochronous.SubmoduleRefID), (deviceB.Module[0].ModuleID, submodule.SubmoduleID));
            // IOAddresses holds mixed types, so each entry's type is checked before its start
            // address.
            Assert.Equal(200u, Assert.IsType<ModuleTypeInputAddresses>(submodule.IOAddresses[0]).StartAddress);
            Assert.Equal(210u, Assert.IsType<ModuleTypeOutputAddresses>(submodule.IOAddresses[1]).StartAddress);

            var subnet = Assert.Single(configuration.Subnet);
            Assert.Equal(100u, Assert.Single(subnet.IOSystem).General.IOSystemNumber);
            // SendClockSpecified comes back true because the sync domain was given a SendClock of
            // 2.
            Assert.True(Assert.Single(subnet.DomainManagement.SyncDomains).SendClockSpecified);

            Assert.Equal(PNDriverInterfaceEnum.CP1625Host, Assert.Single(listOfNodes.PNDriver).Interface.InterfaceType);
            Assert.Equal("GSDML-V2.32-Examplevendor-DeviceB-20240101.xml", listOfNodes.DecentralDevice[1].GSDPath);

            var link = topology.PortInterconnection[1];
            Assert.Equal(("DeviceA_1", 2u, false), (link.LocalPort.DeviceRefID, link.LocalPort.PortNumber, link.LocalPort.SlotNumberSpecified));
            Assert.Equal(("DeviceB_1_Interface", true), (link.PartnerPort.InterfaceRefID, link.PartnerPort.SlotNumberSpecified));
        }

        /// <summary>
        /// Adds the variables and returns the same node, so a tree can be built in one expression.
        /// </summary>
        private static T Node<T>(T node, params IVariable[] variables) where T : ProjectTreeNodeBase
        {
            node.Variables.AddRange(variables);
            return node;
        }

        /// <summary>
        /// The fields are kept in the order given, under the DataRecordsTransferSequence attribute
        /// id.
        /// </summary>
        private static CompositeVariable Fields(params Field[] fields)
        {
            var variable = new CompositeVariable(CompilerConstants.AttributeId.DataRecordsTransferSequence);
            fields.ToList().ForEach(variable.AddField);
            return variable;
        }

        /// <summary>
        /// A record: class id, header (mask, API, slot, subslot, transfer sequence, number), body
        /// length, then key, length and data of each field.
        /// </summary>
        private static void Record(BinaryWriter writer, uint classRid, uint mask, uint slot, uint subslot, uint transferSequence, uint number, params Field[] fields)
        {
            // API is always written as 0. The body length is the sum of the fields' Length values
            // only, without their key and length words.
            foreach (uint value in new[] { classRid, mask, 0u, slot, subslot, transferSequence, number, (uint)fields.Sum(f => f.Length) })
            {
                writer.Write(value);
            }

            foreach (var field in fields)
            {
                writer.Write(field.Key);
                writer.Write(field.Length);
                writer.Write(field.Value);
            }
        }

        [Fact]
        public void TheCompiledTreeIsWrittenAsItsBinaryRecords()
        {
            // Controller, interface and port become three records. The IO system carries a head
            // module with one module, one submodule and the network parameters.
            var ioSystem = new IOSystem("PROFINETIO-System_100");
            var device = new DecentralDevice("DeviceB_1");
            var controller = Node(new CompiledCentralDevice(new PclCentralDevice("PN_Driver_1")), Fields(new Field(0x10, new byte[] { 1, 2 })));
            controller.ChildNodes.Add(Node(new ControllerInterfaceSubmodule(new Interface("PN_Driver_1_Interface")), new Key(2, 0x8000), Fields(new Field(32811, new byte[10]))));
            controller.ChildNodes.Add(Node(new ControllerPortSubmodule(new Port(1, 0x8001)), Fields(new Field(5, new byte[] { 0xAA }))));
            var submodule = new Submodule(null, 3);
            submodule.AttributeAccess.AddAnyAttribute("Name", "Standard telegram 105");
            var module = Node(new IODeviceModuleLean(new Module("ID_MODULE_B")), new Key(1, 2));
            module.ChildNodes.Add(Node(new SubmoduleNode(submodule), new Key(2, 3), Fields(new Field(0x20, new byte[] { 9 }))));
            var headModule = Node(new IODeviceHeadmodule(device), new Key(3, 1));
            headModule.ChildNodes.Add(module);
            headModule.ChildNodes.Add(Node(new IODeviceNetworkParameters(device), Fields(new Field(0x30, new byte[] { 4, 5 }))));
            // This ushort variable sets the transfer sequence of the IO system's header (7), not a
            // body. That record has no fields and a body length of 0.
            var system = Node(new DecentralIOSystem(ioSystem), new SimpleVariable<ushort>(CompilerConstants.AttributeId.DataRecordsTransferSequence, 7));
            system.ChildNodes.Add(headModule);

            string path = Path.Combine(m_Folder, "pn.db");
            // The list order sets the file order: all controller records come before the IO
            // system's.
            new PnDataParser(new List<IProjectTreeNode> { controller, system }).SaveHwConfigurationData(path);

            var expected = new MemoryStream();
            using (var writer = new BinaryWriter(expected))
            {
                // Header values the tree gives no key for are written as all ones. For example,
                // the controller record has no slot, subslot or number.
                const uint unset = uint.MaxValue;
                var interfaceData = new byte[10];
                interfaceData[9] = 1; // the interface and port records of these keys are marked
                Record(writer, 0x02, 0x00, unset, unset, 0, unset, new Field(0x10, new byte[] { 1, 2 }));
                Record(writer, 0x03, 0x16, 1, 0x8000, 0, 0, new Field(32811, interfaceData));
                Record(writer, 0x04, 0x12, 1, unset, 0, 0, new Field(5, new byte[] { 0xAA }));
                Record(writer, 0x05, 0x08, unset, unset, 7, unset);
                Record(writer, 0x06, 0x10, unset, unset, 0, 1);
                // The network-parameters record comes before the module's record, although it was
                // added to the head module after it.
                Record(writer, 0x0b, 0x10, unset, unset, 0, 0, new Field(0x30, new byte[] { 4, 5 }));
                Record(writer, 0x07, 0x12, 2, unset, 0, 0);
                // The submodule record takes slot 2 from its module's key and subslot 3 from its
                // own.
                Record(writer, 0x09, 0x17, 2, 3, 0, 0, new Field(0x20, new byte[] { 9 }));
            }

            // The comparison is byte for byte, so any change in record order, header width or
            // field layout fails.
            Assert.Equal(expected.ToArray(), File.ReadAllBytes(path));
        }
    }
}
