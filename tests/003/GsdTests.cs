using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PnConfigLib.MicroWin.GSD;
using Xunit;

namespace Tests003Gsd
{
    /// <summary>
    /// Device descriptions managed through MicroWinGsdMgr and its GsdQuery, over the
    /// GSDML file in tests/003/gsd. Validation shares the consistency log, so these tests run in
    /// its collection.
    /// </summary>
    [Collection("003 consistency log")]
    public class GsdTests : IDisposable
    {
        /// <summary>
        /// The file name keeps the naming that import requires. Files named otherwise are skipped
        /// when a folder is loaded and rejected when imported directly.
        /// </summary>
        private const string s_GsdName = Tests003.GsdTestFile.Name;
        private const string s_Dap = "DAP_1";

        /// <summary>
        /// A fresh folder per test instance, because imported files are installed from where they
        /// lie.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "gsd-tests-" + Guid.NewGuid().ToString("N"));
        private readonly MicroWinGsdMgr m_Manager = new MicroWinGsdMgr();

        public GsdTests()
        {
            Directory.CreateDirectory(m_Folder);
            // sets the language of later imports
            m_Manager.InitializeGsds(new List<string>(), new HashSet<string>(), "en");
        }

        public void Dispose()
        {
            // Uninstalls every description before its folder is deleted, so no description stays
            // installed after the test.
            foreach (string name in m_Manager.GsdQuery.GetInstalledGSDsNames())
            {
                m_Manager.GsdQuery.RemoveGsd(name);
            }

            Directory.Delete(m_Folder, true);
        }

        private string CopyAs(string name, string content = null)
        {
            string path = Path.Combine(m_Folder, name);
            // Without content, the sample description is copied.
            File.WriteAllText(path, content ?? File.ReadAllText(Tests003.GsdTestFile.Path()));
            return path;
        }

        private void Import()
        {
            GsdImportResult result = m_Manager.GsdQuery.ImportGSD(CopyAs(s_GsdName));
            // Shows the import errors if it fails. ErrorMessages may be null, so an empty list
            // stands in.
            Assert.True(result.IsValid, string.Join(Environment.NewLine, result.ErrorMessages ?? new List<string>()));
            Assert.True(result.IsSuccess);
        }

        [Fact]
        public void LoadingAFolderInstallsTheWellNamedDescriptionsInTheLanguageAsked()
        {
            string good = CopyAs(s_GsdName);
            // A file whose name does not follow the naming pattern is passed over by the folder
            // load.
            CopyAs("GSDML-IODevice.xml");

            List<string> installed = m_Manager.InitializeGsdsFromDirectory(m_Folder, new HashSet<string>(), "de");

            Assert.Equal(new[] { good }, installed);
            Assert.Equal(new[] { s_GsdName }, m_Manager.GsdQuery.GetInstalledGSDsNames());
            Assert.Contains(m_Folder, m_Manager.GsdQuery.GSDInstallPath);
            // Asked in "de": the German text is used where the file has one. The output module
            // below falls back to its English name.
            Assert.Equal("Beispiel-IO-Gerät", m_Manager.GsdQuery.GetDeviceCatalogs(s_GsdName).Single().BaseInfo.Name);
            Assert.Equal(new[] { "Eingabemodul", "Output module" }, m_Manager.GsdQuery.GetPluggableModuleCatalog(s_GsdName, s_Dap).Select(m => m.BaseInfo.Name));

            // another folder's file of a name already installed is neither installed nor returned; one named in lower case is
            string other = Directory.CreateDirectory(Path.Combine(m_Folder, "other")).FullName;
            File.Copy(good, Path.Combine(other, s_GsdName));
            File.Copy(good, Path.Combine(other, "gsdml-v2.35-examplevendor-second-20240101.xml"));
            // A name already installed is kept from the first folder. The lower-case name counts
            // as well-named and is installed.
            Assert.Equal(new[] { Path.Combine(other, "gsdml-v2.35-examplevendor-second-20240101.xml") }, m_Manager.InitializeGsdsFromDirectory(other, new HashSet<string>(), "de"));
            Assert.Equal(good, m_Manager.GsdQuery.GetGSDPath(s_GsdName));
        }

