using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.GSDImport;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using Xunit;

namespace Tests003Import
{
    /// <summary>
    /// The GSD import of a compile: Converter.ImportGSDMLs fills the catalogue from the GSDML
    /// files a list of nodes names, found beside the list of nodes.
    /// </summary>
    [Collection("003 consistency log")]
    public class ImportTests : Tests003.PartState
    {
        /// <summary>
        /// The catalogue keys of the imported objects start with this file name, and the path given
        /// in the list of nodes ends with it.
        /// </summary>
        private const string s_GsdName = Tests003.GsdTestFile.Name;

        public ImportTests() : base("pnimport")
        {
        }

        private bool Import(string gsdPath)
        {
            var listOfNodes = new ListOfNodes
            {
                ListOfNodesID = "LON",
                DecentralDevice = new List<DecentralDeviceType> { new DecentralDeviceType { DeviceID = "IODevice_1", GSDPath = gsdPath, GSDRefID = "DAP_1" } }
            };
            // The GSD path is resolved against the folder of this list-of-nodes file, so
            // "GSD/<name>" points into m_Folder. A fresh ConsistencyManager per call keeps the log
            // to this import.
            return Converter.ImportGSDMLs(listOfNodes, new ConsistencyManager(), Path.Combine(m_Folder, "ListOfNodes.xml"));
        }

        /// <summary>
        /// Reads one attribute and fails with the attribute's name when the access code is not
        /// okay, so a missing or mistyped attribute shows which one it was.
        /// </summary>
        private static T Attribute<T>(PclCatalogObject entry, string name)
        {
            var code = new AttributeAccessCode();
            T value = entry.AttributeAccess.GetAnyAttribute<T>(name, code);
            Assert.True(code.IsOkay, name);
            return value;
        }

        [Fact]
        public void TheDeviceItsModulesAndSubmodulesComeFromTheFileTheListOfNodesNames()
        {
            Directory.CreateDirectory(Path.Combine(m_Folder, "GSD"));
            File.Copy(Tests003.GsdTestFile.Path(), Path.Combine(m_Folder, "GSD", s_GsdName));

            // On failure the message lists every consistency log, so the reason for the failed
            // import is visible.
            Assert.True(Import("GSD/" + s_GsdName), string.Join(Environment.NewLine, ConsistencyLogger.s_Logs.Select(l => l.Message)));

            // Device keys join the file name and the DAP ID with a backslash.
            DecentralDeviceCatalog device = Catalog.DeviceList[s_GsdName + @"\DAP_1"];
            Assert.Equal(0x100u, Attribute<uint>(device, "PnModuleIdentNumber"));
            Assert.Equal("EX-100", Attribute<string>(device, "OrderNumber"));
            Assert.Equal("Example IO device", Attribute<string>(device, "TypeName"));
            // Allowed and used slots are separate lists: MOD_IN may go in slots 1 to 3 and is used
            // in slot 1.
            Assert.Equal(new uint[] { 1, 2, 3 }, device.PluggableModuleList["MOD_IN"].AllowedInSlots);
            Assert.Equal(new uint[] { 1 }, device.PluggableModuleList["MOD_IN"].UsedInSlots);
            Assert.Equal(2, device.AvailableSlots.Length);
            Assert.Equal(new uint[] { 32771 }, device.PluggableSubmoduleList["PORT_PLUG"].AllowedInSlots);
            // System-defined submodules keep the file's order: the interface first, then the
            // ports.
            Assert.Equal(new[] { "IF", "PORT_1", "PORT_2" }, device.SystemDefinedSubmoduleList.Select(s => s.GsdID));
            Assert.Equal(0x1u, Attribute<uint>(device.VirtualSubmoduleList.Single(), "PnSubmoduleIdentNumber"));

            InterfaceCatalog pnInterface = device.Interface;
            Assert.Equal(2u, Attribute<uint>(pnInterface, "PnSubmoduleIdentNumber"));
            Assert.Equal(32768, Attribute<int>(pnInterface, "PnSubslotNumber"));
            Assert.Equal(0x1234, Attribute<int>(pnInterface, "PnVendorId"));
            Assert.Equal(0x42, Attribute<int>(pnInterface, "PnDeviceId"));
            Assert.Equal(244u, Attribute<uint>(pnInterface, "PnIoMaxDeviceInputDataLength"));
            Assert.Equal(200u, Attribute<uint>(pnInterface, "PnIoMaxDeviceInputNettoDataLength"));
            Assert.Equal(2u, Attribute<uint>(pnInterface, "PnIoMaxNumberOfAR"));
            Assert.True(Attribute<bool>(pnInterface, "PnDCPBoundarySupported"));
            Enumerated sendClocks = Attribute<Enumerated>(pnInterface, "PnIoSuppSCF12");
            Assert.Equal(new object[] { 32u, 64u, 128u }, sendClocks.List);
            Assert.Equal(32u, sendClocks.DefaultValue);
            Assert.Equal(new object[] { 1u, 2u }, Attribute<Enumerated>(pnInterface, "PnIoSuppFrameClass").List);
            Assert.Equal((int)PnIoArStartupMode.Advanced, Attribute<Enumerated>(pnInterface, "PnIoArStartupMode").DefaultValue);
            // The MRP roles arrive as PnMrpRole values, not raw numbers, in the order listed.
            Assert.Equal(new object[] { PnMrpRole.NotInRing, PnMrpRole.Client, PnMrpRole.NormManagerAuto }, Attribute<Enumerated>(pnInterface, "PnMrpRole").List);

            Assert.Equal(new[] { "PORT_1", "PORT_2" }, pnInterface.PortList.Select(p => p.GsdId));
            PortCatalog port1 = pnInterface.PortList[0];
            Assert.Equal(3u, Attribute<uint>(port1, "PnSubmoduleIdentNumber"));
            Assert.True(Attribute<bool>(port1, "PnPortDeactivationSupported"));
            Assert.Equal(3u, Attribute<uint>(port1, "PnLinkStateDiagnosisCapability"));
            Assert.True(Attribute<bool>(port1, "PnMrpIsDefaultRingPort"));
            // Only port 1, the default ring port, gets the MRP port decoration; port 2 must not.
            Assert.Contains(typeof(PnConfigLib.HWCNBL.PortBL.PNMrpPortBL), port1.DecorationList);
            Assert.DoesNotContain(typeof(PnConfigLib.HWCNBL.PortBL.PNMrpPortBL), pnInterface.PortList[1].DecorationList);
            // Each port's duplex list follows that port's own entries in the file, so the two
            // ports differ.
            Assert.Equal(new object[] { 16u, 8u }, Attribute<Enumerated>(port1, "PnEthernetMediumDuplex").List);
            Assert.Equal(new object[] { 16u, 18u, 8u }, Attribute<Enumerated>(pnInterface.PortList[1], "PnEthernetMediumDuplex").List);

            ModuleCatalog moduleIn = Catalog.ModuleList[s_GsdName + @"\MOD_IN"];
            Assert.Equal(0x10u, Attribute<uint>(moduleIn, "PnModuleIdentNumber"));
            Assert.Equal(new uint[] { 1, 2 }, moduleIn.PluggableSubmoduleList["SUB_IN"].AllowedInSlots);
            Assert.Equal(new uint[] { 1 }, moduleIn.PluggableSubmoduleList["SUB_IN"].FixedInSlots);
            SubmoduleCatalog output = Catalog.ModuleList[s_GsdName + @"\MOD_OUT"].VirtualSubmoduleList.Single();
            Assert.Equal(2, Attribute<int>(output, "OutAddressRange"));
            Assert.Equal(2, Attribute<int>(output, "IoType"));
            Assert.Single(output.ParameterRecordDataList);

            SubmoduleCatalog input = Catalog.SubmoduleList[s_GsdName + @"\SUB_IN"];
            Assert.Equal(0x11u, Attribute<uint>(input, "PnSubmoduleIdentNumber"));
            Assert.Equal(4, Attribute<int>(input, "InAddressRange"));
            // An input-only submodule gets no output address range attribute at all, not a zero
            // one.
            Assert.False(input.AttributeAccess.AttributeList.ContainsKey("OutAddressRange"));
            Assert.Equal(32u, Attribute<uint>(input, "PnIsoT_DC_MIN"));
            // A verbatim string, so each "\\" is two literal backslashes; the file name appears
            // upper-cased here.
            Assert.Equal(@"GSD\\" + s_GsdName.ToUpperInvariant() + @"\\Submodule_SUB_IN", Attribute<string>(input, "AlternativeTypeId"));
        }

