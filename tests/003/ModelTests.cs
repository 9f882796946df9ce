using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.PCLCatalogObjects;
using Xunit;

namespace Tests003
{
    /// <summary>
    /// This class shares the collection with the other 003 classes, so they never run in parallel.
    /// </summary>
    [Collection("003 consistency log")]
    public class ModelTests
    {
        [Fact]
        public void TheAttributeStoreGivesTheValueAsTheTypeAskedOrItsAnswer()
        {
            var store = new AttributeAccess();
            store.AddAnyAttribute("PnStationNumber", 7);
            store.AddAnyAttribute("PnIrtSyncRole", (int)PnIrtSyncRole.SyncSlave);
            store.AddAnyAttribute("Name", "device");

            var code = new AttributeAccessCode();
            // The int stored here is read back as the uint asked for.
            Assert.Equal(7u, store.GetAnyAttribute<uint>("PnStationNumber", code, 0));
            // The same int is read back as an enum value.
            Assert.Equal(PnIrtSyncRole.SyncSlave, store.GetAnyAttribute("PnIrtSyncRole", code, PnIrtSyncRole.None));
            Assert.True(code.IsOkay);

            // A missing name gives the default passed in and clears the code. The code stays
            // cleared until GetNew is used.
            Assert.Equal(-1, store.GetAnyAttribute("Missing", code, -1));
            Assert.False(code.IsOkay);
            Assert.True(code.GetNew().IsOkay);
            // A string read as int also gives the default and fails.
            Assert.Equal(3, store.GetAnyAttribute("Name", code, 3));
            Assert.False(code.IsOkay);

            // Setting only updates an existing name. It never adds a missing one.
            Assert.False(store.SetAnyAttribute("Missing", 1).IsOkay);
            Assert.False(store.AttributeList.ContainsKey("Missing"));
            Assert.True(store.SetAnyAttribute("PnStationNumber", 8).IsOkay);
            // GetNew gives a fresh code, so the earlier failure doesn't count here.
            Assert.Equal(8, store.GetAnyAttribute<int>("PnStationNumber", code.GetNew()));
            Assert.True(store.RemoveAttribute("PnStationNumber"));
            // After removal, the read gives default(int).
            Assert.Equal(0, store.GetAnyAttribute<int>("PnStationNumber", code));
            Assert.False(code.IsOkay);
        }

        [Fact]
        public void ARegisteredMethodIsCalledWithItsDataAndAnUnknownOneIsNot()
        {
            var port = new Port(1, 32769);
            IMethodData received = null;
            port.BaseActions.RegisterMethod("GetPortParameterBlocks", data =>
            {
                received = data;
                // The argument is stored boxed, so it must be unboxed as exactly uint before
                // narrowing to byte. This is why 15u is passed below.
                data.ReturnValue = new byte[] { (byte)(uint)data.Arguments["SelectedDataset"] };
            });

            var call = new MethodData { Name = "GetPortParameterBlocks" };
            call.Arguments["SelectedDataset"] = 15u;
            Assert.True(port.BaseActions.CallMethod(call));
            // The handler gets the caller's MethodData itself, and ReturnValue is set on that
            // object.
            Assert.Same(call, received);
            Assert.Equal(new byte[] { 15 }, call.ReturnValue);

            var unknown = new MethodData { Name = "GetIoDevParam" };
            Assert.False(port.BaseActions.CallMethod(unknown));
            Assert.Null(unknown.ReturnValue);
            // Reading an argument that was never set gives null rather than throwing.
            Assert.Null(unknown.Arguments["IOControllerInterface"]);
        }

