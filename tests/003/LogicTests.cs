using System.Collections.Generic;
using System.Linq;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.DomainManagement;
using PnConfigLib.HWCNBL.Mrp;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Network;
using Xunit;

namespace Tests003.Logic
{
    [Collection("003 consistency log")]
    public class DataRecordTests
    {
        [Fact]
        public void BufferManagerReadsBackWordsAndBitFieldsItWrote()
        {
            var buffer = new byte[8];
            BufferManager.Write16(buffer, 0, 0x1234);
            BufferManager.Write32(buffer, 2, 0xA1B2C3D4);
            BufferManager.WriteBitfieldBased16(buffer, 6, 3, 5, 0x1B);
            BufferManager.WriteBit(buffer, 7, 0, 1);
            BufferManager.WriteBitfieldBased8(buffer, 7, 4, 3, 0x5);

            // Words are big-endian. 0x1B shifted left by 3 in the word at 6 gives 0x00D8; bit 0
            // makes byte 7 0xD9; 0x5 at bit 4 sets bits 0xD8 already has.
            Assert.Equal(new byte[] { 0x12, 0x34, 0xA1, 0xB2, 0xC3, 0xD4, 0x00, 0xD9 }, buffer);
            Assert.Equal(0x1234, BufferManager.Read16(buffer, 0));
            Assert.Equal(0xA1B2C3D4u, BufferManager.Read32(buffer, 2));
            Assert.Equal(0x1B, BufferManager.ReadBitfieldBased16(buffer, 6, 3, 5));
            Assert.Equal(1, BufferManager.ReadBit(buffer, 7, 0));
            Assert.Equal(0x5, BufferManager.ReadBitfieldBased8(buffer, 7, 4, 3));

            // a field written again keeps the bits around it
            BufferManager.WriteBitfieldBased16(buffer, 6, 3, 5, 0);
            // Clearing bits 3 to 7 of the word at 6 leaves only bit 0: 0x0001.
            Assert.Equal(new byte[] { 0x00, 0x01 }, BufferManager.ReadBuffer(buffer, 6, 2));
            // Alignment gives the padding up to the next multiple: 13 needs 3 to reach 16, 12
            // needs none.
            Assert.Equal(3, BufferManager.Alignment(13, 4));
            Assert.Equal(0, BufferManager.Alignment(12, 4));
        }

        [Fact]
        public void APortDataAdjustRecordHoldsItsSubBlocksAfterSlotAndSubslot()
        {
            var adjust = new TlvParamSubBlockStruct { TLVParamSlotNumber = 0, TLVParamSubSlotNumber = 0x8002 };
            var mauType = new AdjustMauTypeSubBlockStruct { MAUType = 0x10 };
            // The port state block reuses the MAU type layout with its own block type.
            var portState = new AdjustMauTypeSubBlockStruct { ParaBlockType = 0x021B, MAUType = 2 };
            var dcpBoundary = new AdjustDcpBoundarySubBlockStruct { DCPBoundary = 3 };
            adjust.AddSubblock(mauType.ToByteArray);
            adjust.AddSubblock(portState.ToByteArray);
            adjust.AddSubblock(dcpBoundary.ToByteArray);

            byte[] record = adjust.ToByteArray;
            Assert.Equal(new byte[] { 0x02, 0x02, 0x00, 0x30, 0x01, 0x00, 0, 0, 0x00, 0x00, 0x80, 0x02 }, record.Take(12));
            Assert.Equal(new byte[] { 0x02, 0x0E, 0x00, 0x08, 0x01, 0x00, 0, 0, 0x00, 0x10, 0, 0 }, record.Skip(12).Take(12));
            Assert.Equal(new byte[] { 0x02, 0x1B, 0x00, 0x08, 0x01, 0x00, 0, 0, 0x00, 0x02, 0, 0 }, record.Skip(24).Take(12));
            // Length 0x30 is 48: 12 + 12 + 12 + 16 bytes, less the first four.
            Assert.Equal(new byte[] { 0x02, 0x25, 0x00, 0x0C, 0x01, 0x00, 0, 0, 0, 0, 0, 3, 0, 0, 0, 0 }, record.Skip(36));
            Assert.Equal(record.Length - 4, adjust.ParaBlockLength);
        }

