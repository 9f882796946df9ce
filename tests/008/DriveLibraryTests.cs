/*
 * Tests the drive communication library wired up as a host does it: Bootstrapper registers the
 * services, RecordingLogger replaces the logger, and IDrive is resolved from the provider. The
 * static constructor sets the environment variable for the trace folder once, before any instance
 * exists. Each test loads a StandInDrive from drive-data.txt, fills its Groups, Files or Users
 * with ACX documents built through Part002.Acx and AcxTool, then connects and calls one IDrive
 * service. The assertions check returned values, the drive's stored bytes and the lines the
 * library logged. Dispose disconnects first, then disposes the provider and stops the drive.
 */
extern alias DataHandler;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using AcxParserWrapper;
using App.ParameterBlocks;
using App.Users;
using DriveStandIn;
using Microsoft.Extensions.DependencyInjection;
using OMSPlus.Enums;
using OMSPlus.Keywords;
using OMSPlus.Models;
using PcTool.Communication;
using PcTool.Communication.Abstractions;
using PcTool.Communication.Models;
using Siemens.ES.CDParser.BICO;
using Siemens.ES.CDParser.Trace;
using Siemens.ES.CDParser.UMAC;
using Siemens.ES.OmsPlus;
using Xunit;
using Text = DataHandler::Resources.StringTable;

namespace Tests.Part008
{
    /// <summary>
    /// The drive communication library as a host starts it: Bootstrapper, the container, then
    /// IDrive, against the stand-in drive on a free loopback port.
    /// </summary>
    public class DriveLibraryTests : IDisposable
    {
        /// <summary>
        /// Static, so one folder serves every test in the class; the trace configuration and the
        /// backup file are also written here.
        /// </summary>
        private static readonly string TraceParent = Directory.CreateTempSubdirectory().FullName;
        private readonly StandInDrive stand = StandInDrive.Load(Path.Combine(AppContext.BaseDirectory, "drive-data.txt"));
        private readonly string address;
        private readonly RecordingLogger log = new RecordingLogger();
        private readonly ServiceProvider provider;
        private readonly IDrive drive;

        /// <summary>
        /// A static constructor runs before the first instance, so the variable is already set when
        /// Bootstrapper and IDrive are created.
        /// </summary>
        static DriveLibraryTests()
        {
            // The trace folder lies in the folder that this variable names.
            Environment.SetEnvironmentVariable(Messages.wo(), TraceParent);
        }

        public DriveLibraryTests()
        {
            address = "127.0.0.1:" + stand.Start();
            var services = new ServiceCollection();
            // The logger is registered after Bootstrapper; for single-service resolution the
            // container returns the last registration, so RecordingLogger wins over any ILogger
            // registered earlier.
            Bootstrapper.InitCommunication(services);
            services.AddSingleton<ILogger>(log);
            provider = services.BuildServiceProvider();
            drive = provider.GetRequiredService<IDrive>();
        }

        public void Dispose()
        {
            // Disconnect comes before the provider is disposed, while the drive and its services
            // are still alive.
            drive.Disconnect();
            provider.Dispose();
            stand.Dispose();
        }

        /// <summary>
        /// Turns login off on the drive so Connect needs no credentials, and fails the test if the
        /// drive is not connected afterwards.
        /// </summary>
        private void Connect()
        {
            stand.LoginRequired = false;
            drive.Connect(address);
            Assert.True(drive.IsConnected());
        }

        /// <summary>
        /// DONumber is fixed at 1; type, value and bit stay null unless given, and a write with a
        /// null type is expected to fail.
        /// </summary>
        private static DriveDataAddressStructure Address(int number, int index = 0, ParamDataTypes? type = null, object value = null, int? bit = null)
        {
            return new DriveDataAddressStructure { DONumber = 1, ParameterNumber = number, Index = index, DataType = type, Value = value, BitNumber = bit };
        }

