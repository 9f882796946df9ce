extern alias DataHandler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using AcxParserWrapper;
using App.Users;
using DataHandler::Siemens.ES.DataHandler;
using DriveStandIn;
using Siemens.ES.CDParser.BICO;
using Siemens.ES.CDParser.UMAC;
using Siemens.ES.OmsPlus;
using Xunit;
using Text = DataHandler::Resources.StringTable;

namespace Tests.Part002
{
    /// <summary>
    /// The drive's data documents online, over a connection of the session layer (007) to the
    /// stand-in drive on a free loopback port; the groups it serves are built at the part's paths.
    /// </summary>
    public class OnlineTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own drive and connection.
        /// </summary>
        private readonly StandInDrive drive = StandInDrive.Load(Path.Combine(AppContext.BaseDirectory, "drive-data.txt"));
        private readonly IConnection connection;
        private static readonly string On = Text.ResourceText8(), Off = Text.ResourceText7();

        public OnlineTests()
        {
            // Start returns the port the drive listens on.
            Tuple<CCICmdResult, IConnection> result = IOmsManager.Connect("127.0.0.1:" + drive.Start(), "admin", "admin");
            Assert.True(result.Item1.Succeeded);
            connection = result.Item2;
        }

        public void Dispose()
        {
            // The connection is closed before its drive stops.
            IOmsManager.DisposeConnection(connection);
            drive.Dispose();
        }

        private void Group(string name, XDocument document, bool compressed = false)
        {
            // The group is stored as the drive serves it, in the ACX form that the flag picks.
            drive.Groups[name] = AcxTool.SaveToAcxMem(document, compressed).ToArray();
        }

        /// <summary>
        /// This reads back what the drive holds, including groups written through the connection.
        /// </summary>
        private XDocument Group(string name) => AcxTool.LoadAcxFromMem(new MemoryStream(drive.Groups[name]));

        private static XDocument With(string path, params string[] values)
        {
            XDocument document = new XDocument();
            Acx.Put(document, path, values);
            return document;
        }

        [Fact]
        public void UserDataComesFromTheUserAndRoleGroups()
        {
            UserRoster roster = new UserRoster();
            roster.Users.Add(new User("anna", new[] { "Admin" }));
            RoleList roles = new RoleList();
            roles.ReadRolesFromText("");
            roles.Roles.Add(new Role("Admin", new byte[] { 1, 9 }));
            // The roster text and the role text each sit under their own group and const.
            Group(Text.ResourceText61(), With(Acx.Values(Text.ResourceText61(), Text.ResourceText62()), roster.ToBinaryString()));
            Group(Text.ResourceText60(), With(Acx.Values(Text.ResourceText60(), Text.ResourceText63()), roles.Serialize()));

            IUmacParser umac = IOmsInterface.GetUmacData(connection);

            User user = Assert.Single(umac.GetUsers());
            Assert.Equal("anna", user.Name);
            Assert.Equal(new[] { "Admin" }, user.Roles);
            Assert.Equal(new byte[] { 1, 9 }, Assert.Single(umac.GetRoles()).Privileges);
        }

        [Fact]
        public void TelegramConfigurationIsReadAndWrittenBack()
        {
            XDocument telegram = new XDocument(new XElement("ACX", new XElement("TELEGRAM", 105)));
            Group(Text.ResourceText64(), telegram);

            Assert.True(XNode.DeepEquals(telegram.Root, IOmsInterface.GetTelegramConfig(connection).Root));
            telegram.Root.Element("TELEGRAM").Value = "111";
            Assert.True(IOmsInterface.SetTelegramConfig(connection, telegram));
            // The stand-in takes a downloaded file in as the group its file name names.
            string activated = Path.GetFileNameWithoutExtension(Text.ResourceText65());
            Assert.True(XNode.DeepEquals(telegram.Root, Group(activated).Root));
            // The telegram group was served uncompressed, yet the written group starts with 0x1F,
            // so the written form does not follow the served one.
            Assert.Equal(0x1F, drive.Groups[activated][0]);
        }

