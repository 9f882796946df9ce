using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel;
using PnConfigLib.GSDImport;
using PnConfigLib.MWPNProject;
using Xunit;

namespace Tests003Checker
{
    /// <summary>
    /// The input checks of a compile: the sample input files, their devices described by the
    /// GSDML test file, read by ConfigReader, then the GSDML files checked and imported and the
    /// inputs checked (ConsistencyManager.AreInputsValid), as a compile orders the steps.
    /// </summary>
    [Collection("003 consistency log")]
    public class XmlCheckerTests : Tests003.PartState
    {
        private const string s_GsdName = Tests003.GsdTestFile.Name;

        public XmlCheckerTests() : base("pncheck")
        {
        }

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
        /// The sample files with their IO devices pointed at the GSDML test file (beside the list
        /// of nodes, under GSD/), unsynchronized (the file's device is RT only), and the drive's
        /// module at the file's input module, then changed as the case needs; gives the checks'
        /// result.
        /// </summary>
        private bool Check(Action<Configuration, ListOfNodes> change)
        {
            // The list of nodes names "GSD/" paths, and the checks resolve them against the list
            // of nodes file. The copy must therefore sit under GSD beside it.
            Directory.CreateDirectory(Path.Combine(m_Folder, "GSD"));
            File.Copy(Tests003.GsdTestFile.Path(), Path.Combine(m_Folder, "GSD", s_GsdName));
            Configuration configuration = MWConfiguration.CreateConfiguration();
            ListOfNodes listOfNodes = MWListOfNodes.CreateListOfNodes();
            foreach (var device in listOfNodes.DecentralDevice)
            {
                device.GSDPath = "GSD/" + s_GsdName;
                device.GSDRefID = "DAP_1";
            }

            // The test device is RT only, so every device is made unsynchronized.
            configuration.Devices.DecentralDevice.ForEach(d => d.DecentralDeviceInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole = SyncRole.Unsynchronized);
            // Single throws unless there is exactly one V90_1 with exactly one module.
            ModuleType module = configuration.Devices.DecentralDevice.Single(d => d.DeviceRefID == "V90_1").Module.Single();
            module.GSDRefID = "MOD_IN";
            module.Submodule[0].GSDRefID = "SUB_IN";
            module.Submodule[0].SubslotNumber = 1;
            // Only inputs remain, since the module is moved to the file's input module.
            module.Submodule[0].IOAddresses.RemoveAll(address => address is ModuleTypeOutputAddresses);
            // The case's change runs after these defaults, so a case can override any of them.
            change(configuration, listOfNodes);

            string listOfNodesPath = Write("ListOfNodes.xml", listOfNodes);
            new PnConfigLib.ConfigReader.ConfigReader().DeserializeXMLFiles(
                Write("Configuration.xml", configuration), out Configuration readConfiguration,
                listOfNodesPath, out ListOfNodes readListOfNodes,
                Write("Topology.xml", MWTopology.CreateTopology()), true, out Topology topology);

            var manager = new ConsistencyManager();
            // The && stops at the first failing step. Later checks then log nothing, and the last
            // error comes from the step that failed.
            return ListOfNodesChecker.AreGsdmlFilesExist(readListOfNodes.DecentralDevice, listOfNodesPath)
                && Converter.ImportGSDMLs(readListOfNodes, manager, listOfNodesPath)
                && manager.AreInputsValid(readConfiguration, readListOfNodes, topology, listOfNodesPath);
        }

        private static string Text(string key, params object[] arguments)
        {
            // Invariant culture keeps numbers such as 202 formatted the same on any machine. The
            // logged message must match this text exactly.
            return string.Format(CultureInfo.InvariantCulture, ConsistencyMessagesEn.ResourceManager.GetString(key), arguments);
        }

        [Fact]
        public void TheSampleInputsPassTheChecks()
        {
            bool valid = Check((configuration, listOfNodes) => { });

            // On failure, the assertion message lists every log entry.
            Assert.True(valid, string.Join(Environment.NewLine, ConsistencyLogger.s_Logs.Select(l => l.Message)));
            Assert.DoesNotContain(ConsistencyLogger.s_Logs, log => log.Severity == LogSeverity.Error);
        }

        [Fact]
        public void AControllerOnNoSubnetPassesTheChecks()
        {
            bool valid = Check((configuration, listOfNodes) =>
            {
                // Subnet, IO system and sync domain are cleared together, leaving the controller
                // with no network references.
                var pnInterface = configuration.Devices.CentralDevice[0].CentralDeviceInterface;
                (pnInterface.EthernetAddresses.SubnetRefID, pnInterface.EthernetAddresses.IOSystemRefID) = (null, null);
                pnInterface.AdvancedOptions.RealTimeSettings.Synchronization.SyncDomainRefID = null;
            });

            Assert.True(valid, string.Join(Environment.NewLine, ConsistencyLogger.s_Logs.Select(l => l.Message)));
        }