        private void Group(string name, XDocument document, bool compressed = false)
        {
            // Stores the document as ACX bytes, compressed or not, exactly as the drive then
            // returns the group.
            stand.Groups[name] = AcxTool.SaveToAcxMem(document, compressed).ToArray();
        }

        [Fact]
        public void ConnectsDisconnectsAndAWrongAddressGivesFalse()
        {
            Connect();
            // With no user or role groups on the drive, user management is reported as disabled.
            Assert.Equal(UMACStatuses.UMAC_DISABLED, drive.GetUMACStatus());
            drive.Disconnect();
            Assert.False(drive.IsConnected());

            // A wrong address does not throw; the drive simply stays disconnected.
            drive.Connect("127.0.0.1:1");
            Assert.False(drive.IsConnected());
        }

        [Fact]
        public void NamedUserLogsInWithTheRightsOfItsRolesAndLogsOut()
        {
            // The admin also has a role named Retired that the role list never defines; admin
            // still logs in privileged below, so that role adds nothing.
            var users = new UserRoster();
            users.Users.Add(new User("admin", new[] { "Viewer", "Retired", "Engineer" }));
            users.Users.Add(new User("operator", new[] { "Viewer" }));
            var roles = new RoleList();
            roles.ReadRolesFromText("");
            roles.Roles.Add(new Role("Viewer", new[] { (byte)ePrivilegeType.RuntimeEvent }));
            roles.Roles.Add(new Role("Engineer", new[] { ePrivilegeType.RuntimeEvent, ePrivilegeType.Download, ePrivilegeType.Test,
                ePrivilegeType.MainFlowImprovement, ePrivilegeType.ExtensionMainFlow, ePrivilegeType.Upload }.Select(p => (byte)p)));
            // The user group is stored plain and the role group compressed, so the login reads
            // both forms.
            Group(Messages.wt(), new XDocument(new XElement("ACX", new XElement(Messages.wt(), new XElement(Messages.wv(), users.ToBinaryString())))));
            Group(Messages.wu(), new XDocument(new XElement("ACX", new XElement(Messages.wu(), new XElement(Messages.ww(), roles.Serialize())))), true);

            drive.Connect(address);
            Assert.Equal(UMACStatuses.UMAC_ENABLED, drive.GetUMACStatus());
            Assert.True(drive.IsConnected());
            // A rejected login leaves the privilege at UMAC_REJECT.
            Assert.False(drive.Login("admin", "nimda"));
            Assert.Equal(UMACPrivileges.UMAC_REJECT, drive.GetUMACPrivilege());

            // The operator only has Viewer, whose sole privilege is RuntimeEvent, and the test
            // expects UMAC_REJECT for that.
            Assert.True(drive.Login("operator", "1234"));
            Assert.Equal((UMACStatuses.UMAC_ENABLED, UMACPrivileges.UMAC_REJECT), (drive.GetUMACStatus(), drive.GetUMACPrivilege()));
            Assert.True(drive.Login("admin", "admin"));
            // Through the Engineer role the admin gets UMAC_PRIVILEGED, and a parameter read then
            // works.
            Assert.Equal((UMACStatuses.UMAC_ENABLED, UMACPrivileges.UMAC_PRIVILEGED), (drive.GetUMACStatus(), drive.GetUMACPrivilege()));
            Assert.Equal("3000", drive.ParameterService.ReadParam(Address(1082)));
            // A user that the drive's user list doesn't name logs in with user management off.
            stand.Users["service"] = "s";
            Assert.True(drive.Login("service", "s"));
            // This login succeeds with UMAC_PRIVILEGED while the status falls back to
            // UMAC_DISABLED.
            Assert.Equal((UMACStatuses.UMAC_DISABLED, UMACPrivileges.UMAC_PRIVILEGED), (drive.GetUMACStatus(), drive.GetUMACPrivilege()));

            // Logout also ends the connection, and the status becomes Unavailable.
            drive.Logout();
            Assert.False(drive.IsConnected());
            Assert.Equal((UMACStatuses.Unavailable, UMACPrivileges.UMAC_REJECT), (drive.GetUMACStatus(), drive.GetUMACPrivilege()));
        }

