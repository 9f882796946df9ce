using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PnConfigLib.Compiler;
using PnConfigLib.Compiler.DataTypes;
using PnConfigLib.DataModel.LAddresses;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL;
using PnConfigLib.HWCNBL.Common;
using Xunit;
using PclCentralDevice = PnConfigLib.DataModel.PCLObjects.CentralDevice;

namespace Tests003
{
    /// <summary>
    /// Shares the non-parallel collection because the compiler can write to the static consistency
    /// log, which the other test classes reset.
    /// </summary>
    [Collection("003 consistency log")]
    public class CompilerTests
    {
        /// <summary>
        /// A controller with one port and an IO system holding one device with a module and an
        /// input/output submodule; the methods the business logic registers give fixed records.
        /// </summary>
        private static PclCentralDevice BuildProject()
        {
            var controller = new PclCentralDevice("PN_Driver_1");
            controller.AttributeAccess.AddAnyAttribute("Name", "PROFINET Driver");
            var controllerInterface = new Interface("PN_Driver_1_Interface") { Node = new Node(), PnIOC = new PnIoc() };
            controllerInterface.AttributeAccess.AddAnyAttribute("Name", "PN-IO");
            controllerInterface.AttributeAccess.AddAnyAttribute("PnSubslotNumber", 32768);
            // The two bytes come back in the output under key 65536 as the hex text "0020".
            controllerInterface.BaseActions.RegisterMethod("GetSendClockParameterBlocks", data => data.ReturnValue = new byte[] { 0x00, 0x20 });
            controller.AddInterface(controllerInterface);
            controllerInterface.AddPort(new Port(1, 32769));
            var ioSystem = new IOSystem("PROFINETIO-System_100") { LAddress = new LAddress(100) };
            ioSystem.AttributeAccess.AddAnyAttribute("Name", "PROFINET IO-System");
            controllerInterface.PnIOC.IOSystem = ioSystem;

            var device = new DecentralDevice("DeviceB_1");
            device.AttributeAccess.AddAnyAttribute("Name", "deviceb-irt-1");
            device.AttributeAccess.AddAnyAttribute("GSDFileName", "GSDML-V2.35-Examplevendor-IODevice-20240101.xml");
            var deviceInterface = new Interface("DeviceB_1_Interface") { Node = new Node(), PnIOD = new PnIod() };
            deviceInterface.PnIOD.AttributeAccess.AddAnyAttribute("PnStationNumber", 3);
            deviceInterface.PnIOD.IOSystem = ioSystem;
            device.AddInterface(deviceInterface);
            deviceInterface.BaseActions.RegisterMethod("GetIoDevParam", data =>
            {
                var block = new ParameterDataBlockStruct();
                // Only the bytes after the first eight reach the output: the field is "ABCD" under
                // key 12289, which is 0x3001.
                block.AddParamDSBlock(new ParameterDatasetStruct(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0xAB, 0xCD }) { ParaDSNumber = 0x3001 });
                data.ReturnValue = block;
            });
            deviceInterface.BaseActions.RegisterMethod("GetDataRecordsConf", data =>
            {
                // Answers only for submodules. For the module and the other objects no ReturnValue
                // is set.
                if (data.Arguments["Module"] is Submodule)
                {
                    // one record 0x8001 of 3 bytes, in a block of 4-byte header and 8-byte
                    // record header
                    data.ReturnValue = new byte[] { 0, 15, 0, 1, 0, 11, 0, 3, 0x80, 0x01, 0, 0, 1, 2, 3 };
                }
            });

            var module = new Module("ID_MODULE_B");
            module.AttributeAccess.AddAnyAttribute("PositionNumber", 1);
            device.AddModule(module);
            var submodule = new Submodule(null, 3);
            submodule.AttributeAccess.AddAnyAttribute("Name", "Standard telegram 105");
            submodule.AttributeAccess.AddAnyAttribute("InputStartAddress", 200);
            submodule.AttributeAccess.AddAnyAttribute("InAddressRange", 20);
            submodule.AttributeAccess.AddAnyAttribute("OutputStartAddress", 200);
            submodule.AttributeAccess.AddAnyAttribute("OutAddressRange", 20);
            module.AddSubmodule(submodule, isVirtualSubmodule: false);
            return controller;
        }

        [Fact]
        public void AnObjectGraphCompilesToTheOutputDocument()
        {
            var tree = new HwConfiguration(new CentralDeviceBL(BuildProject()));
            // Builds the business-logic children from the project before compiling.
            tree.GenerateChildren();

            IDictionary<string, XDocument> documents = new PNConfigLibCompiler().Run(new List<HwConfiguration> { tree });

            XElement root = Assert.Single(documents, d => d.Key == "PN_Driver_1").Value.Root;
            Assert.Equal("Object", root.Name.LocalName);
            List<XElement> objects = root.Descendants("Object").ToList();
            // Document order of every nested Object. The empty names are the port and the module,
            // which get no Name attribute, and the device name appears twice. The indexes 1, 3, 4
            // and 8 used below depend on this order.
            Assert.Equal(new[] { "PROFINET Driver", "PN-IO", "", "PROFINET IO-System", "deviceb-irt-1", "Network Parameters", "deviceb-irt-1", "", "Standard telegram 105" },
                objects.Select(o => (string)o.Attribute("Name")));

            XElement controllerInterface = objects[1];
            // The key is the PnSubslotNumber given to the controller interface.
            Assert.Equal("32768", controllerInterface.Element("Key").Value);
            XElement sendClock = controllerInterface.Elements("Variable").Single(v => (string)v.Attribute("Name") == "DataRecordsConf").Element("Value").Element("Field");
            Assert.Equal(("65536", "0020"), ((string)sendClock.Attribute("Key"), sendClock.Value));

            XElement ioSystem = objects[3];
            Assert.Equal("2296447076", ioSystem.Element("RID").Value);
            // The interface's link must point at the IO system's RID.
            Assert.Equal("2296447076", controllerInterface.Element("Link").Element("TargetRID").Value);

            XElement ioDevice = objects[4];
            Assert.Equal("GSDML-V2.35-Examplevendor-IODevice-20240101.xml", ioDevice.Element("GSDMLFile").Value);
            // The key is the PnStationNumber of the device interface.
            Assert.Equal("3", ioDevice.Element("Key").Value);
            XElement devParam = ioDevice.Elements("Variable").Single(v => (string)v.Attribute("Name") == "IODevParamConfig").Element("Value").Element("Field");
            Assert.Equal(("12289", "ABCD"), ((string)devParam.Attribute("Key"), devParam.Value));

            XElement telegram = objects[8];
            Assert.Equal("3", telegram.Element("Key").Value);
            XElement record = telegram.Elements("Variable").Single(v => (string)v.Attribute("Name") == "DataRecordsConf").Element("Value").Element("Field");
            // 32769 is 0x8001, the record index in the configured block. Its length is 3 and its
            // data is 01 02 03.
            Assert.Equal(("32769", "3", "010203"), ((string)record.Attribute("Key"), (string)record.Attribute("Length"), record.Value));
            XElement ioMapping = telegram.Elements("Variable").Single(v => (string)v.Attribute("Name") == "IOmapping").Element("Value");
            // Input start and range, then output start and range, as set on the submodule.
            Assert.Equal(new[] { "200", "20", "200", "20" }, ioMapping.Elements("Element").Select(e => e.Value));
        }
    }
}