        [Fact]
        public void APortDataCheckRecordHoldsLineDelaySyncDifferenceAndPeers()
        {
            var check = new TlvParamSubBlockStruct { ParaBlockType = 0x0200, TLVParamSlotNumber = 1, TLVParamSubSlotNumber = 0x8001 };
            var lineDelay = new CheckLineDelaySubBlockStruct { LineDelay = 200 };
            var syncDifference = new CheckSyncDifferenceSubBlockStruct();
            syncDifference.SetCableDelay(1);
            syncDifference.SetSyncMaster(1);
            // Clearing the cable delay bit leaves the sync master bit, so the field reads 0x0002.
            syncDifference.SetCableDelay(0);
            var peers = new CheckPeersSubBlockStruct { NumberOfPeerPorts = 1 };
            peers.AddSubblock(new byte[] { 8, (byte)'p', (byte)'o', (byte)'r', (byte)'t', (byte)'-', (byte)'0', (byte)'0', (byte)'1', 2, (byte)'d', (byte)'1' });
            // Pads the peers block to a multiple of 4 bytes, as asserted at 364.
            peers.AddSubblock(new byte[BufferManager.Alignment(peers.ParaBlockLength, 4)]);
            check.AddSubblock(lineDelay.ToByteArray);
            check.AddSubblock(syncDifference.ToByteArray);
            check.AddSubblock(peers.ToByteArray);

            byte[] record = check.ToByteArray;
            // The (byte) cast holds because the record is under 256 bytes.
            Assert.Equal(new byte[] { 0x02, 0x00, 0x00, (byte)(record.Length - 4), 0x01, 0x00, 0, 0, 0x00, 0x01, 0x80, 0x01 }, record.Take(12));
            Assert.Equal(new byte[] { 0x02, 0x0B, 0x00, 0x08, 0x01, 0x00, 0, 0, 0, 0, 0, 200 }, record.Skip(12).Take(12));
            Assert.Equal(new byte[] { 0x02, 0x1E, 0x00, 0x04, 0x01, 0x00, 0x00, 0x02 }, record.Skip(24).Take(8));
            byte[] peersBlock = record.Skip(32).ToArray();
            Assert.Equal(new byte[] { 0x02, 0x0A, 0x00, 0x10, 0x01, 0x00, 0x01, 8 }, peersBlock.Take(8));
            Assert.Equal(0, peersBlock.Length % 4);
        }