        [Fact]
        public void ParametersAreReadAndWrittenSingleAsArrayAsListAndByBit()
        {
            Connect();
            IParameterService parameters = drive.ParameterService;
            // A float comes back as an invariant string ("3000") while an sbyte comes back raw,
            // and a missing parameter reads as "" rather than throwing.
            Assert.Equal("3000", parameters.ReadParam(Address(1082)));
            Assert.Equal((sbyte)-5, parameters.ReadParam(Address(31)));
            Assert.Equal("", parameters.ReadParam(Address(4242)));

            Assert.True(parameters.WriteParam(Address(1082, 0, ParamDataTypes.Float32, 1234.5f)));
            Assert.Equal("1234.5", parameters.ReadParam(Address(1082)));
            // Without a data type the write is refused.
            Assert.False(parameters.WriteParam(Address(1082, 0, null, 1f)));

            Assert.True(parameters.WriteParams(new[] { Address(1001, 2, ParamDataTypes.Float32, 7.5f), Address(29110, 1, ParamDataTypes.Int16, (short)-3) }));
            // Reading four indices of 1001 gives strings, with index 2 now 7.5 from the batch
            // write above.
            Assert.Equal(new object[] { "0", "150", "7.5", "600" }, parameters.ReadParamArray(new DriveDataAddressStructure { ParameterNumber = 1001, Count = 4 }));
            Assert.Equal(new object[] { (short)-1, (short)-3 }, parameters.ReadParamArray(new DriveDataAddressStructure { ParameterNumber = 29110, Count = 2 }));
            // A batch containing a failing write returns false.
            Assert.False(parameters.WriteParams(new[] { Address(2000, 0, ParamDataTypes.UInt32, 5u) }));

            Assert.True(parameters.WriteParamBit(Address(8995, 1, ParamDataTypes.UInt16, true, 2)));
            Assert.Equal((ushort)4, parameters.ReadParam(Address(8995, 1)));

            // a bit of a signed value and of an unsigned one with its top bit set
            Assert.True(parameters.WriteParamBit(Address(29110, 0, ParamDataTypes.Int16, false, 2)));
            // 29110[0] was -1 (0xFFFF); clearing bit 2 gives 0xFFFB, which is -5 as a short, so
            // the sign is kept.
            Assert.Equal((short)-5, parameters.ReadParam(Address(29110)));
            // Bit 31 is the top bit of a UInt32 (0x80000000, above int.MaxValue); with a bit
            // number given, ReadParam returns that single bit, "1" for 31 and "0" for 30.
            Assert.True(parameters.WriteParamBit(Address(3980, 0, ParamDataTypes.UInt32, true, 31)));
            Assert.Equal(new[] { "1", "0" }, new[] { 31, 30 }.Select(bit => parameters.ReadParam(Address(3980, 0, ParamDataTypes.UInt32, null, bit)).ToString()));

            DriveParamIndicator indicator = new DriveParamIndicator(1, 1082, 0);
            // SetNull works through the ref argument, so afterwards IsNull reports the same
            // variable as null.
            DriveParamIndicator.SetNull(ref indicator);
            Assert.True(DriveParamIndicator.IsNull(indicator));
        }