        [Fact]
        public void AnInterfaceWithoutApplicationRelationsAndAPortWithoutAnAllowedFiberOpticTypeAreImported()
        {
            Directory.CreateDirectory(Path.Combine(m_Folder, "GSD"));
            string text = File.ReadAllText(Tests003.GsdTestFile.Path());
            // The end search starts at the opening tag so it finds that element's own closing tag;
            // the removed span includes the closing tag.
            int start = text.IndexOf("<ApplicationRelations NumberOfAR", StringComparison.Ordinal);
            int end = text.IndexOf("</ApplicationRelations>", start, StringComparison.Ordinal) + "</ApplicationRelations>".Length;
            // Replace changes nothing if the port's text differs, so the test file must hold
            // exactly this attribute text for port 1.
            text = text.Remove(start, end - start).Replace("TextId=\"T_Port1\" MAUTypes=\"16\"", "TextId=\"T_Port1\" MAUTypes=\"16\" FiberOpticTypes=\"6\"");
            File.WriteAllText(Path.Combine(m_Folder, "GSD", s_GsdName), text);

            Assert.True(Import("GSD/" + s_GsdName), string.Join(Environment.NewLine, ConsistencyLogger.s_Logs.Select(l => l.Message)));
            DecentralDeviceCatalog device = Catalog.DeviceList[s_GsdName + @"\DAP_1"];
            // Without application relations the startup mode offers only Legacy.
            Assert.Equal(new object[] { (int)PnIoArStartupMode.Legacy }, Attribute<Enumerated>(device.Interface, "PnIoArStartupMode").List);
            // A fiber optic type alone does not create a PnFiberOptic attribute on the port.
            Assert.False(device.Interface.PortList[0].AttributeAccess.AttributeList.ContainsKey("PnFiberOptic"));
        }

        [Fact]
        public void AMissingFileGivesItsError()
        {
            // The file does not exist under m_Folder, so the import must report false rather than
            // throw.
            Assert.False(Import("GSD/missing.xml"));

            // Exactly one log, an error naming the path as the list of nodes gave it, and nothing
            // enters the catalogue.
            ConsistencyLog log = ConsistencyLogger.s_Logs.Single();
            Assert.Equal(LogSeverity.Error, log.Severity);
            Assert.Contains("GSD/missing.xml", log.Message);
            Assert.Empty(Catalog.DeviceList);
        }
    }
}