        [Fact]
        public void AnImportedDescriptionGivesItsDeviceCatalogue()
        {
            Import();

            DeviceCatalog device = m_Manager.GsdQuery.GetDeviceCatalogs(s_GsdName).Single();
            Assert.Equal("Example IO device", device.BaseInfo.Name);
            Assert.Equal(s_Dap, device.BaseInfo.GsdId);
            Assert.Equal("EX-100", device.BaseInfo.OrderNumber);
            Assert.Equal("Head modules", device.BaseInfo.Category);
            Assert.Equal("Examplevendor", device.VendorName);
            Assert.Equal("I/O", device.MainFamily);
            Assert.Equal("example-io-device", device.DNSCompatibleName);
            Assert.Equal(0x1234u, device.VendorIdentNumber);
            Assert.Equal(0x42u, device.DeviceIdentNumber);
            Assert.Equal(supportRTType.onlySupportRT, device.SupportRTType);
            // Slots 0 to 3, with the access point in slot 0.
            Assert.Equal(new uint[] { 0, 1, 2, 3 }, m_Manager.GsdQuery.GetDevicePhysicalSlots(s_GsdName, s_Dap));
        }

        [Fact]
        public void ItsPluggableModulesAndTheirSubmodulesAreListed()
        {
            Import();

            IReadOnlyList<ModuleCatalog> modules = m_Manager.GsdQuery.GetPluggableModuleCatalog(s_GsdName, s_Dap);
            Assert.Equal(new[] { "MOD_IN", "MOD_OUT" }, modules.Select(m => m.BaseInfo.GsdId));
            Assert.Equal("IO modules", modules[0].BaseInfo.Category);

            IReadOnlyList<SubmoduleCatalog> submodules = m_Manager.GsdQuery.GetPluggableSubModuleListCatalog(s_GsdName, s_Dap, "MOD_IN");
            Assert.Equal(new[] { "Inputs", "Status" }, submodules.Select(s => s.BaseInfo.Name));
            Assert.Equal(new[] { supportRTType.supportRTAndIRT, supportRTType.onlySupportRT }, submodules.Select(s => s.SupportRTType));

            // the default module in slot 1 with its fixed submodule, after the access point
            IReadOnlyList<FlatDapModuleContext> builtIn = m_Manager.GsdQuery.GetBuildInModuleData(s_GsdName, s_Dap);
            // The first entry is the access point with its interface and two ports.
            Assert.Equal(new[] { "IF", "PORT_1", "PORT_2" }, builtIn[0].SubItems.Select(i => i.Info.GsdID));
            Assert.Equal("X1 P1", builtIn[0].SubItems[1].SlotName);
            Assert.Equal("MOD_IN", builtIn[1].Item.Info.GsdID);
            Assert.Equal(1u, builtIn[1].Item.SlotNumber);
            Assert.Equal("SUB_IN", builtIn[1].SubItems.Single().Info.GsdID);
            Assert.Equal(4u, builtIn[1].SubItems.Single().IoData.Isize);
        }

        [Fact]
        public void SlotRelationsSayWhereModulesAndSubmodulesPlug()
        {
            Import();

            // The default module sits in slot 1 and may also go in 2 and 3. MOD_OUT may never go
            // in slot 1.
            Assert.Equal(new uint[] { 1, 2, 3 }, m_Manager.GsdQuery.GetPluggableModuleSlotRelation(s_GsdName, s_Dap, "MOD_IN"));
            Assert.Equal(new uint[] { 2, 3 }, m_Manager.GsdQuery.GetPluggableModuleSlotRelation(s_GsdName, s_Dap, "MOD_OUT"));
            SubslotRelationOnModule relation = m_Manager.GsdQuery.GetPluggableSubModuleSlotRelation(s_GsdName, s_Dap, "SUB_STATUS").Single();
            Assert.Equal("MOD_IN", relation.ModuleRefId);
            Assert.Equal(new uint[] { 2 }, relation.Subslots);
            Assert.Equal(new uint[] { 1, 2 }, m_Manager.GsdQuery.GetModulePhysicalSlots(s_GsdName, s_Dap, "MOD_IN"));
        }