        [Fact]
        public void BicoConnectionsAreCreatedReadBackAndReset()
        {
            Connect();
            IBICOService bico = drive.BICOService;
            var sink = new BICOHandler.Param { Number = 840 };
            bico.CreateConnection(sink, new BICOHandler.Param { Number = 722, Bit = 3 });
            BICOHandler.Param source = bico.GetSource(sink);
            // The DO and index the sink never set come back as 1 and 0, and the bit 3 from the
            // source is kept.
            Assert.Equal((1, 722, 0, 3), (source.DO, source.Number, source.Index, source.Bit));
            Assert.Null(bico.GetSource(sink, 1));

            var indexSink = new BICOHandler.Param { Number = 1070, Index = 1 };
            bico.CreateIndexConnection(indexSink, new BICOHandler.Param { Number = 1050, Index = 2 });
            // Index connections keep both number and index of the source (1050, 2).
            Assert.Equal((1050, 2), (bico.GetIndexSource(indexSink).Number, bico.GetIndexSource(indexSink).Index));

            bico.ResetConnection(sink, 1);
            bico.ResetIndexConnection(indexSink, 100);
            // After reset, both sinks report a source number of 0.
            Assert.Equal(0, bico.GetSource(sink).Number);
            Assert.Equal(0, bico.GetIndexSource(indexSink).Number);

            // The sinks of a source come from the drive's list of all interconnections.
            IBicoParameter Bico(ushort number, ushort index, ushort bit) => IBicoParameter.NewBicoParameter(1, number, index, bit);
            // Two lines use source 722 bit 3 and one uses bit 4, so GetSinks must match on the bit
            // as well; it returns only 840 and 2103[1].
            string[] lines =
            {
                IBicoConnection.NewInstance(Bico(840, 0, 0), Bico(722, 0, 3), new byte[8], 1).ToBinary(),
                IBicoConnection.NewInstance(Bico(2103, 1, 0), Bico(722, 0, 3), new byte[8], 1).ToBinary(),
                IBicoConnection.NewInstance(Bico(1020, 0, 0), Bico(722, 0, 4), new byte[8], 1).ToBinary(),
            };
            var list = new XDocument();
            // Each binary line ends with a newline and is stored under the list's value path.
            Part002.Acx.Put(list, Part002.Acx.Values(Text.ResourceText66(), Text.ResourceText67()), lines.Select(l => l + "\n").ToArray());
            Group(Text.ResourceText66(), list, true);
            Assert.Equal(new[] { (840, 0), (2103, 1) }, bico.GetSinks(new BICOHandler.Param { Number = 722, Bit = 3 }).Select(p => (p.Number, p.Index)));
        }

        [Fact]
        public void DriveDataGivesEposStatesComponentsAndPnInterfaceName()
        {
            string on = Text.ResourceText8(), off = Text.ResourceText7();
            var motion = new XDocument();
            // Two flags go in the first group and one in the second; GetEposStates is expected to
            // return them in that order: on, off, on.
            Part002.Acx.Put(motion, Part002.Acx.FirstValue(Text.ResourceText72(), Text.ResourceText73(), Text.ResourceText74()), on);
            Part002.Acx.Put(motion, Part002.Acx.FirstValue(Text.ResourceText72(), Text.ResourceText75(), Text.ResourceText74()), off);
            Group(Text.ResourceText72(), motion);
            var setup = new XDocument();
            Part002.Acx.Put(setup, Part002.Acx.FirstValue(Text.ResourceText76(), Text.ResourceText77(), Text.ResourceText74()), on);
            Group(Text.ResourceText76(), setup, true);
            var plc = new XDocument();
            Part002.Acx.Put(plc, Part002.Acx.Values(Text.ResourceText78(), Text.ResourceText69()), "drive-7");
            Group(Text.ResourceText78(), plc);
            var info = new XDocument();
            // Put returns the element it created; the component gets an ID of 3, a type of 12 and
            // one named constant, and is saved compressed as the drive's device info file.
            XElement component = Part002.Acx.Put(info, Text.ResourceText39(), "").Single();
            component.Add(new XElement(Text.ResourceText40(), 3), new XElement(Text.ResourceText41(), 12),
                new XElement(Text.ResourceText42(), new XElement(Text.ResourceText43(), "SERIAL"), new XElement(Text.ResourceText17(), "X9")));
            stand.Files[StandInDrive.DeviceInfoPath] = AcxTool.SaveToAcxMem(info, true).ToArray();
            Connect();
            ICCIService cci = drive.CCIService;

            Assert.True(cci.GetEposStates().SequenceEqual(new[] { on, off, on }));
            OMSPlus.Keywords.Component read = Assert.Single(cci.Info());
            Assert.Equal((3, 12, "SERIAL", "X9"), (read.ID, read.TypeID, read.Consts[0].Name, read.Consts[0].Value));
            Assert.Equal("drive-7", cci.GetPnInterfaceName());

            // With all groups gone, EPOS states come back empty and the interface name as "",
            // without an exception.
            stand.Groups.Clear();
            Assert.Empty(cci.GetEposStates());
            Assert.Equal("", cci.GetPnInterfaceName());
        }

