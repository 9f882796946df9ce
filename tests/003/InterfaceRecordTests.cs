using System.Linq;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.ConfigParser.DeviceConfig;
using PnConfigLib.HWCNBL.PNInterface;
using PnConfigLib.HWCNBL.PortBL;
using Xunit;

namespace Tests003.Logic
{
    /// <summary>
    /// Tests in this collection share static consistency state, so xUnit runs them one after
    /// another.
    /// </summary>
    [Collection("003 consistency log")]
    public class InterfaceRecordTests
    {
        [Fact]
        public void AnIODeviceInterfaceWithTwoPortsGivesEachPortsRecordsThroughItsRegisteredMethod()
        {
            // Static consistency state is reset before and after, even on failure, so no other
            // test sees these logs.
            ConsistencyManager.Reset();
            try
            {
                var catalog = new InterfaceCatalog();
                catalog.DecorationList.Add(typeof(PnIoInterfaceDecentralBusinessLogic));
                Interface device = DeviceInterface("d1", catalog);
                Interface partner = DeviceInterface("d2", null);
                partner.Node.AttributeAccess.SetAnyAttribute("PnNameOfStation", "partner");
                var partnerPort = new Port(1, 0x8001);
                partner.AddPort(partnerPort);
                for (int number = 1; number <= 2; number++)
                {
                    // Port numbers 1 and 2 get subslots 0x8001 and 0x8002.
                    var port = new Port(number, 0x8000 + number) { PCLCatalogObject = new PortCatalog() };
                    device.AddPort(port);
                    port.AttributeAccess.AddAnyAttribute("PnEthernetMediumDuplex", 16u);
                    // The port logic is created after the port joins the interface and has its
                    // duplex attribute.
                    PNBasePortBL.PortBLCreator(port);
                }

                device.GetPorts()[0].SetPartnerPort(partnerPort);
                device.GetPorts()[1].AttributeAccess.AddAnyAttribute("PnPortDeactivated", true);
                // The interface logic comes last, after ports and partners are set; it registers
                // the GetDataRecordsConf method that Records calls.
                PnIoInterfaceBusinessLogic.InterfaceBLCreator(device);

                // port 1: PDPortDataCheck with the partner's port ID and name of station
                Dataset check = Records(device, device.GetPorts()[0]).Single();
                // Length 0x20 counts the bytes after the first four, so the record is 36: 20 bytes
                // checked here and 16 of peer text below. The peer block holds one peer whose port
                // ID is 8 bytes long.
                Assert.Equal(0x802Bu, check.ParaDS_Nr);
                Assert.Equal(new byte[] { 0x02, 0x00, 0x00, 0x20, 0x01, 0x00, 0, 0, 0x00, 0x00, 0x80, 0x01, 0x02, 0x0A, 0x00, 0x14, 0x01, 0x00, 1, 8 }, Data(check).Take(20));
                // The 16 bytes are "port-001", the length byte 7 and "partner".
                Assert.Equal("port-001\u0007partner", System.Text.Encoding.ASCII.GetString(Data(check), 20, 16));

                // port 2, deactivated: PDPortDataAdjust with the port state "disabled"
                Dataset adjust = Records(device, device.GetPorts()[1]).Single();
                // Length 0x14 gives 24 bytes. The port state sub-block 0x021B carries 2 in the MAU
                // type field.
                Assert.Equal(0x802Fu, adjust.ParaDS_Nr);
                Assert.Equal(new byte[] { 0x02, 0x02, 0x00, 0x14, 0x01, 0x00, 0, 0, 0x00, 0x00, 0x80, 0x02, 0x02, 0x1B, 0x00, 0x08, 0x01, 0x00, 0, 0, 0x00, 0x02, 0, 0 }, Data(adjust));
            }
            finally
            {
                ConsistencyManager.Reset();
            }
        }