        [Fact]
        public void MrpRecordsOfOneRingInstanceHaveTheirLayout()
        {
            byte[] uuid = Enumerable.Range(1, 16).Select(value => (byte)value).ToArray();
            var instance = new PDInterfaceMrpDataAdjustStruct { MrpInstance = 1, MrpDomainUUID = uuid, MrpRole = 1, MrpDomainName = "mrpdomain-1" };
            instance.AddSubblock(new MrpClientParamsSubBlockStruct { MrpLNKdownT = 20, MrpLNKupT = 20, MrpLNKNRmax = 4 }.ToByteArray);
            var adjust = new PdInterfaceMrpDataAdjustStructV11 { NumberOfMrpInstances = 1 };
            adjust.AddSubblock(instance.ToByteArray);

            byte[] record = adjust.ToByteArray;
            // Version 1.1 (byte 5 is 1) with the instance count in byte 7.
            Assert.Equal(new byte[] { 0x02, 0x11, 0x00, (byte)(record.Length - 4), 0x01, 0x01, 0, 1 }, record.Take(8));
            byte[] block = record.Skip(8).ToArray();
            // header, padding, instance, UUID, role, padding, name length and name, padding to 32 bits
            Assert.Equal(new byte[] { 0x02, 0x31, 0x00, 0x30, 0x01, 0x00, 0, 1 }, block.Take(8));
            Assert.Equal(uuid, block.Skip(8).Take(16));
            Assert.Equal(new byte[] { 0, 1, 0, 0, 11 }, block.Skip(24).Take(5));
            Assert.Equal("mrpdomain-1", System.Text.Encoding.ASCII.GetString(block, 29, 11));
            Assert.Equal(new byte[] { 0x02, 0x17, 0x00, 0x08, 0x01, 0x00, 0, 20, 0, 20, 0, 4 }, block.Skip(40));
            Assert.Equal(0, record.Length % 4);

            var check = new PDInterfaceMrpDataCheckStruct { ParaBlockType = 0x0213, MrpDomainUUID = uuid, MrpCheckMrpDomainUUID = true };
            Assert.Equal(new byte[] { 0x02, 0x13, 0x00, 0x18, 0x01, 0x00, 0, 0 }, check.ToByteArray.Take(8));
            // The last four bytes are check flags: checking the domain UUID sets 2 and checking
            // the manager adds 1, giving 3.
            Assert.Equal(new byte[] { 0, 0, 0, 2 }, check.ToByteArray.Skip(24));
            check.MrpCheckMediaRedundancyManager = true;
            Assert.Equal(3, check.ToByteArray[27]);

            var port = new PDPortMrpDataAdjustStruct { MrpInstance = 1, MrpDomainUUID = uuid };
            Assert.Equal(new byte[] { 0x02, 0x14, 0x00, 0x14, 0x01, 0x01, 0, 1 }, port.ToByteArray.Take(8));
            port.ParaBlockVersion = (int)RecordBlockVersion.Version256;
            // With Version256 the low version byte becomes 0.
            Assert.Equal(0x00, port.ToByteArray[5]);
        }

        [Fact]
        public void TheMrpAdjustRecordNumbersEachInstanceAsItsCheckRecordDoes()
        {
            var pnInterface = new Interface("if1");
            pnInterface.AttributeAccess.AddAnyAttribute("PnMrpMaxInstances", 4u);
            pnInterface.MrpDomainInstances.Add(new MrpDomainInstance("mrp1", "mrpdomain-1", PnMrpRole.Manager, new List<Port>(), 1));
            pnInterface.MrpDomainInstances.Add(new MrpDomainInstance("mrp2", "mrpdomain-2", PnMrpRole.NotInRing, new List<Port>(), 2));
            pnInterface.MrpDomainInstances.Add(new MrpDomainInstance("mrp3", "mrpdomain-3", PnMrpRole.Client, new List<Port>(), 3));
            byte[] adjust = PnConfigLib.HWCNBL.MultipleMrp.MultipleMrpConfigUtility.GetPDInterfaceMultipleMrpDataAdjust(pnInterface);
            // Instance 2 is not in a ring, so only two of the three instances are written.
            Assert.Equal(2, adjust[7]);
            // The second block starts after the 8-byte record header, the first block's length
            // field at bytes 10 and 11, and its own first four bytes.
            int second = 8 + ((adjust[10] << 8) | adjust[11]) + 4;
            // instance 3 is written as 2 in the adjust record, as in its check record
            Assert.Equal(2, adjust[second + 7]);
        }

        [Fact]
        public void TheResourcePartitioningBlockHoldsTheSendClockAndThePhasesOfEachApplication()
        {
            var block = new ResourcePartitioningStruct { SendClockFormat = 0, SendClock = 1000, IOApplicationPhases = new[] { 1, 2, 3, 4, 5, 6, 7, 8 } };
            block.SetParameterBlockId((int)ConfigBlockType.Config2002_PNIO_ResourcePartitioningBlock);
            block.SetBlockLength(28);
            block.SetNumberOfApplications(2);
            block.SetIOApplicationId((int)ApplicationIds.IOCentral_Decentral);
            block.SetCbaApplicationId((int)ApplicationIds.CBA);
            // A null list of CBA phases is accepted.
            block.SetCbaApplicationPhases(null);

            // SendClock 1000 is 0x03E8, and the length field 28 matches the array length.
            Assert.Equal(new byte[] { 0x10, 0x02, 0, 28, 0, 0, 0x03, 0xE8, 0, 2, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0xFF, 0, 2, 0, 0, 0, 0, 0, 0 }, block.ToByteArray);
        }