        [Fact]
        public void EposIsSwitchedOnAndOffAndMovementBetweenLineAndRotator()
        {
            string on = Text.ResourceText8(), off = Text.ResourceText7();
            // Each group starts with these five flags plus ResourceText13, all off; All checks
            // only the five, and ResourceText13 is checked on its own for the movement switch.
            string[] flags = { Text.ResourceText6(), Text.ResourceText9(), Text.ResourceText10(), Text.ResourceText11(), Text.ResourceText12() };
            string[] groups = { Text.ResourceText72(), Text.ResourceText76() };
            foreach (string group in groups)
            {
                var document = new XDocument();
                foreach (string flag in flags.Append(Text.ResourceText13()))
                    Part002.Acx.Put(document, flag, off);
                Group(group, document);
            }
            Connect();
            ICommissioningService commissioning = drive.CommissioningService;
            // Reads back from the drive's stored bytes through Flag, so it shows what was really
            // written, not what the service cached.
            bool All(string value) => groups.All(g => flags.All(f => Flag(g, f) == value));

            commissioning.ActiveEpos();
            Assert.True(All(on));
            commissioning.DeactiveEpos();
            Assert.True(All(off));

            commissioning.SwitchRotatorMovement();
            // Only the first group is checked for the movement flag.
            Assert.True(Flag(groups[0], Text.ResourceText13()) == on);
            commissioning.SwitchLineMovement();
            Assert.True(Flag(groups[0], Text.ResourceText13()) == off);
        }

        private string Flag(string group, string path)
        {
            // Loads the group's current bytes (plain or compressed) and returns the text of the
            // first element at the XPath.
            return System.Xml.XPath.Extensions.XPathSelectElement(AcxTool.LoadAcxFromMem(new MemoryStream(stand.Groups[group])), path).Value;
        }