        [Fact]
        public void APortOfAnInterfaceWithoutFrameClassesStillGetsItsCheckRecord()
        {
            ConsistencyManager.Reset();
            try
            {
                var catalog = new InterfaceCatalog();
                catalog.DecorationList.Add(typeof(PnIoInterfaceDecentralBusinessLogic));
                Interface device = DeviceInterface("d1", catalog);
                // Removed before the interface logic is created, so the check record is built with
                // no frame classes at all.
                device.AttributeAccess.AttributeList.Remove("PnIoSuppFrameClass");
                Interface partner = DeviceInterface("d2", null);
                var partnerPort = new Port(1, 0x8001);
                partner.AddPort(partnerPort);
                var port = new Port(1, 0x8001) { PCLCatalogObject = new PortCatalog() };
                device.AddPort(port);
                PNBasePortBL.PortBLCreator(port);
                port.SetPartnerPort(partnerPort);
                PnIoInterfaceBusinessLogic.InterfaceBLCreator(device);

                Assert.Equal(0x802Bu, Records(device, port).Single().ParaDS_Nr);
            }
            finally
            {
                ConsistencyManager.Reset();
            }
        }

        [Fact]
        public void AnMrpClientInterfaceGivesItsMrpRecordWithTheDomainsUuid()
        {
            ConsistencyManager.Reset();
            try
            {
                var catalog = new InterfaceCatalog();
                catalog.DecorationList.Add(typeof(PnIoInterfaceDecentralBusinessLogic));
                Interface device = DeviceInterface("d1", catalog);
                device.AttributeAccess.AddAnyAttribute("PnMrpSupported", true);
                device.AttributeAccess.AddAnyAttribute("PnMrpRole", 2u);
                device.MrpDomainInstances.Add(new MrpDomainInstance("mrp1", "mrpdomain-1", PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.Client, device.GetPorts(), 1));
                PnIoInterfaceBusinessLogic.InterfaceBLCreator(device);

                Dataset adjust = Records(device, device).Single();
                Assert.Equal(0x8052u, adjust.ParaDS_Nr);
                byte[] record = Data(adjust);
                Assert.Equal(new byte[] { 0x02, 0x11, 0x00, 0x30, 0x01, 0x00, 0, 0 }, record.Take(8));
                // The record's domain UUID is the MD5 hash of the UTF-8 domain name.
                byte[] uuid = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("mrpdomain-1"));
                Assert.Equal(uuid, record.Skip(8).Take(16));
                // The role is written as 1 for the client role, though the PnMrpRole attribute
                // holds 2. The name length 11 follows two padding bytes.
                Assert.Equal(new byte[] { 0, 1, 0, 0, 11 }, record.Skip(24).Take(5));
                // The client parameters start at 40: the 29 bytes before the name plus its 11
                // bytes, already on a 32-bit boundary.
                Assert.Equal(new byte[] { 0x02, 0x17, 0x00, 0x08, 0x01, 0x00, 0, 20, 0, 20, 0, 4 }, record.Skip(40));
            }
            finally
            {
                ConsistencyManager.Reset();
            }
        }

        private static Interface DeviceInterface(string id, InterfaceCatalog catalog)
        {
            // A partner passes a null catalogue; only the tested interface needs the decentral
            // logic type in its decorations.
            var pnInterface = new Interface(id) { PCLCatalogObject = catalog, PnIOD = new PnIod(), Node = new Node() };
            pnInterface.AttributeAccess.AddAnyAttribute("PnIoSubmoduleModelSupp", true);
            var rtClasses = new Enumerated();
            rtClasses.SetList(new object[] { 1, 2 });
            pnInterface.AttributeAccess.AddAnyAttribute("PnIoSuppFrameClass", rtClasses);
            // The device is kept only through the interface it holds.
            new DecentralDevice(id).AddInterface(pnInterface);
            return pnInterface;
        }

        private static Dataset[] Records(Interface pnInterface, PclObject module)
        {
            var call = new MethodData { Name = "GetDataRecordsConf" };
            call.Arguments["Module"] = module;
            // True only if the method is registered on the interface.
            Assert.True(pnInterface.BaseActions.CallMethod(call));
            var records = (byte[])call.ReturnValue;
            // The returned bytes are split back into datasets, so each record can be checked by
            // its number.
            return new ParameterDatenblock(records, 0, records.Length, 256).Datasets.Cast<Dataset>().ToArray();
        }

        private static byte[] Data(Dataset dataset)
        {
            // Skips the 8 bytes that follow the block offset; ParaDS_Len bytes after them are the
            // record itself.
            return dataset.Data.Skip(dataset.BlockOffset + 8).Take(dataset.ParaDS_Len).ToArray();
        }
    }
}