        [Fact]
        public void PortParametersJoinThePortsMediaToTheInterfacesBoundaries()
        {
            Import();

            PortParameter port1 = m_Manager.GsdQuery.GetPortParameter(s_GsdName, s_Dap, s_Dap, "PORT_1");
            Assert.True(port1.PortDeactivationSupported);
            Assert.True(port1.DCP_BoundarySupported);
            Assert.False(port1.PTP_BoundarySupported);
            // MAU type 16 with its description.
            Assert.Equal(new uint[] { 16 }, port1.transmissionValueList.Select(t => t.Value));
            Assert.Equal("TP100MbpsFullDuplex", port1.transmissionValueList.Single().Description);

            PortParameter port2 = m_Manager.GsdQuery.GetPortParameter(s_GsdName, s_Dap, s_Dap, "PORT_2");
            Assert.False(port2.PortDeactivationSupported);
            Assert.Equal(new uint[] { 16, 18 }, port2.transmissionValueList.Select(t => t.Value));
            // A port the access point does not have gives null.
            Assert.Null(m_Manager.GsdQuery.GetPortParameter(s_GsdName, s_Dap, s_Dap, "PORT_9"));
        }

        [Fact]
        public void SubmoduleParametersComeWithTheirMenusValuesAndRanges()
        {
            Import();

            ParameterRecord record = m_Manager.GsdQuery.GetSubMouleParameter(s_GsdName, s_Dap, "MOD_OUT").Single();
            Assert.Equal(1u, record.Index);
            Assert.Equal(2u, record.Length);
            Assert.Equal("Settings", record.MenuItem.Name);
            RecordMenuItem menu = record.MenuItem.MenuItems.Single();
            Assert.Equal("Main", menu.Name);
            RecordData mode = menu.RecordDataList.Single();
            Assert.Equal("Mode", mode.Name);
            Assert.Equal("1", mode.DefaultValue);
            Assert.Equal(new Dictionary<string, string> { ["0"] = "Off", ["1"] = "On", ["2"] = "Automatic" }, mode.Values);
            // Limit hangs directly on the record's top menu item, while Mode sits in its submenu
            // Main.
            RecordData limit = record.MenuItem.RecordDataList.Single();
            Assert.Equal("Limit", limit.Name);
            Assert.Equal(1u, limit.ByteOffset);
            Assert.Equal(("0", "100"), (limit.MinValue, limit.MaxValue));

            // A submodule without parameter records gives null, not an empty list.
            Assert.Null(m_Manager.GsdQuery.GetSubMouleParameter(s_GsdName, s_Dap, "SUB_IN"));
        }

        [Fact]
        public void WriteableIAndMRecordsAreThoseOfTheSubmoduleAsked()
        {
            Import();

            Assert.Equal(new uint[] { 1, 2, 3 }, m_Manager.GsdQuery.GetWriteableIMRecords(s_GsdName, s_Dap, s_Dap));
            Assert.Equal(new uint[] { 1 }, m_Manager.GsdQuery.GetWriteableIMRecords(s_GsdName, s_Dap, "IF"));
            Assert.Equal(new uint[] { 1, 2 }, m_Manager.GsdQuery.GetWriteableIMRecords(s_GsdName, s_Dap, "SUB_IN"));
            // A port with no writable I&M records gives an empty list, not null.
            Assert.Empty(m_Manager.GsdQuery.GetWriteableIMRecords(s_GsdName, s_Dap, "PORT_1"));
        }

        [Fact]
        public void DiagnosisTextsAreFoundByErrorTypeAndFilledIn()
        {
            Import();

            // The extended text is filled with the value 300.
            ChannelAlarmData channel = m_Manager.GsdQuery.GetChannalDiagDescription(s_GsdName, 256, true, 1, 300, 0);
            Assert.Equal("Overload", channel.AlarmNameText);
            Assert.Equal("Reduce the load", channel.AlarmHelpText);
            Assert.Equal("Current 300 mA too high", channel.AlarmExtNameText);
            // An unknown error type still returns an object, only with no name text.
            Assert.Null(m_Manager.GsdQuery.GetChannalDiagDescription(s_GsdName, 257, false, 0, 0, 0).AlarmNameText);

            AlarmData unit = m_Manager.GsdQuery.GetUnitDiagDescription(s_GsdName, "4096", new byte[] { 7 });
            // The single byte is read as the value 7 and put into the text.
            Assert.Equal("Error code 7. ", unit.RefText);
        }