        [Fact]
        public void DriveCommandsReachTheDriveAndBackupIsRestored()
        {
            Connect();
            ICCIService cci = drive.CCIService;
            IParameterService parameters = drive.ParameterService;
            parameters.WriteParam(Address(945, 0, ParamDataTypes.UInt16, (ushort)7));
            // 945 is set to 7 first; acknowledging faults is expected to clear it to 0.
            Assert.True(cci.AcknowledgeFaults());
            Assert.Equal((ushort)0, parameters.ReadParam(Address(945)));
            parameters.WriteParam(Address(945, 0, ParamDataTypes.UInt16, (ushort)7));
            // The same clear done through CommonCCI with the op code resolved from its string; the
            // log line carries that numeric code.
            cci.CommonCCI((int)OpCodeResolver.ResolveOpCode(ParameterValues.StringTable.GetString70()), new uint[] { 1 });
            Assert.Equal((ushort)0, parameters.ReadParam(Address(945)));
            Assert.Contains("CommonCCI " + (int)OpCodeResolver.ResolveOpCode(ParameterValues.StringTable.GetString70()) + " successfully.", log.Lines);

            Assert.True(cci.SaveAllParameters());
            cci.CMIDrvStart(2, 1);
            Assert.True(cci.GetMasterControl());
            // A second connection through the session layer shows the drive's side: it cannot take
            // master control while this drive holds it, and can after the release.
            IConnection other = IOmsManager.Connect(address, "", "").Item2;
            Assert.False(other.BasicService.GetMasterControl());
            cci.ReleaseMasterControl();
            Assert.True(other.BasicService.GetMasterControl());
            cci.EnterCommissioningMode();
            Assert.False(other.BasicService.GetCommissioningControl());
            cci.ExitCommissioningMode();
            cci.EnterCommissioningMode();
            cci.AbortCommissioningMode();
            cci.EnterCommissioningMode();
            // The second Enter right after an Enter is the only one expected to log "failed".
            cci.EnterCommissioningMode();
            IOmsManager.DisposeConnection(other);
            // The filter keeps lines starting with "CMI" or "Release" or containing "Mode", so the
            // CommonCCI line logged earlier is left out.
            Assert.Equal(new[] { "CMIDrvStart successfully.", "ReleaseMasterControl successfully.", "EnterCommissioningMode successfully.", "ExitCommissioningMode successfully.",
                "EnterCommissioningMode successfully.", "AbortCommissioningMode successfully.", "EnterCommissioningMode successfully.", "EnterCommissioningMode failed." },
                log.Lines.Where(l => l.StartsWith("CMI") || l.Contains("Mode") || l.StartsWith("Release")));

            string backup = Path.Combine(TraceParent, "backup.acx");
            cci.BackupDrive(backup);
            parameters.WriteParam(Address(1082, 0, ParamDataTypes.Float32, 1f));
            // The restore brings 1082 back from 1f to the 3000 the backup held.
            cci.RestoreDrive(backup);
            Assert.Equal("3000", parameters.ReadParam(Address(1082)));
            parameters.WriteParam(Address(1082, 0, ParamDataTypes.Float32, 1f));
            cci.RestoreDrive(backup, "restore.acx");
            Assert.Equal("3000", parameters.ReadParam(Address(1082)));
            // Restoring under a given name leaves a drive file ending in that name.
            Assert.True(stand.Files.Keys.Any(k => k.EndsWith("/restore.acx")));
            parameters.WriteParam(Address(1082, 0, ParamDataTypes.Float32, 1f));
            // ResetDrive is expected to give 3000 back as well.
            cci.ResetDrive();
            Assert.Equal("3000", parameters.ReadParam(Address(1082)));
        }

        [Fact]
        public void TelegramConfigurationIsReadWrittenAndReadBack()
        {
            var seeded = new TelegramConfig { Version = "3", FormatVersion = "2", DOClass = "11" };
            seeded.CalculateLength(TelegramTypes.Telegram_1, false, false, false, 0);
            Group(Text.ResourceText64(), seeded.GenerateXML(), true);
            // The file name is mapped to the group, so the library's file access to the telegram
            // configuration reaches the seeded group.
            stand.GroupOfFile[Text.ResourceText65()] = Text.ResourceText64();
            Connect();
            ICommissioningService commissioning = drive.CommissioningService;

            TelegramConfig read = commissioning.GetTelegramConfig();
            // Read back from the seeded Telegram_1 configuration: TLG_MAIN_SIMPLE 1, TLG_SUPP_ONE
            // 32766, and a send slot length of 2 in position 1.
            Assert.Equal(("3", "2", "11", 1, 32766), (read.Version, read.FormatVersion, read.DOClass, read.TLG_MAIN_SIMPLE, read.TLG_SUPP_ONE));
            Assert.Equal(new[] { 0, 2, 0, 0, 0, 0 }, read.TLG_SLOTLEN_TRA);

            // After writing Telegram_105 with these flags and 4, the version is kept, while the
            // main, supplement and slot lengths take the values asserted below.
            commissioning.SetTelegramConfig(TelegramTypes.Telegram_105, true, false, true, 4);
            read = commissioning.GetTelegramConfig();
            Assert.Equal(("3", 999, 105, 750, 14), (read.Version, read.TLG_MAIN_SIMPLE, read.TLG_MAIN_EXTENDED, read.TLG_SUPP_ONE, read.TLG_SUPPOFF_TRA));
            Assert.Equal(new[] { 0, 10, 0, 4, 1, 0 }, read.TLG_SLOTLEN_TRA);
            Assert.Equal(new[] { 0, 10, 0, 0, 3, 0 }, read.TLG_SLOTLEN_REC);

            drive.Disconnect();
            // Assert.Throws needs exactly Exception, not a subclass, once the drive is
            // disconnected.
            Assert.Throws<Exception>(() => commissioning.SetTelegramConfig(TelegramTypes.Telegram_1, false, false, false, 0));
        }