        public static IEnumerable<object[]> Faults()
        {
            // a device whose GSDML file is missing
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) => listOfNodes.DecentralDevice[1].GSDPath = "GSD/missing.xml"),
                "XML_GSDMLExistence", new object[] { "GSD/missing.xml" }
            };

            // an IO address used twice: 202 lies in the drive's input range 200..203
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) => configuration.Devices.DecentralDevice[0].Module = new List<ModuleType>
                {
                    new ModuleType
                    {
                        ModuleID = "S200_1_IN", SlotNumber = 1, GSDRefID = "MOD_IN",
                        Submodule = new List<ModuleTypeSubmodule>
                        {
                            new ModuleTypeSubmodule { SubmoduleID = "S200_1_SUB_IN", SubslotNumber = 1, GSDRefID = "SUB_IN", IOAddresses = new List<object> { new ModuleTypeInputAddresses { StartAddress = 202 } } }
                        }
                    }
                }),
                "XML_CollisionInIOAddress", new object[] { "Input", 202u, 200u, "PROFINETIO-System_100" }
            };

            // an unknown reference: a module the GSDML file does not describe
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) => configuration.Devices.DecentralDevice[2].Module[0].GSDRefID = "MOD_UNKNOWN"),
                "XML_IncorrectGSDRefIDModule", new object[] { "MOD_UNKNOWN", "ID_DRIVE_V90D" }
            };

            // an unknown reference inside the configuration: an isochronous submodule that isn't there
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) =>
                    configuration.Devices.DecentralDevice[2].DecentralDeviceInterface.IsochronousMode.IsochronousSubmodule[0].SubmoduleRefID = "no_such_submodule"),
                "XML_SubModuleRefIDWithoutSubModuleUnderIsochronousModule", new object[] { "no_such_submodule", "V90_1" }
            };
        }

        public static IEnumerable<object[]> CheckedRules()
        {
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) => listOfNodes.PNDriver[0].DeviceVersion = null),
                "XML_DeviceVersionNull", new object[] { "PN_Driver_1" }
            };
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) =>
                {
                    listOfNodes.PNDriver[0].Interface.InterfaceType = PNDriverInterfaceEnum.Custom;
                    listOfNodes.PNDriver[0].Interface.CustomInterfacePath = "custom.xml";
                }),
                "XML_CustomInterfaceFileNotExist", new object[] { "custom.xml" }
            };
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) =>
                {
                    var ioCommunication = configuration.Devices.CentralDevice[0].CentralDeviceInterface.AdvancedOptions.RealTimeSettings.IOCommunication;
                    // The send clock on the controller's IO communication counts only with
                    // SendClockSpecified. The controller is in a sync domain, so the check rejects
                    // it.
                    ioCommunication.SendClock = 1;
                    ioCommunication.SendClockSpecified = true;
                }),
                "XML_SendClockMustBeUnderSyncDomain", new object[] { "PN_Driver_1" }
            };
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) =>
                    ((DecentralIPProtocolTypeSetInTheProject)configuration.Devices.DecentralDevice[0].DecentralDeviceInterface.EthernetAddresses.IPProtocol.Item).SubnetMask = "255.255.0.0"),
                "SubnetMaskDifferenceInIOSystem", new object[] { "PROFINETIO-System_100" }
            };
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) => configuration.Devices.DecentralDevice[0].Module = OutputModule(1, 1)),
                "XML_ParameterRecordDataItemIndexNotUnique", new object[] { 1u, "S200_1_OUT" }
            };
            yield return new object[]
            {
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) => configuration.Devices.DecentralDevice[0].Module = OutputModule(1)),
                "XML_ParameterRecordDataRefIDNotExist", new object[] { 5u, 1u, "S200_1_OUT" }
            };
            yield return new object[]
            {
                // 150 for the record's byte 1, whose allowed values are 0..100
                (Action<Configuration, ListOfNodes>)((configuration, listOfNodes) =>
                {
                    configuration.Devices.DecentralDevice[0].Module = OutputModule(1);
                    var limit = configuration.Devices.DecentralDevice[0].Module[0].ParameterRecordDataItems[0].Ref[0];
                    (limit.ByteOffset, limit.Value) = (1, "150");
                }),
                "XML_ParameterRecordDataNotAllowedValue", new object[0]
            };
        }

        /// <summary>
        /// The file's output module in slot 2, setting the byte at offset 5 of the records with
        /// the indexes given (its record 1 has two bytes).
        /// </summary>
        private static List<ModuleType> OutputModule(params uint[] recordIndexes)
        {
            return new List<ModuleType>
            {
                new ModuleType
                {
                    ModuleID = "S200_1_OUT", SlotNumber = 2, GSDRefID = "MOD_OUT",
                    ParameterRecordDataItems = recordIndexes.Select(index => new ParameterRecordDataItemsTypeParameterRecordDataItem
                    {
                        GSDRefIndex = index,
                        Ref = new List<ParameterRecordDataItemsTypeParameterRecordDataItemRef> { new ParameterRecordDataItemsTypeParameterRecordDataItemRef { ByteOffset = 5, Value = "1" } }
                    }).ToList()
                }
            };
        }

        [Theory]
        [MemberData(nameof(Faults))]
        [MemberData(nameof(CheckedRules))]
        public void AFaultGivesTheErrorThatNamesIt(Action<Configuration, ListOfNodes> change, string key, object[] arguments)
        {
            Assert.False(Check(change));

            // Last throws if no error was logged. The last error is taken because the failing step
            // logs its error after any earlier ones.
            ConsistencyLog log = ConsistencyLogger.s_Logs.Last(l => l.Severity == LogSeverity.Error);
            Assert.Equal(ConsistencyType.XML, log.Type);
            Assert.Equal(Text(key, arguments), log.Message);
        }
    }
}