        [Fact]
        public void NavigationFollowsTheObjectGraph()
        {
            var controller = new CentralDevice("PN_Driver_1");
            var controllerInterface = new Interface("PN_Driver_1_Interface") { PnIOC = new PnIoc() };
            controller.AddInterface(controllerInterface);
            var ioSystem = new IOSystem("PROFINETIO-System_100");
            controllerInterface.PnIOC.IOSystem = ioSystem;
            var controllerPort = new Port(1, 32769);
            controllerInterface.AddPort(controllerPort);

            var device = new DecentralDevice("DeviceB_1");
            var deviceInterface = new Interface("DeviceB_1_Interface") { PnIOD = new PnIod() };
            device.AddInterface(deviceInterface);
            deviceInterface.PnIOD.IOSystem = ioSystem;
            var port1 = new Port(1, 32769);
            var port2 = new Port(2, 32770);
            deviceInterface.AddPort(port1);
            deviceInterface.AddPort(port2);
            var headSubmodule = new Submodule(null, 1);
            // Virtual submodules are listed apart from modules and ordinary submodules, as the
            // assertions below show.
            device.AddSubmodule(headSubmodule, isVirtualSubmodule: true);
            var module = new Module("ID_MODULE_B");
            device.AddModule(module);
            // -1 leaves the subslot unset: no PnSubslotNumber attribute is added.
            var telegram = new Submodule(null, -1);
            var moduleAccess = new Submodule(null, 1);
            module.AddSubmodule(telegram, isVirtualSubmodule: false);
            module.AddSubmodule(moduleAccess, isVirtualSubmodule: true);
            // Setting the partner on one side links both ports. Each one lists the other.
            controllerPort.SetPartnerPort(port1);

            Assert.Same(device, telegram.GetDevice());
            Assert.Same(deviceInterface, telegram.GetInterface());
            Assert.Same(deviceInterface, port2.GetInterfaceOfPort());
            Assert.Same(module, telegram.ParentObject);
            Assert.Equal(new[] { port1, port2 }, deviceInterface.GetPorts());
            Assert.Equal(new[] { module }, device.GetModules());
            Assert.Equal(new[] { headSubmodule }, device.GetVirtualSubmodules());
            Assert.Equal(new[] { telegram }, module.GetSubmodules());
            Assert.Equal(new[] { moduleAccess }, module.GetVirtualSubmodules());
            Assert.False(telegram.AttributeAccess.AttributeList.ContainsKey("PnSubslotNumber"));
            Assert.Equal(new[] { port1 }, controllerPort.GetPartnerPorts());
            Assert.Equal(new[] { controllerPort }, port1.GetPartnerPorts());
            // Only the device's PnIOD is listed as a participant; the controller's PnIOC is not.
            Assert.Equal(new[] { deviceInterface.PnIOD }, ioSystem.GetParticipants());
            Assert.Same(controllerInterface, NavigationUtilities.GetControllerInterfaceOfDeviceInterface(deviceInterface));
            Assert.Same(controller, controllerInterface.PnIOC.GetDevice());
            Assert.Same(controllerInterface.PnIOC, deviceInterface.PnIOD.AssignedController);
            Assert.Equal(new[] { deviceInterface }, NavigationUtilities.GetConnectedInterfaces(controllerInterface));
        }

        [Fact]
        public void TheControllerCatalogueGivesTheEntryOfTheInterfaceType()
        {
            CentralDeviceCatalog host = Catalog.GetCentralDeviceCatalog(PNDriverInterfaceEnum.CP1625Host, null, "v3.1");
            Assert.Equal(2, host.Interface.PortList.Count);
            // The default passed is true, so false here means the attribute is present and false.
            Assert.False(host.Interface.AttributeAccess.GetAnyAttribute("PnIoAddressTailoring", new AttributeAccessCode(), true));
            Enumerated syncRoles = host.Interface.AttributeAccess.GetAnyAttribute<Enumerated>("PnIrtSyncRoleSupp", new AttributeAccessCode());
            Assert.Contains(PnIrtSyncRole.SyncMaster, syncRoles.List.Cast<PnIrtSyncRole>());

            Assert.Single(Catalog.GetCentralDeviceCatalog(PNDriverInterfaceEnum.Windows, null, "v3.1").Interface.PortList);

            string folder = System.IO.Directory.CreateTempSubdirectory("pncat").FullName;
            try
            {
                System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "custom.xml"),
                    "<CentralDeviceCatalog><CentralDevice Version=\"v2.2\"><Interface><Port /><Port /><Port /></Interface></CentralDevice>"
                    + "<CentralDevice><Interface><Attribute Name=\"PnIoAddressTailoring\" Type=\"System.Boolean\" Value=\"true\" /><Port /></Interface></CentralDevice></CentralDeviceCatalog>");
                // The custom catalogue file is looked up beside this path, so only its folder has
                // to exist.
                string listOfNodesPath = System.IO.Path.Combine(folder, "ListOfNodes.xml");

                // "V2.2" finds the entry written as v2.2, so the version match ignores case.
                Assert.Equal(3, Catalog.GetCentralDeviceCatalog(PNDriverInterfaceEnum.Custom, "custom.xml", "V2.2", listOfNodesPath).Interface.PortList.Count);
                // No entry has version v3.1, so the entry without a Version attribute is taken. It
                // has one port and tailoring on.
                CentralDeviceCatalog other = Catalog.GetCentralDeviceCatalog(PNDriverInterfaceEnum.Custom, "custom.xml", "v3.1", listOfNodesPath);
                Assert.Single(other.Interface.PortList);
                Assert.True(other.Interface.AttributeAccess.GetAnyAttribute("PnIoAddressTailoring", new AttributeAccessCode(), false));
            }
            finally
            {
                // This deletes recursively in finally, so the folder goes even when an assertion
                // fails.
                System.IO.Directory.Delete(folder, true);
            }
        }
    }
}