        [Fact]
        public void TraceIsConfiguredRecordedAndItsDataComesBack()
        {
            Connect();
            // Index 4 gets a non-integer value, so the decimal part shows whether parsing depends
            // on the culture.
            Assert.True(drive.ParameterService.WriteParam(Address(1001, 4, ParamDataTypes.Float32, 1500.5f)));
            PcTool.Communication.Abstractions.ITraceService trace = drive.TraceService;
            // Written as a host writes it: 001's writer, two signals, two samples each.
            TraceConfig configuration = new TraceConfig();
            configuration.TraceType.SAMPLE_COUNT = 2;
            configuration.TraceSignal.TraceDataList.Add(new TDPUserParameter("speed", 1, 1, 1082, 0, 0, 8));
            configuration.TraceSignal.TraceDataList.Add(new TDPUserParameter("speeds", 2, 1, 1001, 4, 0, 8));
            string config = Path.Combine(TraceParent, "trace-config.xml");
            TraceConfigParser.XDocToXml(TraceConfigParser.SaveConfig(configuration), config);
            string other = Path.Combine(TraceParent, "other.xml");
            File.WriteAllText(other, "<TRACECONFIG/>");
            uint handle = 0;
            // A missing file and a configuration without signals both fail; only the written
            // configuration succeeds and sets the handle.
            Assert.False(trace.TraceSetConfig(Path.Combine(TraceParent, "none.xml"), ref handle));
            Assert.False(trace.TraceSetConfig(other, ref handle));
            Assert.True(trace.TraceSetConfig(config, ref handle));
            // Waiting before the start returns false.
            Assert.False(trace.WaitForTraceEnded(handle));
            Assert.True(trace.TraceStart(handle));
            Assert.True(trace.WaitForTraceEnded(handle));

            // read on a machine whose decimal separator is a comma
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            List<List<double>> data = trace.TraceGetData(handle);
            // The culture is restored right after the call, so only TraceGetData runs under de-DE;
            // 1500.5 must still come back, not a misread value.
            System.Globalization.CultureInfo.CurrentCulture = culture;
            Assert.Equal(new[] { new List<double> { 3000, 3000 }, new List<double> { 1500.5, 1500.5 } }, data);
            Assert.True(trace.TraceReset());
            // After TraceReset, data for the old handle is null.
            Assert.Null(trace.TraceGetData(handle));
        }