        [Theory]
        [InlineData("mrpdomain-1", "mrpdomain-1")]
        [InlineData("Line.Station-2", "line.station-2")]
        [InlineData("ring 1", "xn-ring1-")]
        public void NamesBecomeNamesOfStation(string name, string expected)
        {
            Assert.Equal(PnNameOfStationConverter.DnsNameConvertStatus.OK, PnNameOfStationConverter.EncodePnNameOfStation(name, null, null, out string pnName));
            // StartsWith, because the converted name may carry a suffix after the expected text.
            Assert.StartsWith(expected, pnName);
            Assert.DoesNotContain(pnName, c => c == ' ' || char.IsUpper(c));
        }

        [Fact]
        public void ANameOfStationWithALabelOver63CharactersIsTooLong()
        {
            // A 64-character label is over the 63 limit; the converter then returns no name.
            Assert.Equal(PnNameOfStationConverter.DnsNameConvertStatus.CpuNameLengthExceeded, PnNameOfStationConverter.EncodePnNameOfStation(new string('a', 64), null, null, out string pnName));
            Assert.Null(pnName);
        }
    }

    [Collection("003 consistency log")]
    public class MrpDomainLogicTests
    {
        [Fact]
        public void AnMrpDomainWithTwoManagersIsAnErrorAndOneManagerIsNot()
        {
            ConsistencyManager.Reset();
            try
            {
                var domain = new MrpDomain("mrp1");
                var logic = new MrpDomainBusinessLogic(domain);
                // An empty domain name falls back to the domain ID.
                logic.Configure(new MrpDomainType { MrpDomainID = "mrp1", MrpDomainName = "" });
                Assert.Equal("mrp1", logic.DomainName);
                domain.Participants.Add(RingInterface("io1", PnMrpRole.Manager));
                domain.Participants.Add(RingInterface("io2", PnMrpRole.Client));

                var manager = new ConsistencyManager();
                // The same manager is validated again below; it reads the domain's participants
                // each time.
                Assert.True(manager.ValidatePN(), string.Join("; ", manager.GetAllMessages().Select(log => log.Message)));

                domain.Participants.Add(RingInterface("io3", PnMrpRole.Manager));
                Assert.False(manager.ValidatePN());
                Assert.Contains(manager.GetAllMessages(), log => log.Severity == LogSeverity.Error && log.Message == "Mrp more than one manager.");
            }
            finally
            {
                ConsistencyManager.Reset();
            }
        }

        private static Interface RingInterface(string id, PnMrpRole role)
        {
            var pnInterface = new Interface(id) { PnIOD = new PnIod() };
            pnInterface.AttributeAccess.AddAnyAttribute("PnMrpSupported", true);
            pnInterface.MrpDomainInstances.Add(new MrpDomainInstance("mrp1", "mrp1", role, new List<Port>(), 1));
            return pnInterface;
        }
    }
}

namespace Tests003.Logic
{
    using System;
    using PnConfigLib.DataModel.AttributeUtilities;
    using PnConfigLib.HWCNBL.Net;
    using PnConfigLib.HWCNBL.NodeBL;
    using Subnet = PnConfigLib.DataModel.PCLObjects.Subnet;