        [Fact]
        public void SystemErrorTypesAndWordsOfAUnitDiagnosisAreReadAsTheStandardSays()
        {
            // Adds a system-defined channel diagnosis of error type 16 and widens the unit
            // diagnosis value to two bytes.
            string text = File.ReadAllText(Tests003.GsdTestFile.Path())
                .Replace("</ChannelDiagList>", "<SystemDefinedChannelDiagItem ErrorType=\"16\"><ExtChannelDiagList><ExtChannelDiagItem ErrorType=\"1\"><Name TextId=\"T_DiagExt\"/><ExtChannelAddValue><DataItem Id=\"1\" DataType=\"Unsigned16\"/></ExtChannelAddValue></ExtChannelDiagItem></ExtChannelDiagList></SystemDefinedChannelDiagItem></ChannelDiagList>")
                .Replace("<Ref DataType=\"Unsigned8\" ByteOffset=\"0\"", "<Ref DataType=\"Unsigned16\" ByteOffset=\"0\"");
            Assert.True(m_Manager.GsdQuery.ImportGSD(CopyAs(s_GsdName, text)).IsSuccess);

            // A system error type finds its extended text in the same way as a vendor type.
            Assert.Equal("Current 300 mA too high", m_Manager.GsdQuery.GetChannalDiagDescription(s_GsdName, 16, true, 1, 300, 0).AlarmExtNameText);
            // The two bytes are read big-endian: 0x01 * 256 + 0x2C = 300.
            Assert.Equal("Error code 300. ", m_Manager.GsdQuery.GetUnitDiagDescription(s_GsdName, "4096", new byte[] { 0x01, 0x2C }).RefText);
        }

        [Fact]
        public void TheUpdateTimeIsTheShortestMultipleOfTheSendClockOfAtLeast4Ms()
        {
            Import();

            CalcUpdateTimeResult result = m_Manager.GsdQuery.CalcIoDeviceUpdateTime(s_GsdName, s_Dap, 1.0f);
            Assert.True(result.IsValid);
            Assert.Equal(new uint[] { 32, 64, 128 }, result.TimeProperties.SendClock);
            // Send clock 128 is 4.0 ms, so one unit is 0.03125 ms. 32 and 64 give less than 4 ms.
            Assert.Equal(new KeyValuePair<uint, float>(128, 4.0f), result.UpdateTime);
            // Powers of two from 128 up to 16384, which is 512 ms.
            Assert.Equal(new uint[] { 128, 256, 512, 1024, 2048, 4096, 8192, 16384 }, result.Selector.Select(s => s.Key));
        }

