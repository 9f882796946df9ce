using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using PnConfigLib;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel;
using PnConfigLib.HWCNBL;
using PnConfigLib.HWCNBL.DomainManagement;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.MicroWin.MWPNProject;
using PnConfigLib.MicroWin.PnModel.Configuration;
using PnConfigLib.MicroWin.PnModel.ListOfNodes;
using PnConfigLib.MicroWin.PnModel.Topology;
using PnConfigLib.MWPNProject;
using PnConfigLib.PnPlannerAdapter;
using PnConfigLib.PnProjectManager;
using Xunit;
using Interface = PnConfigLib.DataModel.PCLObjects.Interface;

namespace Tests003Compile
{
    /// <summary>
    /// A whole compile through PNProject and MWPNProject, on the example's configuration (a
    /// controller and two IO blocks on one subnet, the first isochronous), copied for each test.
    /// </summary>
    [Collection("003 consistency log")]
    public class CompileTests : Tests003.PartState
    {
        /// <summary>
        /// Every copied file and every Change on the description use this file name. ExampleFolder
        /// also looks for it to recognise the example folder.
        /// </summary>
        private const string s_GsdName = "GSDML-V2.35-Samplemaker-IOBlock-20250101.xml";

        public CompileTests() : base("pncompile")
        {
            foreach (string file in Directory.GetFiles(ExampleFolder(), "*.xml"))
            {
                // File.Copy throws if a file of that name is already there, so each test needs a
                // folder without these files. Only the .xml files are copied.
                File.Copy(file, Path.Combine(m_Folder, Path.GetFileName(file)));
            }
        }

        private static string ExampleFolder()
        {
            // Walks up from the test binaries to the first folder above that holds
            // examples/PnConfigExample with the GSDML file in it. It throws if no such folder
            // exists.
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "examples", "PnConfigExample");
                if (File.Exists(Path.Combine(path, s_GsdName)))
                {
                    return path;
                }
            }