    [Collection("003 consistency log")]
    public class NodeLogicTests
    {
        [Fact]
        public void ANodeGivesItsIpSuiteAndNameOfStationRecordsThroughItsRegisteredMethod()
        {
            ConsistencyManager.Reset();
            try
            {
                Node node = DeviceNode("et200", "192.168.0.10", "IO device 1");

                var call = new MethodData { Name = "GetNetworkParameter" };
                call.Arguments["IsDecentral"] = true;
                Assert.True(node.BaseActions.CallMethod(call));
                var records = (Dictionary<uint, byte[]>)call.ReturnValue;

                // The name record comes before the IP record in the key order.
                Assert.Equal(new uint[] { 4099, 4096 }, records.Keys);
                // Length 0x0E gives 18 bytes of record: address, mask and a zero gateway. Two
                // trailing bytes follow it here.
                Assert.Equal(new byte[] { 0x30, 0x00, 0x00, 0x0E, 0x01, 0x00, 192, 168, 0, 10, 255, 255, 255, 0, 0, 0, 0, 0, 0, 0 }, records[4096]);
                byte[] name = records[4099];
                PnNameOfStationConverter.EncodePnNameOfStation("IO device 1", null, null, out string nameOfStation);
                // The name record's length is the name length plus 2, and the record is padded to
                // a multiple of 4.
                Assert.Equal(new byte[] { 0xA2, 0x01, 0x00, (byte)(2 + nameOfStation.Length), 0x01, 0x00 }, name.Take(6));
                Assert.Equal(nameOfStation, System.Text.Encoding.ASCII.GetString(name, 6, nameOfStation.Length));
                Assert.Equal(0, name.Length % 4);

                call = new MethodData { Name = "GetNetworkParameter" };
                call.Arguments["SelectedDataset"] = 4096;
                call.Arguments["Alignment"] = true;
                Assert.True(node.BaseActions.CallMethod(call));
                // Asked for the IP record alone, the call returns exactly the 18 bytes its length
                // field gives.
                Assert.Equal(18, ((byte[])call.ReturnValue).Length);
            }
            finally
            {
                ConsistencyManager.Reset();
            }
        }

        [Fact]
        public void TwoNodesWithOneAddressOnASubnetAndAWrongMaskAreErrors()
        {
            ConsistencyManager.Reset();
            try
            {
                var subnet = new Subnet("PN/IE_1");
                var net = new NetIeBusinessLogic(subnet);
                Node first = DeviceNode("d1", "192.168.0.10", "d1");
                Node second = DeviceNode("d2", "192.168.0.11", "d2");
                net.Nodes.Add(first);
                net.Nodes.Add(second);
                first.Subnet = subnet;
                second.Subnet = subnet;

                var manager = new ConsistencyManager();
                Assert.True(manager.ValidatePN(), string.Join("; ", manager.GetAllMessages().Select(log => log.Message)));

                ((NodeIeBusinessLogic)second.NodeBusinessLogic).IPAddress = new IPAddress("192.168.0.10", second);
                second.AttributeAccess.SetAnyAttribute("NodeIPSubnetMask", new IPSubnetMask("255.0.255.0", second).AsInt64);
                Assert.False(manager.ValidatePN());
                List<string> errors = manager.GetAllMessages().Where(log => log.Severity == LogSeverity.Error).Select(log => log.Message).ToList();
                // A taken address is reported once for each node that holds it.
                Assert.Equal(2, errors.Count(message => message == "IP multiple address."));
                Assert.Contains("IP wrong subnet mask.", errors);

                // a subnet's free address goes to a node whose address is taken
                Assert.True(second.NodeBusinessLogic.SetDefaultAddress(subnet));
                Assert.Equal("192.168.0.1", ((NodeIeBusinessLogic)second.NodeBusinessLogic).IPAddress.ToString());
            }
            finally
            {
                ConsistencyManager.Reset();
            }
        }

        private static Node DeviceNode(string id, string address, string name)
        {
            var pnInterface = new Interface(id) { Node = new Node(), PnIOD = new PnIod() };
            pnInterface.AttributeAccess.AddAnyAttribute("Name", id);
            var logic = new NodeIeBusinessLogic(pnInterface.Node);
            logic.Configure(new DecentralDeviceTypeDecentralDeviceInterface
            {
                EthernetAddresses = new DecentralDeviceEthernetAddressesType
                {
                    IPProtocol = new DecentralIPProtocolType { Item = new DecentralIPProtocolTypeSetInTheProject { IPAddress = address, SubnetMask = "255.255.255.0" }, ItemElementName = ItemChoiceType.SetInTheProject },
                    PROFINETDeviceName = new DecentralDeviceEthernetAddressesTypePROFINETDeviceName { Item = name }
                }
            });
            return pnInterface.Node;
        }
    }
}