        [Fact]
        public void TraceConfigurationArchiveGetsTheNewConfiguration()
        {
            // Builds an archive with three entries: an old configuration, a zip of an empty data
            // folder, and a zip of a folder holding one file.
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, Messages.vf()), "<OLD/>");
            ZipFile.CreateFromDirectory(Directory.CreateDirectory(Path.Combine(folder, "data")).FullName, Path.Combine(folder, Messages.vp()));
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "tce")).FullName, Messages.vr()), "[tce]");
            ZipFile.CreateFromDirectory(Path.Combine(folder, "tce"), Path.Combine(folder, Messages.vq()));
            string archive = Path.Combine(folder, "recording.zip");
            using (ZipArchive zip = ZipFile.Open(archive, ZipArchiveMode.Create))
                foreach (string name in new[] { Messages.vf(), Messages.vp(), Messages.vq() })
                    zip.CreateEntryFromFile(Path.Combine(folder, name), name);
            string config = Path.Combine(folder, "new.xml");
            File.WriteAllText(config, "<NEW/>");

            // The new archive is named after the old one plus Messages.vn(); it keeps the entry
            // names and their order, replaces the configuration with the new file, and keeps the
            // inner zip.
            string made = drive.TraceService.GenTraceConfigZip(archive, config);

            Assert.Equal("recording" + Messages.vn(), Path.GetFileName(made));
            using (ZipArchive zip = ZipFile.OpenRead(made))
            {
                Assert.Equal(new[] { Messages.vf(), Messages.vp(), Messages.vq() }, zip.Entries.Select(e => e.Name));
                Assert.Equal("NEW", AcxTool.LoadAcxFromMem(Read(zip.GetEntry(Messages.vf()))).Root.Name.LocalName);
                Assert.Equal(Messages.vr(), new ZipArchive(Read(zip.GetEntry(Messages.vq()))).Entries.Single().Name);
            }
            // A missing archive gives "" rather than an exception.
            Assert.Equal("", drive.TraceService.GenTraceConfigZip(Path.Combine(folder, "none.zip"), config));
        }

        private static MemoryStream Read(ZipArchiveEntry entry)
        {
            // Copies the entry into memory and rewinds it, so LoadAcxFromMem and ZipArchive read
            // from the start of a MemoryStream.
            var content = new MemoryStream();
            using (Stream s = entry.Open())
                s.CopyTo(content);
            content.Position = 0;
            return content;
        }

        [Fact]
        public void WebContainerResolvesItsServicesPerScope()
        {
            var services = new ServiceCollection();
            // ValidateScopes makes resolving scoped services from the root provider throw, so
            // every IDrive here comes from a scope.
            Bootstrapper.InitCommunicationForWeb(services);
            using ServiceProvider web = services.BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true });
            using IServiceScope one = web.CreateScope(), two = web.CreateScope();

            IDrive drive1 = one.ServiceProvider.GetRequiredService<IDrive>();
            // Each scope gets its own IDrive, and its ParameterService is the scope's
            // IParameterService; IS7DosService is the same object in both scopes.
            Assert.NotSame(drive1, two.ServiceProvider.GetRequiredService<IDrive>());
            Assert.Same(drive1.ParameterService, one.ServiceProvider.GetRequiredService<IParameterService>());
            Assert.Same(one.ServiceProvider.GetRequiredService<IS7DosService>(), two.ServiceProvider.GetRequiredService<IS7DosService>());
            Assert.NotNull(drive1.CCIService);
            Assert.NotNull(drive1.BICOService);
            Assert.NotNull(drive1.CommissioningService);
            Assert.NotNull(drive1.TraceService);
        }
    }

    /// <summary>The messages the library logs, in order.</summary>
    internal sealed class RecordingLogger : ILogger
    {
        /// <summary>
        /// Keeps only the message templates and drops property values, so the assertions compare
        /// exactly the text the library passed.
        /// </summary>
        public readonly List<string> Lines = new List<string>();

        public void Debug(string messageTemplate) => Lines.Add(messageTemplate);

        public void Information(string messageTemplate) => Lines.Add(messageTemplate);

        public void Warning(string messageTemplate) => Lines.Add(messageTemplate);

        public void Error<T>(string messageTemplate, T propertyValue) => Lines.Add(messageTemplate);

        public void Information<T>(string messageTemplate, T propertyValue) => Lines.Add(messageTemplate);

        public void Debug<T>(string messageTemplate, T propertyValue) => Lines.Add(messageTemplate);
    }
}