            throw new DirectoryNotFoundException("examples/PnConfigExample");
        }

        /// <summary>
        /// The copied files, changed as the case needs, compiled through PNProject.Run.
        /// </summary>
        private PnConfigLibResult RunFiles(Action<XDocument, XDocument> change = null, bool withTopology = true)
        {
            string configuration = Path.Combine(m_Folder, "Configuration.xml");
            string listOfNodes = Path.Combine(m_Folder, "ListOfNodes.xml");
            XDocument configurationDocument = XDocument.Load(configuration);
            XDocument listOfNodesDocument = XDocument.Load(listOfNodes);
            // The changes are saved back to the copied files before Run, because Run reads the
            // configuration and the list of nodes from those paths.
            change?.Invoke(configurationDocument, listOfNodesDocument);
            configurationDocument.Save(configuration);
            listOfNodesDocument.Save(listOfNodes);
            // The topology path is passed only when asked for, so a configuration that names no
            // topology can be run without it.
            return withTopology
                ? new PNProject().Run(configuration, listOfNodes, Path.Combine(m_Folder, "Topology.xml"))
                : new PNProject().Run(configuration, listOfNodes);
        }

        /// <summary>
        /// The copied file of the name given, changed as the case needs.
        /// </summary>
        private void Change(string file, Func<string, string> change)
        {
            string path = Path.Combine(m_Folder, file);
            File.WriteAllText(path, change(File.ReadAllText(path)));
        }

        private static XElement Device(XDocument configuration, string id)
        {
            return configuration.Descendants("DecentralDevice").Single(device => (string)device.Attribute("DeviceRefID") == id);
        }

        private static string Messages(PnConfigLibResult result)
        {
            return string.Join(Environment.NewLine, result.Messages.Select(message => $"{message.Severity}: {message.Message}"));
        }

        private static XElement IoDevice(XDocument document, string name)
        {
            // Only device objects carry a GSDMLFile element. A shared device's module proxy is
            // also named after the device (see io-block-2 in the shared-device test), and without
            // this filter Single would throw.
            return document.Root.Descendants("Object").Single(o => (string)o.Attribute("Name") == name && o.Element("GSDMLFile") != null);
        }

        private static string IoMapping(XElement device)
        {
            // The IOmapping values are joined in document order, so their order in the output
            // fixes the string compared.
            XElement mapping = device.Descendants("Variable").Single(v => (string)v.Attribute("Name") == "IOmapping").Element("Value");
            return string.Join(" ", mapping.Elements("Element").Select(e => e.Value));
        }

        [Fact]
        public void AValidConfigurationWithATopologyCompilesOneDocumentPerControllerWithTheDevicesAddressesAndRecords()
        {
            // the controller's interface is a Custom one (the catalogue's own file, whose first entry is the 2-port host), as
            // the controller's records need
            using (Stream catalogue = typeof(Catalog).Assembly.GetManifestResourceStream(Catalog.s_CentralDeviceCatalogResource))
            using (FileStream custom = File.Create(Path.Combine(m_Folder, "custom.xml")))
            {
                // The catalogue's embedded file is copied unchanged as the controller's Custom
                // interface file, whose first entry is the 2-port host.
                catalogue.CopyTo(custom);
            }

            PnConfigLibResult result = RunFiles((configuration, listOfNodes) =>
            {
                XElement controllerInterface = listOfNodes.Root.Element("PNDriver").Element("Interface");
                controllerInterface.SetAttributeValue("InterfaceType", "Custom");
                controllerInterface.SetAttributeValue("CustomInterfacePath", "custom.xml");
            });

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            // Exactly one document is returned, and it is the one keyed by the controller's id.
            XDocument document = Assert.Single(result.ReturnObject, pair => pair.Key == "PNDriver_1").Value;
            Assert.Single(result.ReturnObject);

            // input base and length, output base and length
            Assert.Equal("0 4 0 0", IoMapping(IoDevice(document, "io-block-1")));
            Assert.Equal("0 0 0 2", IoMapping(IoDevice(document, "io-block-2")));

            // the device's records: its IP suite (192.168.0.3) and its name of station
            Dictionary<string, string> records = IoDevice(document, "io-block-2").Descendants("Field")
                .ToDictionary(field => (string)field.Attribute("Key"), field => field.Value);
            Assert.Equal("3000000E0100C0A80003FFFFFF00000000000000", records["4096"]);
            Assert.EndsWith(Convert.ToHexString(System.Text.Encoding.ASCII.GetBytes("io-block-2")), records["4099"]);

            // its port 1 checks the peer the topology gives it: port 2 of io-block-1 (each name after its length byte)
            Assert.Contains(Convert.ToHexString(System.Text.Encoding.ASCII.GetBytes("port-002\nio-block-1")), records["32811"]);

            // the isochronous io-block-1's isochronous mode data (after the 8 bytes of its dataset header) and the
            // controller's: block 0x0204 ending in Ti, To and their valid times, the least times CalculateTiTo gives (0.25 ms, in ns)
            string times = string.Concat(Enumerable.Repeat("0003D090", 4));
            // Elements rather than Descendants, so only the device's own IODevParamConfig is
            // searched, not those of its modules.
            string deviceModeData = IoDevice(document, "io-block-1").Elements("Variable").Single(v => (string)v.Attribute("Name") == "IODevParamConfig").Field("32816");
            // The first 16 hex characters are the 8-byte dataset header, so the block 0x0204
            // starts at character 16.
            Assert.StartsWith("0204001C0100", deviceModeData.Substring(16));
            Assert.EndsWith(times, deviceModeData);
            string controllerModeData = document.Field("143615");
            Assert.StartsWith("0204001C0100", controllerModeData);
            Assert.EndsWith(times, controllerModeData);

            // the IO system's number, 100
            Assert.Equal("000000000064", document.Field("143616"));

            // the controller's expected configuration (record 4101): block 0x0104 of one API and its slot 0 with three
            // submodules, the interface (0x8000) and its ports (0x8001, 0x8002), each without IO data
            string expectedConfiguration = document.Root.Element("Object").Elements("Variable").Descendants("Field").Single(field => (string)field.Attribute("Key") == "4101").Value;
            Assert.StartsWith("0104003C0100" + "0001" + "00000000" + "0000" + "00000000" + "0000" + "0003", expectedConfiguration);
            // The controller's part ahead of the submodules is 44 hex characters: the 12-character
            // block header, then 4+8+4+8+4+4 for API count, API, slot and submodule count. Each
            // submodule entry takes 28 hex characters (14 bytes), so submodule i's number starts
            // at 44 + 28 * i.
            Assert.Equal(new[] { "8000", "8001", "8002" }, Enumerable.Range(0, 3).Select(i => expectedConfiguration.Substring(44 + 28 * i, 4)));
        }


        private static string Record1(XElement owner)
        {
            // Record 1 is the parameter record the GSDML file's submodules describe with index 1.
            return owner.Field("1");
        }

        [Fact]
        public void EachSubmodulesParameterRecordGoesIntoItsOwnRecordsAndNotIntoTheDevicesParameters()
        {
            // io-block-2 gets a second output module in slot 2; each sets the second byte of its record 1 (default 01 0A)
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) =>
            {
                XElement first = Device(configuration, "IOBlock_2").Element("Module");
                var second = new XElement(first);
                second.SetAttributeValue("ModuleID", "IOBlock_2_Out2");
                second.SetAttributeValue("SlotNumber", 2);
                second.Element("IOAddresses").Element("OutputAddresses").SetAttributeValue("StartAddress", 2);
                first.AddAfterSelf(second);
                foreach (var (module, value) in new[] { (first, 20), (second, 30) })
                {
                    module.Add(new XElement("ParameterRecordDataItems", new XElement("ParameterRecordDataItem", new XAttribute("GSDRefIndex", 1),
                        new XElement("Ref", new XAttribute("ByteOffset", 1), new XAttribute("Value", value)))));
                }
            });

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XElement device = IoDevice(Assert.Single(result.ReturnObject).Value, "io-block-2");
            // Record 1 defaults to 01 0A. Setting byte 1 to 20 gives 0x14 and setting it to 30
            // gives 0x1E, each in its own module's record.
            Assert.Equal(new[] { "0114", "011E" }, new[] { "IOBlock_2_Out", "IOBlock_2_Out2" }.Select(name => Record1(device.Elements("Object").Single(o => (string)o.Attribute("Name") == name))));
            // The device-level parameter variable is absent, so the module records were not also
            // merged into the device.
            Assert.DoesNotContain(device.Elements("Variable"), v => (string)v.Attribute("Name") == "IODevParamConfig");
        }

        [Fact]
        public void APortsParameterRecordGoesIntoItsPortsRecordsWithTheValueItsConfigurationSets()
        {
            // both blocks' port 1 described with record 16 (default 00 0A); io-block-2's port 1 sets its second byte to 42
            Change(s_GsdName, content => content.Replace("TextId=\"T_P1\" MAUTypes=\"16\"/>", "TextId=\"T_P1\" MAUTypes=\"16\"><RecordDataList>"
                + "<ParameterRecordDataItem Index=\"16\" Length=\"2\"><Name TextId=\"T_Record\"/><Const Data=\"0x00,0x0A\"/>"
                + "<Ref DataType=\"Unsigned8\" ByteOffset=\"1\" DefaultValue=\"10\" AllowedValues=\"0..100\" TextId=\"T_Limit\" ID=\"P_LIMIT\"/></ParameterRecordDataItem></RecordDataList></PortSubmoduleItem>"));
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => Device(configuration, "IOBlock_2").Descendants("AdvancedOptions").Single().Add(
                new XElement("Ports", new XElement("Port", new XAttribute("PortNumber", 1), new XElement("ParameterRecordDataItems", new XElement("ParameterRecordDataItem",
                    new XAttribute("GSDRefIndex", 16), new XElement("Ref", new XAttribute("ByteOffset", 1), new XAttribute("Value", 42))))))));

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XDocument document = Assert.Single(result.ReturnObject).Value;
            // io-block-1's port keeps the default 0A, and io-block-2's port gets 42, which is
            // 0x2A.
            Assert.Equal(new[] { "000A", "002A" }, new[] { "io-block-1", "io-block-2" }.Select(name => IoDevice(document, name).Object("Port 1").Field("16")));
        }

        [Fact]
        public void AModulesPortsAreMadeAndAPortInterconnectionNamingItsSlotReachesThem()
        {
            // a module with two ports in io-block-2's slot 2, its port 1 linked to io-block-1's port 2
            Change(s_GsdName, content => content.Replace("</UseableModules>", "<ModuleItemRef ModuleItemTarget=\"MOD_PORTS\" AllowedInSlots=\"1..2\"/></UseableModules>")
                .Replace("</ModuleList>", "<ModuleItem ID=\"MOD_PORTS\" ModuleIdentNumber=\"0x00000030\"><ModuleInfo><Name TextId=\"T_ModOut\"/></ModuleInfo>"
                    + "<VirtualSubmoduleList><VirtualSubmoduleItem ID=\"VSM_PORTS\" SubmoduleIdentNumber=\"0x00000031\" FixedInSubslots=\"1\"><IOData/><ModuleInfo><Name TextId=\"T_ModOut\"/></ModuleInfo></VirtualSubmoduleItem></VirtualSubmoduleList>"
                    + "<SystemDefinedSubmoduleList><PortSubmoduleItem ID=\"MPORT_1\" SubslotNumber=\"32769\" SubmoduleIdentNumber=\"0x00000033\" TextId=\"T_P1\" MAUTypes=\"16\"/>"
                    + "<PortSubmoduleItem ID=\"MPORT_2\" SubslotNumber=\"32770\" SubmoduleIdentNumber=\"0x00000033\" TextId=\"T_P2\" MAUTypes=\"16\"/></SystemDefinedSubmoduleList></ModuleItem></ModuleList>"));
            // Adding SlotNumber="2" makes the interconnection name the module's port 1 rather than
            // the head's port 1.
            Change("Topology.xml", content => content.Replace("InterfaceRefID=\"IOBlock_2_Interface\" PortNumber=\"1\"", "InterfaceRefID=\"IOBlock_2_Interface\" SlotNumber=\"2\" PortNumber=\"1\""));
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => Device(configuration, "IOBlock_2").Add(
                new XElement("Module", new XAttribute("ModuleID", "IOBlock_2_Ports"), new XAttribute("SlotNumber", 2), new XAttribute("GSDRefID", "MOD_PORTS"))));

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XElement module = IoDevice(Assert.Single(result.ReturnObject).Value, "io-block-2").Elements("Object").Single(o => (string)o.Attribute("Name") == "IOBlock_2_Ports");
            XElement[] ports = module.Elements("Object").Where(o => ((string)o.Attribute("Name")).StartsWith("Port", StringComparison.Ordinal)).ToArray();
            Assert.Equal(new[] { "Port 1", "Port 2" }, ports.Select(o => (string)o.Attribute("Name")));

            // port 1 checks its peer, port 2 of io-block-1
            Assert.Contains(Convert.ToHexString(Encoding.ASCII.GetBytes("port-002\nio-block-1")), ports[0].Field("32811"));
        }

        [Theory]
        [InlineData("30", false)]
        [InlineData("60", true)]
        public void ARecordValueLiesInOneOfTheValuesItsDescriptionAllows(string limit, bool allowed)
        {
            // record 1's limit (byte 1) allows 0..20 and 50..100; its mode (byte 0) becomes signed, named by a value list
            // from -1 to 1
            Change(s_GsdName, content => content.Replace("AllowedValues=\"0..100\"", "AllowedValues=\"0..20 50..100\"")
                .Replace("<Ref DataType=\"Unsigned8\" ByteOffset=\"0\" DefaultValue=\"1\" AllowedValues=\"0..2\"",
                    "<Ref DataType=\"Integer8\" ByteOffset=\"0\" DefaultValue=\"1\" AllowedValues=\"-1..1\" ValueItemTarget=\"VI_MODE\"")
                .Replace("</SubmoduleList>", "</SubmoduleList><ValueList><ValueItem ID=\"VI_MODE\"><Assignments><Assign Content=\"-1\" TextId=\"T_Mode\"/>"
                    + "<Assign Content=\"0\" TextId=\"T_Mode\"/><Assign Content=\"1\" TextId=\"T_Mode\"/></Assignments></ValueItem></ValueList>"));
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => Device(configuration, "IOBlock_2").Element("Module").Add(new XElement("ParameterRecordDataItems",
                new XElement("ParameterRecordDataItem", new XAttribute("GSDRefIndex", 1), new XElement("Ref", new XAttribute("ByteOffset", 0), new XAttribute("Value", -1)),
                    new XElement("Ref", new XAttribute("ByteOffset", 1), new XAttribute("Value", limit))))));

            Assert.Equal(allowed ? PNConfigLibReturnCode.Success : PNConfigLibReturnCode.Failure, result.ReturnCode);
            // 30 lies between the ranges 0..20 and 50..100, so the compile fails with that one
            // message. 60 is accepted and gives 0x3C after the mode -1, which is FF as Integer8.
            Assert.Equal(allowed ? "FF3C" : "XML: Parameter record data not allowed value.",
                allowed ? Record1(IoDevice(result.ReturnObject.Values.Single(), "io-block-2")) : Assert.Single(result.Messages).Message);
        }

        [Fact]
        public void AModulesVirtualSubmodulesSitInTheirSubslotsAndOneTheConfigurationNamesIsMadeOnce()
        {
            // a module of an input submodule fixed in subslot 1 (a byte, a value with its status byte, two bytes with status
            // bits and a 4-byte safety trailer: 12 bytes) and an output submodule fixed in subslot 2, the latter configured
            // with its outputs at 10
            string Item(string id, int subslot, string data) => $"<VirtualSubmoduleItem ID=\"{id}\" SubmoduleIdentNumber=\"0x0000004{subslot}\" FixedInSubslots=\"{subslot}\">"
                + $"<IOData>{data}</IOData><ModuleInfo><Name TextId=\"T_ModOut\"/></ModuleInfo></VirtualSubmoduleItem>";
            Change(s_GsdName, content => content.Replace("</UseableModules>", "<ModuleItemRef ModuleItemTarget=\"MOD_TWO\" AllowedInSlots=\"1..2\"/></UseableModules>")
                .Replace("</ModuleList>", "<ModuleItem ID=\"MOD_TWO\" ModuleIdentNumber=\"0x00000040\"><ModuleInfo><Name TextId=\"T_ModOut\"/></ModuleInfo><VirtualSubmoduleList>"
                    + Item("TWO_IN", 1, "<Input>" + string.Concat(new[] { "Unsigned8", "Float32+Status", "Unsigned16_S", "F_MessageTrailer4Byte" }
                    .Select(type => $"<DataItem DataType=\"{type}\" TextId=\"T_In\"/>")) + "</Input>") + Item("TWO_OUT", 2, "<Output><DataItem DataType=\"Unsigned16\" TextId=\"T_Out\"/></Output>")
                    + "</VirtualSubmoduleList></ModuleItem></ModuleList>"));
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => Device(configuration, "IOBlock_2").Add(
                new XElement("Module", new XAttribute("ModuleID", "IOBlock_2_Two"), new XAttribute("SlotNumber", 2), new XAttribute("GSDRefID", "MOD_TWO"),
                    new XElement("Submodule", new XAttribute("SubmoduleID", "IOBlock_2_Two_Out"), new XAttribute("SubslotNumber", 2), new XAttribute("GSDRefID", "TWO_OUT"),
                        new XElement("IOAddresses", new XElement("OutputAddresses", new XAttribute("StartAddress", 10)))))));

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XElement module = IoDevice(Assert.Single(result.ReturnObject).Value, "io-block-2").Elements("Object").Single(o => (string)o.Attribute("Name") == "IOBlock_2_Two");
            // Key AID 2 holds the subslot. The input submodule's 1 + 5 + 2 + 4 = 12 bytes go to
            // the first free input address, 4, after io-block-1's 0..3. The Unsigned16 output
            // takes 2 bytes at the configured 10.
            Assert.Equal(new[] { ("1", "4 12 0 0"), ("2", "0 0 10 2") }, module.Elements("Object").Where(o => o.Descendants("Variable").Any(v => (string)v.Attribute("Name") == "IOmapping"))
                .Select(o => (o.Elements("Key").Single(key => (string)key.Attribute("AID") == "2").Value, IoMapping(o))).OrderBy(pair => pair.Item1));
        }

        [Fact]
        public void APluggablePortTheConfigurationPlugsIsMadeInItsSubslot()
        {
            // io-block-2's access point takes a pluggable port in subslot 32771, which its port 3 plugs; io-block-1's port 1
            // (the controller's partner before) is linked to it
            Change(s_GsdName, content => content.Replace("FixedInSlots=\"0\">", "FixedInSlots=\"0\" PhysicalSubslots=\"32771\">")
                .Replace("</UseableModules>", "</UseableModules><UseableSubmodules><SubmoduleItemRef SubmoduleItemTarget=\"PORT_PLUG\" AllowedInSubslots=\"32771\"/></UseableSubmodules>")
                .Replace("</SubmoduleList>", "<PortSubmoduleItem ID=\"PORT_PLUG\" SubslotNumber=\"32771\" SubmoduleIdentNumber=\"0x00000004\" TextId=\"T_P2\" MAUTypes=\"16\"/></SubmoduleList>"));
            Change("Topology.xml", content => content.Replace("DeviceRefID=\"PNDriver_1\" InterfaceRefID=\"PNDriver_1_Interface\" PortNumber=\"1\"",
                "DeviceRefID=\"IOBlock_2\" InterfaceRefID=\"IOBlock_2_Interface\" PortNumber=\"3\""));
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => Device(configuration, "IOBlock_2").Descendants("AdvancedOptions").Single().Add(
                new XElement("Ports", new XElement("Port", new XAttribute("PortNumber", 3), new XAttribute("GSDRefID", "PORT_PLUG"), new XAttribute("SubslotNumber", 32771)))));

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XElement port = IoDevice(Assert.Single(result.ReturnObject).Value, "io-block-2").Object("Port 3");
            // The pluggable port sits in subslot 32771, as its configuration gives.
            Assert.Equal("32771", port.Elements("Key").Single(key => (string)key.Attribute("AID") == "2").Value);
            // io-block-1's port 1, which the topology now links to this port, is the peer this
            // port checks.
            Assert.Contains(Convert.ToHexString(Encoding.ASCII.GetBytes("port-001\nio-block-1")), port.Field("32811"));
        }

        [Fact]
        public void EachRunReadsTheDescriptionAsItIsThen()
        {
            string Run() => Record1(IoDevice(Assert.Single(RunFiles().ReturnObject).Value, "io-block-2"));
            string before = Run();
            Change(s_GsdName, content => content.Replace("DefaultValue=\"10\"", "DefaultValue=\"30\""));

            // Record 1 follows the description's default on each run, 0A before the change and
            // 0x1E (30) after it, so a later run does not reuse the earlier description.
            Assert.Equal(("010A", "011E"), (before, Run()));
        }

        [Fact]
        public void TheSameConfigurationWithoutATopologyCompiles()
        {
            // The configuration's TopologyRefID is removed along with the topology path, so the
            // configuration no longer names a topology.
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => configuration.Root.Attribute("TopologyRefID").Remove(), withTopology: false);

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XDocument document = Assert.Single(result.ReturnObject).Value;
            Assert.Equal("0 4 0 0", IoMapping(IoDevice(document, "io-block-1")));

            // no peers to check
            Assert.DoesNotContain(document.Descendants("Field"), field => (string)field.Attribute("Key") == "32811");
        }

        [Fact]
        public void TheControllersApplicationCycleInSendClocksIsTheFactorInTheIsochronousModeData()
        {
            // a 2 ms application cycle on a 1 ms send clock
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => configuration.Descendants("CentralDeviceInterface").Single().Element("AdvancedOptions")
                .AddFirst(new XElement("IsochronousMode", new XAttribute("ApplicationCycle", 2), new XElement("AutomaticSetting"))));

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            string controllerModeData = Assert.Single(result.ReturnObject).Value.Field("143615");
            // The factor 0002 is the 2 ms application cycle over the 1 ms send clock.
            Assert.StartsWith("0204001C0100" + "0000" + "0000" + "8000" + "0002" + "0020", controllerModeData);
        }

        [Fact]
        public void AnIODevicesDefaultRouterFollowsItsAddressAndMaskInItsIPSuite()
        {
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) =>
                Device(configuration, "IOBlock_2").Descendants("SetInTheProject").Single().SetAttributeValue("RouterAddress", "192.168.0.254"));

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XElement suite = IoDevice(Assert.Single(result.ReturnObject).Value, "io-block-2").Descendants("Field").Single(field => (string)field.Attribute("Key") == "4096");
            Assert.Equal("3000000E0100C0A80003FFFFFF00C0A800FE0000", suite.Value);
        }

        [Fact]
        public void ADeviceInNoIOSystemCompilesOutsideTheControllersDocument()
        {
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => Device(configuration, "IOBlock_2").Descendants("EthernetAddresses").Single().Attribute("IOSystemRefID").Remove());

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XDocument document = Assert.Single(result.ReturnObject).Value;
            // A device outside every IO system is left out of the controller's document, and the
            // result still holds only the one document.
            Assert.Equal(new[] { "io-block-1" }, document.Root.Descendants("Object").Where(o => o.Element("GSDMLFile") != null).Select(o => (string)o.Attribute("Name")));
        }

        [Fact]
        public void DevicesWhoseAddressTheControllerSetsShareNoAddressInTheChecks()
        {
            // a controller that tailors addresses (the catalogue's first entry as its Custom interface), a multiple use IO
            // system, both blocks' IP set by the controller
            string custom = Path.Combine(m_Folder, "custom.xml");
            using (Stream catalogue = typeof(Catalog).Assembly.GetManifestResourceStream(Catalog.s_CentralDeviceCatalogResource))
            {
                // PnIoAddressTailoring is switched from false to true in the catalogue's text
                // before it is written as the Custom interface file.
                File.WriteAllText(custom, new StreamReader(catalogue).ReadToEnd().Replace("\"PnIoAddressTailoring\" Type=\"System.Boolean\" Value=\"false\"", "\"PnIoAddressTailoring\" Type=\"System.Boolean\" Value=\"true\""));
            }

            PnConfigLibResult result = RunFiles((configuration, listOfNodes) =>
            {
                XElement controllerInterface = listOfNodes.Root.Element("PNDriver").Element("Interface");
                controllerInterface.SetAttributeValue("InterfaceType", "Custom");
                controllerInterface.SetAttributeValue("CustomInterfacePath", "custom.xml");
                configuration.Descendants("IOSystem").Single().Element("General").SetAttributeValue("MultipleUseIOSystem", true);
                // ToList first: replacing elements while Descendants is being enumerated lazily
                // could end the enumeration early.
                configuration.Descendants("DecentralDevice").Descendants("SetInTheProject").ToList().ForEach(ip => ip.ReplaceWith(new XElement("SetByTheIOController")));
            });

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            // When the controller sets a device's IP address, the device gets no IP suite record
            // 4096.
            Assert.DoesNotContain(IoDevice(Assert.Single(result.ReturnObject).Value, "io-block-2").Descendants("Field"), field => (string)field.Attribute("Key") == "4096");
        }

        [Fact]
        public void ADeviceNameIsConvertedToItsNameOfStationForItsOwnRecordAndItsPeers()
        {
            // the controller's name of station comes from the list of nodes where its configuration names none
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) =>
            {
                Device(configuration, "IOBlock_2").Descendants("PNDeviceName").Single().Value = "IO Block 2";
                configuration.Descendants("CentralDevice").Descendants("PROFINETDeviceName").Remove();
                listOfNodes.Root.Element("PNDriver").SetAttributeValue("DeviceName", "PN Controller");
            });

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XDocument document = Assert.Single(result.ReturnObject).Value;
            // First rather than Single: the devices also carry record 4099, and the controller's
            // record comes first in the document. "PN Controller" is converted to
            // "xn-pncontroller-7la", and the name comes from the list of nodes because the
            // configuration's PROFINETDeviceName was removed.
            Assert.Contains(Convert.ToHexString(Encoding.ASCII.GetBytes("xn-pncontroller-7la")), document.Descendants("Field").First(field => (string)field.Attribute("Key") == "4099").Value);
            // "IO Block 2" is converted to "xn-ioblock2-kiaf", both in io-block-2's own record and
            // in the peer check of io-block-1's port 2.
            string name = Convert.ToHexString(Encoding.ASCII.GetBytes("xn-ioblock2-kiaf"));
            Assert.Contains(name, IoDevice(document, "io-block-2").Field("4099"));
            Assert.Contains(name, IoDevice(document, "io-block-1").Object("Port 2").Field("32811"));
        }

        [Fact]
        public void AnAddressChosenForASubmoduleAvoidsOnesTheConfigurationGivesLater()
        {
            // io-block-1's inputs without a start address; io-block-2, configured after it, gets inputs at 0
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) =>
            {
                XElement inputs = Device(configuration, "IOBlock_1").Element("Module");
                // The copy is taken before the addresses are removed, so io-block-2's copy keeps
                // io-block-1's input start address 0.
                var copy = new XElement(inputs);
                inputs.Descendants("IOAddresses").Remove();
                copy.SetAttributeValue("ModuleID", "IOBlock_2_In");
                copy.SetAttributeValue("SlotNumber", 2);
                copy.Element("Submodule").SetAttributeValue("SubmoduleID", "IOBlock_2_In_1");
                Device(configuration, "IOBlock_2").Add(copy);
            });

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            // With 0..3 taken by io-block-2, io-block-1's four input bytes are placed at 4.
            Assert.Equal("4 4 0 0", IoMapping(IoDevice(Assert.Single(result.ReturnObject).Value, "io-block-1")));
        }

        [Fact]
        public void ACablesLengthGivesThePortsLineDelay()
        {
            // the controller's link to io-block-1 at most 50 m: 300 bit times, and the 50 the check adds
            string topology = Path.Combine(m_Folder, "Topology.xml");
            string text = File.ReadAllText(topology);
            // Only the first "max100m" changes, which is the controller's link to io-block-1.
            int first = text.IndexOf("max100m", StringComparison.Ordinal);
            File.WriteAllText(topology, text.Substring(0, first) + "max50m" + text.Substring(first + "max100m".Length));

            PnConfigLibResult result = RunFiles();

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            // 50 m gives 300 bit times, plus the 50 the check adds: 350, which is 0x015E at the
            // end of the record.
            Assert.EndsWith("020B0008010000000000015E", IoDevice(Assert.Single(result.ReturnObject).Value, "io-block-1").Object("Port 1").Field("32811"));
        }

        public static IEnumerable<object[]> Faults()
        {
            // a device's default router outside its subnet
            yield return new object[]
            {
                (Action<XDocument, XDocument>)((configuration, listOfNodes) =>
                    Device(configuration, "IOBlock_2").Descendants("SetInTheProject").Single().SetAttributeValue("RouterAddress", "10.99.0.1")),
                "Node ip router other than ip address."
            };

            // a device whose GSDML file is missing
            yield return new object[]
            {
                (Action<XDocument, XDocument>)((configuration, listOfNodes) =>
                    listOfNodes.Descendants("DecentralDevice").First().SetAttributeValue("GSDPath", "missing.xml")),
                "XML: GSDML existence (missing.xml)"
            };

            // an IO address used twice: the second block's inputs at 2 overlap the first one's 0..3
            yield return new object[]
            {
                (Action<XDocument, XDocument>)((configuration, listOfNodes) => Device(configuration, "IOBlock_2").Add(
                    new XElement("Module", new XAttribute("ModuleID", "IOBlock_2_In"), new XAttribute("SlotNumber", 2), new XAttribute("GSDRefID", "MOD_IN"),
                        new XElement("Submodule", new XAttribute("SubmoduleID", "IOBlock_2_In_1"), new XAttribute("SubslotNumber", 1), new XAttribute("GSDRefID", "SUB_IN"),
                            new XElement("IOAddresses", new XElement("InputAddresses", new XAttribute("StartAddress", 2))))))),
                "XML: Collision in IO address"
            };

            // an unknown reference: a module the GSDML file does not describe
            yield return new object[]
            {
                (Action<XDocument, XDocument>)((configuration, listOfNodes) =>
                    Device(configuration, "IOBlock_2").Element("Module").SetAttributeValue("GSDRefID", "MOD_UNKNOWN")),
                "XML: Incorrect GSD ref ID module (MOD_UNKNOWN, IOBlock_2_Out)"
            };
        }

        [Theory]
        [MemberData(nameof(Faults))]
        public void AFaultFailsTheCompileWithTheMessageThatNamesIt(Action<XDocument, XDocument> change, string message)
        {
            PnConfigLibResult result = RunFiles(change);

            Assert.Equal(PNConfigLibReturnCode.Failure, result.ReturnCode);
            // A failed compile returns no documents at all.
            Assert.Null(result.ReturnObject);
            // StartsWith, because the logged message may go on past the text given here.
            Assert.Contains(result.Messages, log => log.Severity == LogSeverity.Error && log.Message.StartsWith(message, StringComparison.Ordinal));
        }

        [Fact]
        public void AnIsochronousDeviceWhoseLeastToExceedsTheSendClockFailsTheCompile()
        {
            // a 0.5 ms send clock, which the block offers, and a least To of 0.6 ms in its description
            Change(s_GsdName, content => content.Replace("SendClock=\"32 ", "SendClock=\"16 32 ").Replace("T_DC_Min=\"32\"", "T_DC_Min=\"16\"")
                .Replace("T_IO_OutputMin=\"250\"", "T_IO_OutputMin=\"600\""));
            // The send clock of 0.5 ms is below the least To of 600 × 1000 ns = 0.6 ms, so Ti and
            // To cannot be calculated for io-block-1.
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => configuration.Descendants("SyncDomain").Single().SetAttributeValue("SendClock", "0.5"));

            Assert.Equal(PNConfigLibReturnCode.Failure, result.ReturnCode);
            Assert.Equal("Ti to cannot be calculated (IOBlock_1_Interface, 0.500).", Assert.Single(result.Messages).Message);
        }

        [Fact]
        public void AWarningAloneStillCompiles()
        {
            // a device of the list of nodes that the configuration does not use
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) => listOfNodes.Root.Add(
                new XElement("DecentralDevice", new XAttribute("DeviceID", "IOBlock_3"), new XAttribute("DeviceName", "io-block-3"),
                    new XAttribute("GSDPath", s_GsdName), new XAttribute("GSDRefID", "DAP"),
                    new XElement("Interface", new XAttribute("InterfaceID", "IOBlock_3_Interface"), new XAttribute("InterfaceName", "io-block-3-if")))));

            // A warning alone gives SuccessWithWarning and still yields the controller's document.
            Assert.True(result.ReturnCode == PNConfigLibReturnCode.SuccessWithWarning, Messages(result));
            Assert.Equal("XML: Decentral device is not used in configuration (IOBlock_3).", Assert.Single(result.Messages).Message);
            Assert.Single(result.ReturnObject);
        }

        [Fact]
        public void ADeviceSharedByTwoControllersWithOneSendClockCompilesWithoutAWarning()
        {
            // a second controller with an IO system of its own in the same sync domain; io-block-2 shared by both
            Change(s_GsdName, content => content.Replace("FixedInSlots=\"0\">", "FixedInSlots=\"0\" SharedDeviceSupported=\"true\">")
                .Replace("NumberOfAR=\"1\"", "NumberOfAR=\"2\""));
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) =>
            {
                XElement Copy(XElement element, params (string Name, object Value)[] attributes)
                {
                    var copy = new XElement(element);
                    foreach ((string name, object value) in attributes)
                    {
                        // Each attribute is set on the first element that has it, the copied root
                        // or one of its descendants in document order. The copy is inserted right
                        // after the original.
                        copy.DescendantsAndSelf().First(e => e.Attribute(name) != null).SetAttributeValue(name, value);
                    }

                    element.AddAfterSelf(copy);
                    return copy;
                }

                Copy(listOfNodes.Root.Element("PNDriver"), ("DeviceID", "PNDriver_2"), ("DeviceName", "controller-2"), ("InterfaceID", "PNDriver_2_Interface"));
                Copy(configuration.Descendants("CentralDevice").Single(), ("DeviceRefID", "PNDriver_2"), ("InterfaceRefID", "PNDriver_2_Interface"),
                    ("IOSystemRefID", "PROFINETIO-System_101"), ("IPAddress", "192.168.0.10")).Descendants("PNDeviceName").Single().Value = "controller-2";
                Copy(configuration.Descendants("IOSystem").Single(), ("IOSystemID", "PROFINETIO-System_101"), ("IOSystemNumber", 101));
                XElement device = Device(configuration, "IOBlock_2");
                // Both the IO system and the sync domain reference are removed from io-block-2, so
                // it belongs to the two controllers only through its SharedDevice entries.
                device.Descendants("EthernetAddresses").Single().Attribute("IOSystemRefID").Remove();
                device.Descendants("Synchronization").Single().Attribute("SyncDomainRefID").Remove();
                device.Add(new XElement("SharedDevice", new XAttribute("DeviceRefID", "PNDriver_1"), new XAttribute("IsPDEVShared", true), new XElement("SharedModule", new XAttribute("ModuleRefID", "IOBlock_2_Out"))),
                    new XElement("SharedDevice", new XAttribute("DeviceRefID", "PNDriver_2")));
            });

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ASharedDeviceCompilesWithTheModulesItsControllerOwnsAndItsInterfaceWhereThatIsShared(bool pdevShared)
        {
            // io-block-2, described as shareable by two controllers, gets an input module (at input 4) before its output
            // module and is shared with the controller for the input module alone, a controller outside the project
            // having the rest
            Change(s_GsdName, content => content.Replace("FixedInSlots=\"0\">", "FixedInSlots=\"0\" SharedDeviceSupported=\"true\">")
                .Replace("NumberOfAR=\"1\"", "NumberOfAR=\"2\""));
            PnConfigLibResult result = RunFiles((configuration, listOfNodes) =>
            {
                XElement device = Device(configuration, "IOBlock_2");
                device.Descendants("EthernetAddresses").Single().Attribute("IOSystemRefID").Remove();
                XElement synchronization = device.Descendants("Synchronization").Single();
                synchronization.Attribute("SyncDomainRefID").Remove();
                synchronization.AddAfterSelf(new XElement("IOCycle", new XElement("SharedDevicePart",
                    new XAttribute("IOControllerOutsideProjectWithAccessToThisIODevice", 1), new XAttribute("IODeviceSendClock", pdevShared ? 0 : 1))));
                var inputs = new XElement(Device(configuration, "IOBlock_1").Element("Module"));
                inputs.SetAttributeValue("ModuleID", "IOBlock_2_In");
                inputs.Element("Submodule").SetAttributeValue("SubmoduleID", "IOBlock_2_In_1");
                inputs.Descendants("InputAddresses").Single().SetAttributeValue("StartAddress", 4);
                // The output module moves to slot 2 so the copied input module can sit before it.
                device.Element("Module").SetAttributeValue("SlotNumber", 2);
                device.Element("Module").AddBeforeSelf(inputs);
                device.Add(new XElement("SharedDevice", new XAttribute("DeviceRefID", "PNDriver_1"), new XAttribute("IsPDEVShared", pdevShared),
                    new XElement("SharedModule", new XAttribute("ModuleRefID", "IOBlock_2_In"), new XElement("SharedSubmodule", new XAttribute("SubmoduleRefID", "IOBlock_2_In_1")))));
            });

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            XElement block = IoDevice(Assert.Single(result.ReturnObject).Value, "io-block-2");
            // Single in IoMapping only succeeds because the output module is not part of the
            // output: only the input module, at 4, has an IOmapping variable.
            Assert.Equal("4 4 0 0", IoMapping(block));

            // the head (its module proxy, the interface and its ports where the PDEV is shared; not its own virtual
            // submodule), then the input module; not the output module
            string[] pdev = pdevShared ? new[] { "io-block-2", "IOBlock_2_Interface", "Port 1", "Port 2" } : new string[0];
            // The order is document order. The interface and its ports appear only when the PDEV
            // is shared, and the output module never appears.
            Assert.Equal(new[] { "Network Parameters", "io-block-2" }.Concat(pdev).Concat(new[] { "IOBlock_2_In", "IOBlock_2_In_1" }),
                block.Descendants("Object").Select(o => (string)o.Attribute("Name")));
        }

        /// <summary>
        /// The blocks described with media redundancy (both ports default ring ports) in a ring of
        /// their own (port 2 of each to port 1 of the other) in the subnet's MRP domain
        /// "ring-alpha", the first as manager, the second in the role given.
        /// </summary>
        private PnConfigLibResult RunRing(string secondRole, string ringPorts = "IsDefaultRingport=\"true\" SupportsRingportConfig=\"true\"")
        {
            // Change rewrites the copied files in place, so RunRing can run only once per test.
            Change(s_GsdName, content => content.Replace("<ApplicationRelations NumberOfAR", "<MediaRedundancy SupportedRole=\"Client;Manager;Manager (Auto)\"/><ApplicationRelations NumberOfAR")
                .Replace("MAUTypes=\"16\"", "MAUTypes=\"16\" " + ringPorts));
            // io-block-2's port 2 takes the place of the controller's port 1 in the link to
            // io-block-1's port 1, closing a ring of the two blocks.
            Change("Topology.xml", content => content.Replace("\"PNDriver_1\" InterfaceRefID=\"PNDriver_1_Interface\" PortNumber=\"1\"", "\"IOBlock_2\" InterfaceRefID=\"IOBlock_2_Interface\" PortNumber=\"2\""));
            return RunFiles((configuration, listOfNodes) =>
            {
                configuration.Descendants("DomainManagement").Single().Add(new XElement("MrpDomains", new XElement("MrpDomain", new XAttribute("MrpDomainID", "MRPA"), new XAttribute("MrpDomainName", "ring-alpha"))));
                foreach ((string device, string role) in new[] { ("IOBlock_1", "Manager"), ("IOBlock_2", secondRole) })
                {
                    Device(configuration, device).Descendants("AdvancedOptions").Single().Add(new XElement("MediaRedundancy", new XAttribute("MrpDomainRefID", "MRPA"), new XAttribute("MrpRole", role)));
                }
            });
        }

        [Fact]
        public void TheDevicesOfAnMrpRingGetTheirRolesAndTheDomainsUuidInTheirMrpRecords()
        {
            PnConfigLibResult result = RunRing("Client");

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            // The MRP domain's UUID is the MD5 hash of its name in ASCII, 16 bytes, that is 32 hex
            // characters.
            string uuid = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes("ring-alpha")));
            foreach ((string device, string role) in new[] { ("io-block-1", "0002"), ("io-block-2", "0001") })
            {
                ILookup<string, string> records = IoDevice(result.ReturnObject["PNDriver_1"], device).Descendants("Field").ToLookup(field => (string)field.Attribute("Key"), field => field.Value);

                // the interface's record 32850 (the domain's UUID, the role, then the domain's name) and each ring port's 32851
                string interfaceRecord = Assert.Single(records["32850"]);
                Assert.Contains(uuid + role, interfaceRecord);
                Assert.Contains(Convert.ToHexString(Encoding.ASCII.GetBytes("ring-alpha")), interfaceRecord);
                // Both ports of each block are default ring ports, so each block has two records
                // 32851.
                Assert.Equal(2, records["32851"].Count());
                Assert.All(records["32851"], record => Assert.EndsWith(uuid, record));
            }
        }

        [Fact]
        public void TwoManagersInOneMrpDomainFailTheCompile()
        {
            PnConfigLibResult result = RunRing("Manager");

            Assert.Equal(PNConfigLibReturnCode.Failure, result.ReturnCode);
            Assert.Equal("Mrp more than one manager.", Assert.Single(result.Messages).Message);
        }

        [Fact]
        public void RingMembersWithoutDefaultRingPortsCompileWithoutRingPortRecords()
        {
            // ports that may be configured as ring ports, none of them a default ring port
            PnConfigLibResult result = RunRing("Client", "SupportsRingportConfig=\"true\"");

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            Assert.DoesNotContain(Assert.Single(result.ReturnObject).Value.Descendants("Field"), field => (string)field.Attribute("Key") == "32851");
        }

        /// <summary>
        /// The example's configuration as model objects, its first IO block isochronous or not.
        /// </summary>
        private (PnConfiguration, PnListOfNodes, PnTopology) BuildModel(bool isochronous = true)
        {
            var model = ExampleModel.Build(Path.Combine(m_Folder, s_GsdName));
            if (!isochronous)
            {
                // Item1 is the configuration, and DeviceListConf[0] is io-block-1. Without its
                // isochronous mode no device in the example is isochronous.
                model.Item1.DeviceListConf[0].DeviceInterface.IsochronousMode = null;
            }

            return model;
        }

        [Fact]
        public void RunPnConfigWritesTheOutputAndForAFailingConfigurationTheLogWithItsErrorsAndWarnings()
        {
            var (configuration, listOfNodes, topology) = BuildModel();
            string output = Path.Combine(m_Folder, "out", "project.db");
            Directory.CreateDirectory(Path.GetDirectoryName(output));

            MicroWinPnResult result = new MWPNProject().RunPnConfig(configuration, listOfNodes, output, topology, true);

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, string.Join(Environment.NewLine, result.ErrorMessages));
            Assert.True(File.Exists(Path.Combine(m_Folder, "out", "PROFINET Driver_UIPNDriver_1.xml")));
            // On success no consistency log is written next to the output.
            Assert.False(File.Exists(Path.Combine(m_Folder, "out", "ConsistencyLog.xml")));

            // the data file: the controller's record first, the devices' records in it (io-block-2's IP suite)
            byte[] data = File.ReadAllBytes(output);
            Assert.Equal(2, BitConverter.ToInt32(data, 0));
            Assert.Contains("3000000E0100C0A80003FFFFFF00000000000000", Convert.ToHexString(data));

            // an unused device node warns, and a module the description lacks fails
            listOfNodes.DeviceNodeList.Add(new PnDeviceNode { DeviceId = "IOBlock_3", DeviceName = "io-block-3", GsdPath = Path.Combine(m_Folder, s_GsdName), GsdRefId = "DAP", Interface = new PnDeviceInterfaceNode { InterfaceId = "IOBlock_3_Interface", InterfaceName = "io-block-3-if" } });
            // The second run uses the same output path, so the log read below comes from this
            // failing run.
            configuration.DeviceListConf[1].DeviceModules[0].GsdRefId = "MOD_UNKNOWN";
            result = new MWPNProject().RunPnConfig(configuration, listOfNodes, output, topology, true);

            Assert.Equal(PNConfigLibReturnCode.Failure, result.ReturnCode);
            Assert.Equal("XML: Incorrect GSD ref ID module (MOD_UNKNOWN, IOBlock_2_Out).", Assert.Single(result.ErrorMessages));
            Assert.Equal("XML: Decentral device is not used in configuration (IOBlock_3).", Assert.Single(result.WarningMessages));
            string log = File.ReadAllText(Path.Combine(m_Folder, "out", "ConsistencyLog.xml"));
            Assert.Contains("MOD_UNKNOWN", log);
        }

        [Fact]
        public void TheModelGivesTheSameOutputAsItsFiles()
        {
            // io-block-2's output module sets the second byte of its record 1 to 20 in both
            var (configuration, listOfNodes, topology) = BuildModel();
            configuration.DeviceListConf[1].DeviceModules[0].ParameterRecordDataItems.Add(new PnParameterRecordDataItem
            {
                GsdRefIndex = 1,
                RecordDataItemRefs = { new PnParameterRecordDataItemRef { ByteOffset = 1, Value = "20" } }
            });
            // The model run and the file run are each one compile. Their controller documents are
            // compared as text, element for element.
            PnConfigLibResult fromModel = new PNProject().Run(configuration, listOfNodes, Path.Combine(m_Folder, "project.db"), topology);
            PnConfigLibResult fromFiles = RunFiles((files, _) => Device(files, "IOBlock_2").Element("Module").Add(new XElement("ParameterRecordDataItems",
                new XElement("ParameterRecordDataItem", new XAttribute("GSDRefIndex", 1), new XElement("Ref", new XAttribute("ByteOffset", 1), new XAttribute("Value", 20))))));

            Assert.True(fromModel.ReturnCode == PNConfigLibReturnCode.Success, Messages(fromModel));
            Assert.Equal("0114", Record1(IoDevice(fromModel.ReturnObject["PNDriver_1"], "io-block-2")));
            Assert.Equal(fromFiles.ReturnObject["PNDriver_1"].ToString(), fromModel.ReturnObject["PNDriver_1"].ToString());
        }

        [Fact]
        public void TiToOfAnIsochronousDeviceLiesWithinItsDescriptionsLimits()
        {
            // beside SUB_IN (T_IO_Base 1000 ns, T_IO_InputMin and T_IO_OutputMin 250) the input module holds the isochronous
            // SUB_IN2 (base 2000 ns, minimums 100 and 200: 0.2 and 0.4 ms) and SUB_SLOW (0.8 ms), which is not isochronous
            string Item(string id, string mode) => $"<SubmoduleItem ID=\"{id}\" SubmoduleIdentNumber=\"0x00000012\"><IOData><Input><DataItem DataType=\"Unsigned8\" TextId=\"T_In\"/></Input></IOData>"
                + $"<IsochroneMode T_DC_Base=\"1\" T_DC_Min=\"32\" T_DC_Max=\"128\" {mode}/><ModuleInfo><Name TextId=\"T_SubIn\"/></ModuleInfo></SubmoduleItem>";
            Change(s_GsdName, content => content
                .Replace("FixedInSubslots=\"1\"/>", "FixedInSubslots=\"1\"/><SubmoduleItemRef SubmoduleItemTarget=\"SUB_IN2\" AllowedInSubslots=\"2\"/><SubmoduleItemRef SubmoduleItemTarget=\"SUB_SLOW\" AllowedInSubslots=\"3\"/>")
                .Replace("</SubmoduleList>", Item("SUB_IN2", "T_IO_Base=\"2000\" T_IO_InputMin=\"100\" T_IO_OutputMin=\"200\"")
                    + Item("SUB_SLOW", "T_IO_Base=\"1000\" T_IO_InputMin=\"800\" T_IO_OutputMin=\"800\"") + "</SubmoduleList>"));
            var (configuration, listOfNodes, topology) = BuildModel();
            PnDeviceConf device = configuration.DeviceListConf[0];
            foreach ((string id, int subslot) in new[] { ("SUB_IN2", 2), ("SUB_SLOW", 3) })
            {
                device.DeviceModules[0].SubModuleList.Add(new PnDeviceSubModule { SubModuleId = id, SubSlotNumber = (ushort)subslot, GsdRefId = id });
            }

            device.DeviceInterface.IsochronousMode.IsochronousSubmodules.Add(new PnDeviceIsochronousSubmodule { ModuleRefId = "IOBlock_1_In", SubModuleRefId = "SUB_IN2" });

            MicroWinPnTiToResult result = new MWPNProject().CalculateTiTo(configuration, listOfNodes, topology);

            Assert.Equal(PNConfigLibReturnCode.Success, result.ReturnCode);
            PNTiToValue value = result.TiToResult;

            // each least time in its submodule's own base, the largest of the isochronous ones; the raster the largest base;
            // the send clock is 1 ms
            Assert.Equal((0.002m, 0.25m, 0.4m, 1m), (value.TiToBase, value.TiMin, value.ToMin, value.TiMax));
            Assert.InRange(value.Ti, value.TiMin, value.TiMax);
            Assert.InRange(value.To, value.ToMin, value.ToMax);
            // Ti has to fall on the 0.002 ms raster.
            Assert.Equal(0m, value.Ti % value.TiToBase);
        }

        [Fact]
        public void AConfigurationWithoutAnIsochronousDeviceGivesNoTiTo()
        {
            var (configuration, listOfNodes, topology) = BuildModel(isochronous: false);

            MicroWinPnTiToResult result = new MWPNProject().CalculateTiTo(configuration, listOfNodes, topology);

            Assert.Equal(PNConfigLibReturnCode.Failure, result.ReturnCode);
            Assert.Null(result.TiToResult);
        }

        /// <summary>
        /// The sync domain whose check the last compile ran.
        /// </summary>
        private static SyncDomainBusinessLogic SyncDomainLogic()
        {
            // Reads the private static list that ConsistencyManager fills during a compile. The
            // cast only holds while the list's element type is exactly (object,
            // MethodConsistencyCallback, int). Single() needs exactly one registered check whose
            // target is a SyncDomainBusinessLogic, so it reads the sync domain of the last compile
            // in this process.
            var checks = (List<(object, MethodConsistencyCallback, int)>)typeof(ConsistencyManager).GetField("s_Checks", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The check's delegate target is the business logic object itself, which is why it can
            // be picked out by type.
            return checks.Select(check => check.Item2.Target).OfType<SyncDomainBusinessLogic>().Single();
        }

        [Fact]
        public void TheSyncDomainOfARealTimeConfigurationGetsItsFrameIdsFromThePlanner()
        {
            PnConfigLibResult result = RunFiles();

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            SyncDomainBusinessLogic logic = SyncDomainLogic();
            Assert.True(logic.IsPnPlannerSuccessful);
            Interface controller = Assert.Single(logic.IOControllerInterfaces);

            // an input and an output frame of each block, numbered from the first RT class 1 frame id
            IList<IPnFrameData> frames = logic.GetFramesOfController(controller);
            // 0xC000 to 0xC003 are 49152 to 49155, one input and one output frame for each of the
            // two blocks.
            Assert.Equal(new long[] { 0xC000, 0xC001, 0xC002, 0xC003 }, frames.Select(frame => frame.FrameID));
            Assert.All(frames, frame => Assert.True(frame.FrameIdSet));
            // Send clock factors from 8 to 128, each twice the one before it.
            Assert.Equal(new long[] { 8, 16, 32, 64, 128 }, logic.PossibleSendClockFactors[controller]);
            Assert.True(logic.PNPlannerResults.CalculatedPartRt > 0);
        }

        /// <summary>
        /// The blocks also offer the RT class given as sync slaves, and the controller is the domain's sync master.
        /// </summary>
        private PnConfigLibResult RunSynchronized(string rtClass, string syncProtocol)
        {
            Change(s_GsdName, content => content.Replace("SupportedRT_Classes=\"RT_CLASS_1\"", $"SupportedRT_Classes=\"RT_CLASS_1 {rtClass}\"")
                .Replace("<ApplicationRelations NumberOfAR", $"<SynchronisationMode SupportedRole=\"SyncSlave\" SupportedSyncProtocols=\"{syncProtocol}\"/><ApplicationRelations NumberOfAR"));
            return RunFiles((configuration, listOfNodes) =>
            {
                foreach (XElement synchronization in configuration.Descendants("Synchronization"))
                {
                    // Only a Synchronization element inside the CentralDevice is given the master
                    // role; every device's is a slave.
                    synchronization.SetAttributeValue("SynchronizationRole", synchronization.Ancestors("CentralDevice").Any() ? "SyncMaster" : "SyncSlave");
                }
            });
        }

        [Fact]
        public void ASynchronizedRealTimeClass2DomainCompilesWithClass2FramesAndTheDevicesSyncData()
        {
            PnConfigLibResult result = RunSynchronized("RT_CLASS_2", "RTSync");

            Assert.True(result.ReturnCode == PNConfigLibReturnCode.Success, Messages(result));
            SyncDomainBusinessLogic logic = SyncDomainLogic();
            Assert.All(logic.GetFramesOfController(Assert.Single(logic.IOControllerInterfaces)), frame => Assert.Equal(2, frame.FrameClass));
            XDocument document = Assert.Single(result.ReturnObject).Value;
            // Each block gets exactly one record 32813 once the domain runs RT class 2 with
            // RTSync.
            Assert.All(new[] { "io-block-1", "io-block-2" }, name => Assert.Single(IoDevice(document, name).Descendants("Field"), field => (string)field.Attribute("Key") == "32813"));
        }

        [Fact]
        public void AnIsochronousRealTimeSyncDomainFailsWithThePlannersError()
        {
            PnConfigLibResult result = RunSynchronized("RT_CLASS_3", "PTCP");

            Assert.Equal(PNConfigLibReturnCode.Failure, result.ReturnCode);
            Assert.False(SyncDomainLogic().IsPnPlannerSuccessful);
            Assert.NotEmpty(result.Messages);
            // The messages are not empty and every one is the planner's IRT error, so no other
            // message is logged beside it.
            Assert.All(result.Messages, log => Assert.Equal((LogSeverity.Error, "PNPlanner: isochronous real-time (IRT) scheduling is not supported by this planner."), (log.Severity, log.Message)));
        }

        [Fact]
        public void ThePlannersOutputAndErrorDocumentsAreReadIntoTheFrameData()
        {
            Assert.True(RunFiles().ReturnCode == PNConfigLibReturnCode.Success);
            SyncDomainBusinessLogic compiled = SyncDomainLogic();
            Interface controller = compiled.IOControllerInterfaces.Single();
            List<IPnFrameData> frames = compiled.GetFramesOfController(controller).ToList();
            // Every frame is cleared first, so a FrameIdSet of true afterwards can only come from
            // the reader. The assertion that the other frames stay unset depends on this.
            frames.ForEach(frame => frame.FrameIdSet = false);
            // A fresh logic object over the same sync domain, so the planner results, send clock
            // factors and frame blocks asserted below come only from this read and not from the
            // compile.
            var logic = new SyncDomainBusinessLogic(compiled.SyncDomain);
            var reader = new PnPlannerOutputReader(logic, new PnPlannerHelper(logic));
            string name = PnPlannerHelper.GetSwitchName(controller);

            byte[] output = Encoding.UTF8.GetBytes($"<PnPlannerOutput><Controllers><Controller ControllerName=\"{name}\" SendclockFactor=\"16\" RTBandwidth=\"5000\" PossibleSendclockFactors=\"16 32\" /></Controllers>"
                + "<Frames><Frame FrameId=\"49200\" InputMsgId=\"49152\" RedundantFrameId=\"49201\" ControllerLocalReductionRatio=\"4\" DeviceLocalReductionRatio=\"8\" ControllerLocalPhase=\"3\" DeviceLocalPhase=\"2\" Length=\"40\" Padding=\"34\" PossibleReductionRatios=\"4 8\" SendclockFactor=\"16\" /></Frames>"
                + $"<IrtSwitches><IrtSwitch Name=\"{name}\"><RxPort Nr=\"0\" /><LineRxDelay Delay=\"1200\" /><TxLocalMsg FrameId=\"49200\" Time=\"5000\" Local=\"true\" TxPorts=\"0\" /></IrtSwitch></IrtSwitches></PnPlannerOutput>");
            // The switch name ties the planner's Controller and IrtSwitch entries to the
            // controller interface. A name missing from this map would leave those entries
            // unassigned.
            reader.Read(output, output.Length, new InterfaceFrameDataList(new Dictionary<Interface, List<IPnFrameData>> { [controller] = frames }), new Dictionary<string, Interface> { [name] = controller });

            // the frame the planner names, by its input id; the others stay as they were
            IPnFrameData planned = frames[0];
            // FixedPhaseNumber takes the controller's local phase, 3, and not the device's, 2.
            Assert.Equal((49200L, 49201L, 4L, 8L, 3L, 2L, 3L, 16L), (planned.FrameID, planned.RedundantFrameID, planned.ControllerLocalReductionRatio, planned.DeviceLocalReductionRatio, planned.ControllerLocalPhase, planned.DeviceLocalPhase, planned.FixedPhaseNumber, planned.SendClockFactor));
            Assert.Equal(new long[] { 4, 8 }, planned.PossibleReductionRatios);
            Assert.Equal(new long[] { 0xC001, 0xC002, 0xC003 }, frames.Skip(1).Select(frame => frame.FrameID));
            Assert.DoesNotContain(frames.Skip(1), frame => frame.FrameIdSet);

            // the controller's send clock, bandwidth and send clocks; the switch's line delay and message
            Assert.Equal(16, AttributeUtilities.GetTransientPnSendClockFactor(controller, 0));
            Assert.Equal(5000, logic.PNPlannerResults.CalculatedPartRt);
            Assert.Equal(new long[] { 16, 32 }, logic.PossibleSendClockFactors[controller]);
            // The LineRxDelay of 1200 is read back for port 1.
            Assert.Equal(1200, logic.GetConfig2008MaxLineRxDelays(controller, 1));
            IPnPlannerOutputFrame message = Assert.Single(logic.GetConfig2008FrameBlocks(controller));
            // Local="true" reads as 1, and the frame's length, padding, phase and reduction ratio
            // come from the planned frame 49200.
            Assert.Equal((49200, 5000u, 1, 0, 40, 34, 3, 4), (message.FrameID, message.FrameSendOffset, message.Local, message.RxPort, message.Length, message.Padding, message.Phase, message.ReductionRatio));
            // The planner numbers ports from 0: TxPorts "0" becomes port 1, while RxPort keeps the
            // planner's 0.
            Assert.Equal(new[] { 1 }, message.Ports);

            // a warning alone passes, an error fails; each is logged with its text
            byte[] warning = Encoding.UTF8.GetBytes("<PnPlannerErrors><Log><No>1</No><Type>Warning</Type><Message>frames share a phase</Message></Log></PnPlannerErrors>");
            byte[] error = Encoding.UTF8.GetBytes("<PnPlannerErrors><Log><No>2</No><Type>Error</Type><Message>Error: no room for frame 49152</Message><AdditionalInfo FrameID=\"49152\" StationNo=\"1\" /></Log></PnPlannerErrors>");
            // The reader returns true for an error document that holds only warnings, and false as
            // soon as one entry is an Error.
            Assert.True(reader.ReadPnPlannerErrorXml(warning, warning.Length));
            Assert.False(reader.ReadPnPlannerErrorXml(error, error.Length));
            // Each planner log entry is logged with "PNPlanner: " in front, a leading "Error: "
            // taken off and a full stop added. A new ConsistencyManager sees them, so the log is
            // held outside any one instance.
            Assert.Equal(new[] { (LogSeverity.Warning, "PNPlanner: frames share a phase."), (LogSeverity.Error, "PNPlanner: no room for frame 49152.") },
                new ConsistencyManager().GetAllMessages().Select(log => (log.Severity, log.Message)));
        }

        /// <summary>
        /// The UUID hashes the domain's fixed parameters, its send clock factor (0 without a sync
        /// master) and its name through the MD5 stand-in.
        /// </summary>
        [Fact]
        public void ASyncDomainsUuidComesFromTheMd5StandInAndIsStableForTheSameName()
        {
            // Each compile renames the sync domain in the copied configuration. The select runs in
            // order because of ToArray, so uuids[i] belongs to the i-th name.
            byte[][] uuids = new[] { "Sync domain", "Sync domain 2", "Sync domain" }.Select(name =>
            {
                Assert.True(RunFiles((configuration, listOfNodes) => configuration.Descendants("SyncDomain").Single().SetAttributeValue("SyncDomainName", name)).ReturnCode == PNConfigLibReturnCode.Success);
                return SyncDomainLogic().GetSyncDomainUuid();
            }).ToArray();

            // The hashed text is the fixed parameters, then the send clock factor, then the
            // domain's name, with nothing between them.
            Assert.Equal(MD5.HashData(Encoding.ASCII.GetBytes("00100096006Sync domain")), uuids[0]);
            // The same name gives the same UUID on a later compile; a different name gives a
            // different one.
            Assert.Equal(uuids[0], uuids[2]);
            Assert.NotEqual(uuids[0], uuids[1]);
        }
    }

    /// <summary>
    /// The parts of an output document the compile tests read.
    /// </summary>
    internal static class OutputDocument
    {
        /// <summary>
        /// The value of the one field with the key given below the element.
        /// </summary>
        internal static string Field(this XContainer owner, string key)
        {
            // Single throws when the key is missing or appears twice below the element, so every
            // call also asserts that there is exactly one such field.
            return owner.Descendants("Field").Single(field => (string)field.Attribute("Key") == key).Value;
        }

        /// <summary>
        /// The one object of the name given below the element.
        /// </summary>
        internal static XElement Object(this XContainer owner, string name)
        {
            // Port names such as "Port 1" repeat on every device, so this must be called on a
            // device or module element, not on the whole document.
            return owner.Descendants("Object").Single(o => (string)o.Attribute("Name") == name);
        }
    }
}