        [Fact]
        public void AllBicoConnectionsAreRead()
        {
            // Both connections use eight zero spare bytes, with qualities 1 and 3.
            IBicoConnection one = IBicoConnection.NewInstance(IBicoParameter.NewBicoParameter(1, 2103, 0, 0), IBicoParameter.NewBicoParameter(1, 722, 0, 2), new byte[8], 1);
            IBicoConnection two = IBicoConnection.NewInstance(IBicoParameter.NewBicoParameter(2, 1020, 1, 0), IBicoParameter.NewBicoParameter(2, 2090, 0, 5, 0, 1, eBicoDataType.BOOL), new byte[8], 3);
            string[] lines = { one.ToBinary(), two.ToBinary() };
            // Each value ends in a line break, and the group is served compressed.
            Group(Text.ResourceText66(), With(Acx.Values(Text.ResourceText66(), Text.ResourceText67()), lines.Select(l => l + "\n").ToArray()), true);

            List<IBicoConnection> read = IOmsInterface.GetAllBicoConnections(connection);

            // Connections keep the order of their lines.
            Assert.True(read.Select(c => c.ToBinary()).SequenceEqual(lines));
            Assert.Equal(new ushort[] { 1, 2 }, read.Select(c => c.Sink.DO));
        }

        [Fact]
        public void EposStatusIsReadAndTheFlagsAreSwitchedInBothGroups()
        {
            string[] flags = { Text.ResourceText6(), Text.ResourceText9(), Text.ResourceText10(), Text.ResourceText11(), Text.ResourceText12() };
            string[] groups = { Text.ResourceText72(), Text.ResourceText76() };
            // Each group holds its status const under its own component, and both start Off.
            XDocument[] documents = { With(Acx.FirstValue(groups[0], Text.ResourceText73(), Text.ResourceText74()), Off), With(Acx.FirstValue(groups[1], Text.ResourceText77(), Text.ResourceText74()), Off) };
            for (int g = 0; g < 2; g++)
            {
                foreach (string flag in flags)
                    Acx.Put(documents[g], flag, Off);
                // One group is served compressed and the other not, so both forms are read.
                Group(groups[g], documents[g], g == 0);
            }

            Dictionary<string, string> status = IOmsInterface.GetEposStatus(connection);
            // There are three status entries, though consts are built for only two components.
            Assert.True(status.Keys.SequenceEqual(new[] { Text.ResourceText73(), Text.ResourceText75(), Text.ResourceText77() }));
            Assert.True(status.Values.All(v => v == Off));

            // Turning the flags on sets all five in both groups. The later call with false, true
            // leaves only the last flag on.
            Assert.True(IOmsInterface.ChangeEPOS(connection, true, false));
            Assert.True(groups.All(g => flags.All(f => Group(g).XPathSelectElement(f).Value == On)));
            // The group served compressed is also written back starting with 0x1F.
            Assert.Equal(0x1F, drive.Groups[groups[0]][0]);
            Assert.True(IOmsInterface.ChangeEPOS(connection, false, true));
            Assert.True(groups.All(g => flags.Select(f => Group(g).XPathSelectElement(f).Value).SequenceEqual(new[] { Off, Off, Off, Off, On })));
        }

        [Fact]
        public void MotionModeFlagIsSetAndAMissingFlagSendsNothing()
        {
            Group(Text.ResourceText72(), With(Text.ResourceText13(), Off));

            Assert.True(IOmsInterface.ChangeMontionMode(connection, true));
            Assert.True(Group(Text.ResourceText72()).XPathSelectElement(Text.ResourceText13()).Value == On);

            Group(Text.ResourceText72(), new XDocument(new XElement("ACX")));
            // When the group lacks the flag, the change fails and returns false.
            Assert.False(IOmsInterface.ChangeMontionMode(connection, false));
        }