        [Fact]
        public void OlderAndLessCommonFormsOfADescriptionAreAnswered()
        {
            // the interface's application relations on the access point (older descriptions), a MAU type that names no
            // transmission rate, an extended diagnosis whose text takes its second data item
            string text = File.ReadAllText(Tests003.GsdTestFile.Path());
            int start = text.IndexOf("<ApplicationRelations", StringComparison.Ordinal), end = text.IndexOf("</ApplicationRelations>", StringComparison.Ordinal) + "</ApplicationRelations>".Length;
            text = text.Remove(start, end - start).Insert(text.IndexOf("<SystemDefinedSubmoduleList>", StringComparison.Ordinal), text.Substring(start, end - start))
                .Replace("MAUTypes=\"16\" PortDeactivationSupported", "MAUTypes=\"16 17\" PortDeactivationSupported")
                .Replace("</ExtChannelDiagList>", "<ExtChannelDiagItem ErrorType=\"2\"><Name TextId=\"T_DiagExt2\"/><ExtChannelAddValue><DataItem Id=\"2\" DataType=\"Unsigned16\"/></ExtChannelAddValue></ExtChannelDiagItem></ExtChannelDiagList>")
                .Replace("<Text TextId=\"T_Diag\" Value=\"Overload\"/>", "<Text TextId=\"T_Diag\" Value=\"Overload\"/><Text TextId=\"T_DiagExt2\" Value=\"Supply {2:d} mV\"/>");
            // A description in these older forms must still import.
            GsdImportResult imported = m_Manager.GsdQuery.ImportGSD(CopyAs(s_GsdName, text));
            Assert.True(imported.IsSuccess, string.Join(Environment.NewLine, imported.ErrorMessages ?? new List<string>()));

            Assert.True(m_Manager.GsdQuery.CalcIoDeviceUpdateTime(s_GsdName, s_Dap, 1.0f).IsValid);
            // MAU type 17 names no known rate, so it is described as "Unknown".
            Assert.Equal(new[] { "TP100MbpsFullDuplex", "Unknown" }, m_Manager.GsdQuery.GetPortParameter(s_GsdName, s_Dap, s_Dap, "PORT_1").transmissionValueList.Select(t => t.Description));
            // {2:d} takes data item 2 of extended error type 2, here 4800.
            Assert.Equal("Supply 4800 mV", m_Manager.GsdQuery.GetChannalDiagDescription(s_GsdName, 256, true, 2, 4800, 0).AlarmExtNameText);
        }

        [Fact]
        public void ARemovedDescriptionIsNoLongerQueried()
        {
            Import();

            GsdRemoveResult removed = m_Manager.GsdQuery.RemoveGsd(s_GsdName);

            Assert.True(removed.IsSuccess);
            // The path is the file the description was imported from, in place.
            Assert.Equal(Path.Combine(m_Folder, s_GsdName), removed.GsdPath);
            Assert.Empty(m_Manager.GsdQuery.GetInstalledGSDsNames());
            Assert.Null(m_Manager.GsdQuery.GetDeviceCatalogs(s_GsdName));
            // Removing a description that is no longer installed fails.
            Assert.False(m_Manager.GsdQuery.RemoveGsd(s_GsdName).IsSuccess);
        }

        [Fact]
        public void ImportingAFileThatIsNotAValidDescriptionGivesItsError()
        {
            string text = CopyAs("GSDML-V2.35-Examplevendor-Text-20240101.xml", "not a device description");
            string foreign = CopyAs("GSDML-V2.35-Examplevendor-Other-20240101.xml", "<Configuration/>");
            string broken = CopyAs("GSDML-V2.35-Examplevendor-Broken-20240101.xml",
                File.ReadAllText(Tests003.GsdTestFile.Path()).Replace("ModuleIdentNumber=\"0x00000100\" ", string.Empty).Replace("PortDeactivationSupported=\"true\"", "PortDeactivationSupported=\"yes\""));
            string misnamed = CopyAs("IODevice.xml");

            GsdImportResult result = m_Manager.GsdQuery.ImportGSD(text);
            Assert.False(result.IsValid);
            Assert.False(result.IsSuccess);
            Assert.StartsWith("Error -- XSD validation error. GSDML V2.35, line 1:", result.ErrorMessages.Single());
            // Well-formed XML outside the GSDML namespace is refused before validation.
            Assert.Equal("Error -- XSD namespace not valid.", m_Manager.GsdQuery.ImportGSD(foreign).ErrorMessages.Single());
            List<string> faults = m_Manager.GsdQuery.ImportGSD(broken).ErrorMessages;
            Assert.Equal(2, faults.Count);
            Assert.Contains("ModuleIdentNumber", faults[0]);
            Assert.Contains("PortDeactivationSupported", faults[1]);
            // The file name is checked against the naming rule.
            Assert.StartsWith("Name of GSDML does not match", m_Manager.GsdQuery.ImportGSD(misnamed).ErrorMessages.Single());
            // No failed import leaves anything installed.
            Assert.Empty(m_Manager.GsdQuery.GetInstalledGSDsNames());
        }
    }
}
