extern alias DataHandler;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using AcxParserWrapper;
using DataHandler::Siemens.ES.DataHandler;
using Siemens.ES.CDParser.Trace;
using Siemens.ES.OmsPlus;
using Xunit;
using Text = DataHandler::Resources.StringTable;

namespace Tests.Part002
{
    /// <summary>Drive project files offline: ACX documents in zips, backups, zip utilities, trace configuration archives.</summary>
    public class FileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own folder, deleted with
        /// everything in it.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>A zip holding the document as an ACX entry.</summary>
        private string Zip(string name, string entry, XDocument document, bool compressed)
        {
            string path = Path.Combine(folder, name);
            using (ZipArchive archive = ZipFile.Open(path, ZipArchiveMode.Create))
            using (Stream s = archive.CreateEntry(entry).Open())
                AcxTool.SaveToAcxMem(document, compressed).CopyTo(s);
            return path;
        }

        [Fact]
        public void GroupValuesAndTypedParametersAreReadFromAnAcxFileInAZip()
        {
            XDocument doc = new XDocument();
            Acx.Put(doc, Acx.Values("MOTOR", "SPEED"), "150", "300", "600");
            XElement root = doc.Root;
            XElement Value(string type, string value) => new XElement(Text.ResourceText17(), type == null ? null : new XAttribute(Text.ResourceText19(), type), value);
            root.Add(new XElement(Text.ResourceText15(), new XElement(Text.ResourceText59(), 1001),
                Value(Text.ResourceText34(), "0"), Value(Text.ResourceText34(), "150.5"), Value(Text.ResourceText34(), "300")));
            root.Add(new XElement(Text.ResourceText15(), new XElement(Text.ResourceText59(), 31),
                Value(Text.ResourceText26(), "-5"), Value(Text.ResourceText28(), "7"), Value(null, "x1"), Value(Text.ResourceText35(), "True")));
            string zip = Zip("project.zip", "config.acx", doc, true);

            Assert.Equal(new[] { "150", "300", "600" }, IFileInterface.ReadGroupData(zip, "config.acx", "MOTOR", "SPEED"));
            Assert.Empty(IFileInterface.ReadGroupData(zip, "config.acx", "MOTOR", "TORQUE"));
            List<IParameter> wanted = new List<IParameter>
            {
                IParameter.NewInstance(1001, 2), IParameter.NewInstance(1001, 1), IParameter.NewInstance(31, 0),
                IParameter.NewInstance(31, 1), IParameter.NewInstance(31, 2), IParameter.NewInstance(31, 3),
            };
            // read on a machine whose decimal separator is a comma
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // Under de-DE, "150.5" parses to 150.5 only if the reader ignores the current culture.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            List<IParameterAccess> read = IFileInterface.ReadParameters(zip, "config.acx", wanted).ToList();
            System.Globalization.CultureInfo.CurrentCulture = culture;
            // Each value's type follows its type attribute, and the untyped "x1" stays a string.
            Assert.Equal(new object[] { 300f, 150.5f, -5, (ushort)7, "x1", true }, read.Select(a => a.Value));
            // Each result keeps the very IParameter instance that was asked for.
            Assert.Same(wanted[3], read[3].ParameterDescription);
            // An index past the last value and an unknown number both throw exactly Exception.
            Assert.Throws<Exception>(() => IFileInterface.ReadParameters(zip, "config.acx", new List<IParameter> { IParameter.NewInstance(1001, 3) }));
            Assert.Throws<Exception>(() => IFileInterface.ReadParameters(zip, "config.acx", new List<IParameter> { IParameter.NewInstance(1002, 0) }));
        }

        [Fact]
        public void DeviceIdAndFirmwareComeFromABackupAndOtherFilesGiveNothing()
        {
            XDocument doc = new XDocument();
            Acx.Put(doc, Acx.Values("FIELDBUS_INTERFACE", Text.ResourceText69()), "DRIVE-7");
            Acx.Put(doc, Acx.Values("FIELDBUS_INTERFACE", Text.ResourceText71()), "5", "2", "0", "31");
            // The ACX is stored uncompressed, under the name and extension a backup file uses.
            string backup = Zip("backup" + Text.ResourceText57(), Text.ResourceText68(), doc, false);

            (string deviceID, string firmware) = IOmsInterface.GetDeviceInfoFromBackupFile(backup);

            Assert.Equal("DRIVE-7", deviceID);
            Assert.True(firmware == string.Join(Text.ResourceText70(), "5", "2", "0", "31"));
            // Any other extension gives two nulls, even though this file does not exist.
            Assert.Equal(((string)null, (string)null), IOmsInterface.GetDeviceInfoFromBackupFile(Path.Combine(folder, "backup.txt")));
        }