        [Fact]
        public void ComponentsComeFromTheDeviceInformation()
        {
            XDocument info = new XDocument();
            // Two empty component elements are created here and filled below with ID, type ID and
            // consts.
            List<XElement> components = Acx.Put(info, Text.ResourceText39(), "", "");
            XElement Const(string name, string type, string value) =>
                new XElement(Text.ResourceText42(), new XElement(Text.ResourceText43(), name), new XElement(Text.ResourceText17(), type == null ? null : new XAttribute(Text.ResourceText19(), type), value));
            components[0].Add(new XElement(Text.ResourceText40(), 1), new XElement(Text.ResourceText41(), 11), Const("ORDER", "STRING", "6SL-1"), Const("SLOTS", "UINT8", "2"));
            components[1].Add(new XElement(Text.ResourceText40(), 3), new XElement(Text.ResourceText41(), 12), Const("SERIAL", null, "X9"));
            // Device information is a file on the drive, not a group.
            drive.Files[StandInDrive.DeviceInfoPath] = AcxTool.SaveToAcxMem(info, true).ToArray();

            List<sComponent> list = IOmsInterface.GetComponentsList(connection);

            Assert.Equal(new[] { (1, 11), (3, 12) }, list.Select(c => ((int)c.ID, (int)c.TypeID)));
            // Each const keeps its name, value and type; SERIAL has no type attribute.
            Assert.Equal(new[] { "ORDER:6SL-1:STRING", "SLOTS:2:UINT8" }, list[0].Consts.Select(c => c.Name + ":" + c.Value + ":" + c.Type));
            Assert.Equal("X9", IOmsInterface.GetDataValueFromComponentList(list, "12", "SERIAL"));
            // A const missing from the component gives this fallback text instead of an exception.
            Assert.True(IOmsInterface.GetDataValueFromComponentList(list, "11", "SERIAL") == Text.ResourceText5());
        }

        [Fact]
        public void PnInterfaceIsReadAndWritten()
        {
            string group = Text.ResourceText78();
            XDocument plc = With(Acx.Values(group, Text.ResourceText69()), "drive-1");
            Acx.Put(plc, Acx.Values(group, Text.ResourceText71()), "192", "168", "0", "10");
            Acx.Put(plc, Acx.Values(group, Text.ResourceText80()), "255", "255", "255", "0");
            Acx.Put(plc, Acx.Values(group, Text.ResourceText79()), "192", "168", "0", "1");
            Group(group, plc, true);
            string Dotted(params string[] parts) => string.Join(Text.ResourceText70(), parts);

            PnInterface read = IOmsInterface.GetPnInterface(connection);
            Assert.Equal("drive-1", read.NameOfStation);
            Assert.True(read.IpAddress == Dotted("192", "168", "0", "10") && read.SubnetMask == Dotted("255", "255", "255", "0") && read.DefaultGateway == Dotted("192", "168", "0", "1"));

            // Only IP address and gateway are set, and the unset mask keeps the drive's value
            // 255.255.255.0.
            Assert.True(IOmsInterface.SetPnInterface(connection, new PnInterface { IpAddress = "10.0.0.5", DefaultGateway = "10.0.0.1" }));
            read = IOmsInterface.GetPnInterface(connection);
            Assert.True(read.IpAddress == Dotted("10", "0", "0", "5") && read.SubnetMask == Dotted("255", "255", "255", "0") && read.DefaultGateway == Dotted("10", "0", "0", "1"));
            Assert.Equal(0x1F, drive.Groups[group][0]);
        }

        [Fact]
        public void WebServerSettingIsConnectedToItsParameter()
        {
            List<uint> Sink(ushort number, ushort index) => IBicoParameter.NewBicoParameter(1, number, index, 0, 0, 0, eBicoDataType.WORD).ToCCIArgument();

            Assert.True(IOmsInterface.ConfigWebServer(connection, eWebserverMode.X150_HTTPS, true));
            Assert.True(IOmsInterface.ConfigWebServer(connection, eWebserverMode.X127_HTTP, false));

            // These are the words after the three sink words. Enabling HTTPS on X150 sets p8997[1]
            // to 1, while disabling HTTP on X127 leaves p8995[3] at 0.
            Assert.Equal(new uint[] { 0, 0, 0, 0, 0, 1 }, connection.BicoService.GetBico(Sink(8997, 1)).Skip(3));
            Assert.Equal(new uint[] { 0, 0, 0, 0, 0, 0 }, connection.BicoService.GetBico(Sink(8995, 3)).Skip(3));
        }
    }
}