        [Fact]
        public void FilesAndStreamsAreZippedAndUnzippedWithTheirSubfolder()
        {
            string a = Path.Combine(folder, "a.txt"), b = Path.Combine(folder, "b.bin");
            File.WriteAllText(a, "alpha");
            File.WriteAllBytes(b, new byte[] { 0, 1, 2, 255 });
            string zip = Path.Combine(folder, "files.zip");
            ITraceInterface.CompressFiles(new List<string> { a, b }, zip);
            string unzipped = Path.Combine(folder, "out");

            // Files come back in the order they were packed, as full paths under the target
            // folder.
            List<string> files = ITraceInterface.Decompress(zip, unzipped);

            Assert.Equal(new[] { "a.txt", "b.bin" }, files.Select(Path.GetFileName));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(unzipped, "a.txt")));
            Assert.Equal(new byte[] { 0, 1, 2, 255 }, File.ReadAllBytes(Path.Combine(unzipped, "b.bin")));

            MemoryStream packed = ITraceInterface.CompressToZip(new MemoryStream(new byte[] { 9, 8, 7 }), "sub/c.dat");
            string streamZip = Path.Combine(folder, "stream.zip");
            File.WriteAllBytes(streamZip, packed.ToArray());
            // Without a target, entries unpack beside the zip, and the entry's subfolder is
            // created.
            Assert.Equal(Path.Combine(folder, "sub", "c.dat"), Assert.Single(ITraceInterface.Decompress(streamZip)));
            Assert.Equal(new byte[] { 9, 8, 7 }, File.ReadAllBytes(Path.Combine(folder, "sub", "c.dat")));
        }

        [Fact]
        public void AFolderEntryBecomesItsFolder()
        {
            string zip = Path.Combine(folder, "folders.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // An entry ending in "/" only creates its folder and is not listed among the
                // files.
                archive.CreateEntry("empty/");
                using (StreamWriter w = new StreamWriter(archive.CreateEntry("sub/c.txt").Open()))
                    w.Write("c");
            }
            string target = Path.Combine(folder, "target");

            // The listed path joins the target and the entry name as stored, forward slash
            // included.
            Assert.Equal(new[] { Path.Combine(target, "sub/c.txt") }, ITraceInterface.Decompress(zip, target));
            Assert.True(Directory.Exists(Path.Combine(target, "empty")));
        }

        [Fact]
        public void AnEntryLeavingTheTargetFolderIsRefused()
        {
            string zip = Path.Combine(folder, "evil.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                using (StreamWriter w = new StreamWriter(archive.CreateEntry("../escaped.txt").Open()))
                    w.Write("x");
            string target = Path.Combine(folder, "target");

            // An entry reaching above the target throws IOException, and nothing lands outside the
            // target.
            Assert.Throws<IOException>(() => ITraceInterface.Decompress(zip, target));
            Assert.False(File.Exists(Path.Combine(folder, "escaped.txt")));
        }

        [Fact]
        public void TraceConfigurationArchiveGivesBackTheConfiguration()
        {
            XElement type = new TRCGroupType { TRACE_GUID = 77, TRACE_COUNT = 3, SAMPLE_COUNT = 500, TRIGGER_DELAY = 12 }.ToXML();
            // LoadConfigFromXML picks the group by this name.
            type.Element(Part001.Table.GroupName).Value = "Type";
            TraceConfig config = TraceConfigParser.LoadConfigFromXML(new XDocument(new XElement("Config", new TRCGroupHeader { Version = 1000003, Mode = 1 }.ToXML(), type)));

            string archive = ITraceInterface.GenerateTraceConfig(config, folder);
            TraceConfig loaded = ITraceInterface.LoadTraceConfig(archive);

            Assert.True(File.Exists(archive));
            // Generating again returns the same archive path.
            Assert.Equal(archive, ITraceInterface.GenerateTraceConfig(config, folder));
            // No working files are left beside the archive.
            Assert.True(Directory.GetFileSystemEntries(folder).SequenceEqual(new[] { archive }));
            Assert.Equal(new uint[] { 1000003, 1 }, new uint[] { loaded.TraceHeader.Version, loaded.TraceHeader.Mode });
            Assert.Equal(new[] { 77, 3, 500, 12 }, new[] { loaded.TraceType.TRACE_GUID, loaded.TraceType.TRACE_COUNT, (int)loaded.TraceType.SAMPLE_COUNT, loaded.TraceType.TRIGGER_DELAY });
            // A path that does not name an archive gives null, not an exception.
            Assert.Null(ITraceInterface.LoadTraceConfig(archive + ".txt"));
        }
    }
}
