// The state of the stand-in drive and its answers, by the message layouts of 007's codecs. Command
// codes are learnt by calling 007's resolver on 007's own command name accessors; no name is read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using App.ParameterBlocks;
using ParameterValues;
using Siemens.ES.CDParser.Trace;

namespace DriveStandIn
{
    public sealed partial class StandInDrive
    {
        // Session answers (SX3 codes). 4 is left out: a probe answering 4 ends the connect.
        private const ushort LoginRequiredCode = 1, AccessDenied = 2, NoSuchFile = 3, BadRequest = 5;
        // Parameter errors: no such number, invalid index, wrong data type.
        private const ushort NoSuchParameter = 0, InvalidIndex = 3, WrongType = 5;
        private const uint UnknownCommand = 1, CommandFailed = 2;
        private const string FileFolder = "/files/", TraceFolder = "/trace/", FkgFolder = "/fkg/", BackupPath = "/backup/backup.acx";
        public const string DeviceInfoPath = "/info/device.acx";
        // Long enough that a caller taking the trace counter's baseline right after the start, as
        // WaitUntilTraceFinished does, reads it before the recording ends, even on a loaded machine.
        private static readonly TimeSpan RecordTime = TimeSpan.FromSeconds(3);
        private static readonly string[] TypeNames = { "", "u8", "i8", "u16", "i16", "u32", "i32", "f32", "", "", "f64" };

        public bool LoginRequired;
        public bool LegitimationRequired;
        public float FastestCycleTime = 0.125f;
        public readonly Dictionary<string, string> Users = new Dictionary<string, string>();
        public readonly Dictionary<string, byte[]> Groups = new Dictionary<string, byte[]>();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>Files of the drive, by name, that are taken in as a group of another name.</summary>
        public readonly Dictionary<string, string> GroupOfFile = new Dictionary<string, string>();
        private readonly Dictionary<ushort, DriveParameter> seed = new Dictionary<ushort, DriveParameter>();
        private Dictionary<ushort, DriveParameter> parameters, saved;
        private readonly Dictionary<string, uint[]> bico = new Dictionary<string, uint[]>();
        private readonly Dictionary<uint, Recording> traces = new Dictionary<uint, Recording>();
        private readonly Dictionary<uint, Recording> generators = new Dictionary<uint, Recording>();
        private readonly Dictionary<(uint, uint, uint), uint> driveData = new Dictionary<(uint, uint, uint), uint>();
        private readonly Dictionary<uint, Func<Peer, List<uint>, List<uint>>> commands = new Dictionary<uint, Func<Peer, List<uint>, List<uint>>>();
        private Peer masterControl;
        private bool commissioning;
        private uint driveFunction;
        private uint nextHandle = 1;
        private byte nextSequence;

        public static StandInDrive Load(string dataFile)
        {
            StandInDrive drive = new StandInDrive();
            foreach (string line in File.ReadAllLines(dataFile))
            {
                string[] f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 2 || f[0].StartsWith('#'))
                    continue;
                string beside = f.Length > 2 ? Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), f[2]) : null;
                switch (f[0])
                {
                    case "login": drive.LoginRequired = f[1] == "on"; break;
                    case "legitimation": drive.LegitimationRequired = f[1] == "on"; break;
                    case "user": drive.Users[f[1]] = f[2]; break;
                    case "group": drive.Groups[GroupName(f[1])] = File.ReadAllBytes(beside); break;
                    case "file": drive.Files[f[1]] = File.ReadAllBytes(beside); break;
                    case "activate": drive.GroupOfFile[GroupName(f[1])] = GroupName(f[2]); break;
                    case "param":
                        drive.seed[ushort.Parse(f[1])] = new DriveParameter((ushort)Array.IndexOf(TypeNames, f[2]),
                            f.Skip(3).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray());
                        break;
                }
            }
            drive.parameters = Clone(drive.seed);
            return drive;
        }

        /// <summary>
        /// A group name as written, or, written assembly:accessor, the name that this accessor of
        /// the assembly's string table gives; it is used, not read.
        /// </summary>
        private static string GroupName(string name)
        {
            string[] at = name.Split(':');
            return at.Length < 2 ? name : (string)Assembly.Load(at[0]).GetType("Resources.StringTable")
                .GetMethod(at[1], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }

        private StandInDrive()
        {
            // BasicDriveService
            Add(StringTable.GetString54(), (p, a) => Text(Backup()));                        // ReadBackup
            Add(StringTable.GetString55(), (p, a) => Text(PartialUpload(TextOf(a, 1))));     // SendStrings: partial upload of groups
            Add(StringTable.GetString57(), (p, a) => PartialDownload(TextOf(a, 1)));         // PartialDownload
            Add(StringTable.GetString58(), (p, a) => Text(FileFolder));                      // ReadInfoString
            Add(StringTable.GetString59(), (p, a) => Done(driveFunction = a[1]));            // CMI_DRV_START
            Add(StringTable.GetString60(), (p, a) => commissioning ? null : Done(commissioning = true));          // GetCommissioningControl
            Add(StringTable.GetString61(), (p, a) => Done(commissioning = false));           // ReleaseCommissioningControl
            Add(StringTable.GetString62(), (p, a) => Done(commissioning = false));           // AbortCommssioningControl
            Add(StringTable.GetString63(), (p, a) => Restore(TextOf(a, 1)));                 // RestartFromDriveFile
            Add(StringTable.GetString64(), (p, a) => masterControl == null || masterControl == p ? Done(masterControl = p) : null); // GetMasterControl
            Add(StringTable.GetString65(), (p, a) => masterControl == p ? Done(masterControl = null) : null);                    // ReleaseMasterControl
            Add(StringTable.GetString66(), (p, a) => new List<uint> { (driveData[(a[1], a[2], a[3])] = a[4]) });                    // SetDriveData
            Add(StringTable.GetString67(), (p, a) => Done(parameters = Clone(seed)));        // FactoryReset
            Add(StringTable.GetString68(), (p, a) => Done(saved = Clone(parameters)));       // SaveAllParameters
            Add(StringTable.GetString69(), (p, a) => Text(DeviceInfoPath));                  // ReadProductName: the device information file
            Add(StringTable.GetString70(), (p, a) => Done(() => Array.Fill(parameters.TryGetValue(945, out DriveParameter faults) ? faults.Values : new double[0], 0))); // AcknowledgeFaults
            // BicoService: sink 3 words, source 3 words, spare (value) 2 words
            Add(StringTable.GetString71(), (p, a) => a.Count == 8 ? Done(bico[Key(a)] = a.Skip(3).ToArray()) : null);           // SetBico
            Add(StringTable.GetString72(), (p, a) => Answered(a.Take(3)).Concat(Answered(bico[Key(a)].Take(3))).Append(0u).Concat(bico[Key(a)].Skip(3)).ToList()); // GetBico
            // FkgService
            Add(StringTable.GetString74(), (p, a) => Text(FkgFolder));                       // ReadConfigFileName
            Add(StringTable.GetString75(), (p, a) => Text(generators[a[0]].ConfigPath));     // ReadConfigName
            Add(StringTable.GetString76(), (p, a) => NewRecording(generators, TextOf(a, 0)));// SendConfigFileData
            Add(StringTable.GetString77(), (p, a) => new List<uint> { generators[a[0]].Status }); // GetState
            Add(StringTable.GetString78(), (p, a) => Done(generators[a[0]].Status = 1));     // Start
            Add(StringTable.GetString79(), (p, a) => Done(generators[a[0]].Status = 0));     // Stop
            Add(StringTable.GetString80(), (p, a) => Done(generators[a[0]].Status = 0));     // Reset
            Add(StringTable.GetString81(), (p, a) => generators.Keys.Prepend(0u).ToList());  // GetHandles
            // TraceService
            Add(StringTable.GetString83(), (p, a) => NewRecording(traces, TextOf(a, 0)));    // SendConfigFile
            Add(StringTable.GetString84(), (p, a) => Text(traces[a[0]].ConfigPath));         // GetConfigName
            Add(StringTable.GetString85(), (p, a) => traces.Keys.Prepend(0u).ToList());      // GetHandles
            Add(StringTable.GetString86(), (p, a) => Text(TraceFolder));                     // GetDirectory
            Add(StringTable.GetString87(), (p, a) => new List<uint> { 0, traces[a[0]].Records > 0 ? 1u : 0u }.Take(traces[a[0]].Records > 0 ? 2 : 1).ToList()); // GetDataIDS
            Add(StringTable.GetString88(), (p, a) => Done(() => (a[0] == 0 ? traces.Values.ToList() : new List<Recording> { traces[a[0]] }).ForEach(t => t.Status = 0))); // Reset
            Add(StringTable.GetString89(), (p, a) => Done(traces[a[0]].Start()));            // Start
            Add(StringTable.GetString90(), (p, a) => Done(Record(a[0], traces[a[0]].Status == 3))); // Stop
            Add(StringTable.GetString91(), (p, a) => new List<uint> { traces[a[0]].Status, traces[a[0]].Records }); // GetState
            Add(StringTable.GetString92(), (p, a) => traces[a[0]].Records > 0 ? Text(DataPath(a[0])) : null);       // GetDataV1
            Add(StringTable.GetString93(), (p, a) => traces[a[0]].Records > 0 ? Text(DataPath(a[0])) : null);       // GetDataFileName
            Add(StringTable.GetString94(), (p, a) => new List<uint> { 0, BitConverter.SingleToUInt32Bits(FastestCycleTime) }); // GetFastestCycleTime
        }

        private void Add(string command, Func<Peer, List<uint>, List<uint>> answer)
        {
            commands.Add(OpCodeResolver.ResolveOpCode(command), answer);
        }

        private static List<uint> Done(object change) => new List<uint>();

        private static List<uint> Done(Action change)
        {
            change();
            return new List<uint>();
        }

        private static List<uint> Text(string text) => text == null ? null : AsciiPacking.ToWords(text);

        private static string TextOf(List<uint> words, int skip) => AsciiPacking.FromWords(words.Skip(skip).ToList());

        private static string Key(List<uint> words) => string.Join(",", words.Take(3));

        /// <summary>
        /// A BICO parameter as the drive answers it: its header word (type, inversion flag, inversion
        /// bits from the top down in a request) holds inversion bits, flag and type from the top down.
        /// </summary>
        private static IEnumerable<uint> Answered(IEnumerable<uint> words) => words.Select((w, i) => i > 0 ? w : (w & 0xFF) << 24 | (w >> 16 & 0xFF) << 8 | w >> 24);

        private static string DataPath(uint handle) => TraceFolder + "data" + handle + ".zip";

        private static Dictionary<ushort, DriveParameter> Clone(Dictionary<ushort, DriveParameter> from)
        {
            return from.ToDictionary(p => p.Key, p => new DriveParameter(p.Value.Type, (double[])p.Value.Values.Clone()));
        }

        /// <summary>Answers one request of the session layer: header, then the channel's payload.</summary>
        private byte[] Answer(Peer peer, byte[] request)
        {
            foreach (KeyValuePair<uint, Recording> trace in traces.Where(t => t.Value.Status == 3 && DateTime.UtcNow - t.Value.Started >= RecordTime).ToList())
                Record(trace.Key, true);
            if (request.Length < 12 || request[0] != 0x33)
                return new byte[0];
            byte channel = request[3];
            int start = 12 + BitConverter.ToUInt16(request, 8);
            BinaryReader r = new BinaryReader(new MemoryStream(request, start, Math.Min(BitConverter.ToUInt16(request, 10), request.Length - start)));
            MemoryStream payload = new MemoryStream();
            BinaryWriter w = new BinaryWriter(payload);
            ushort status;
            try
            {
                status = channel != 0x20 && LoginRequired && !peer.LoggedIn ? AccessDenied : channel switch
                {
                    0x20 => Session(peer, r, w),
                    0x30 => Parameters(r, w),
                    0x40 => Command(peer, r, w),
                    0x50 => Transfer(r, w),
                    _ => BadRequest,
                };
            }
            catch (EndOfStreamException)
            {
                status = BadRequest;
            }
            byte[] response = new byte[12 + (status == 0 ? payload.Length : 0)];
            response[0] = 0x33;
            response[1] = request[1];
            response[2] = 2;
            response[3] = channel;
            BitConverter.GetBytes(status).CopyTo(response, 10);
            if (status == 0)
                payload.ToArray().CopyTo(response, 12);
            return response;
        }

        private static string ReadText(BinaryReader r) => Encoding.UTF8.GetString(r.ReadBytes(r.ReadUInt16()));

        /// <summary>Login (2), state probe and session close (3), password change (4).</summary>
        private ushort Session(Peer peer, BinaryReader r, BinaryWriter w)
        {
            ushort service = r.ReadUInt16();
            r.ReadUInt16();
            if (service == 2)
            {
                string user = ReadText(r);
                if (Users.TryGetValue(user, out string password) && password == ReadText(r))
                {
                    peer.LoggedIn = true;
                    peer.Token = RandomNumberGenerator.GetBytes(8);
                    w.Write((ushort)2); w.Write((ushort)1); w.Write((ushort)peer.Token.Length); w.Write(peer.Token);
                }
                else
                {
                    w.Write((ushort)0xF002); w.Write((ushort)0); w.Write(AccessDenied);
                }
            }
            else if (service == 3)
            {
                byte[] token = r.ReadBytes(r.ReadUInt16());
                bool probe = token.Length == 0;
                bool ok = probe ? !LoginRequired || peer.LoggedIn : peer.Token != null && token.SequenceEqual(peer.Token);
                if (ok && !probe)
                {
                    peer.LoggedIn = false;
                    peer.Token = null;
                }
                if (ok)
                    w.Write((ushort)3);
                else
                {
                    w.Write((ushort)0xF003); w.Write((ushort)0); w.Write(probe ? LoginRequiredCode : AccessDenied);
                }
            }
            else if (service == 4)
            {
                string user = ReadText(r);
                if (Users.TryGetValue(user, out string password) && password == ReadText(r))
                {
                    Users[user] = ReadText(r);
                    w.Write((ushort)4);
                }
                else
                {
                    w.Write((ushort)0xF004); w.Write((ushort)0); w.Write(AccessDenied);
                }
            }
            else
                return BadRequest;
            return 0;
        }

        /// <summary>Read (service 1: runs of consecutive indices) or write (service 2: single values).</summary>
        private ushort Parameters(BinaryReader r, BinaryWriter w)
        {
            ushort service = r.ReadUInt16();
            ushort count = r.ReadUInt16();
            w.Write(service);
            w.Write(count);
            for (int i = 0; i < count; i++)
            {
                ushort number = r.ReadUInt16(), index = r.ReadUInt16(), third = r.ReadUInt16(), fourth = r.ReadUInt16();
                bool known = parameters.TryGetValue(number, out DriveParameter p);
                if (service == 1)
                {
                    ushort runLength = third;
                    int error = !known ? NoSuchParameter : index + runLength > p.Values.Length ? InvalidIndex : -1;
                    if (error >= 0)
                    {
                        w.Write((ushort)0xFFFF); w.Write((ushort)0); w.Write((ushort)error); w.Write(number);
                        continue;
                    }
                    w.Write(p.Type);
                    w.Write(runLength);
                    for (int k = 0; k < runLength; k++)
                        w.Write(Encode(p.Type, p.Values[index + k]));
                    if (w.BaseStream.Length % 2 != 0)
                        w.Write((byte)0);
                }
                else if (service == 2)
                {
                    ushort wireType = third;
                    byte[] value = r.ReadBytes(fourth);
                    if (fourth % 2 != 0)
                        r.ReadByte();
                    int error = !known ? NoSuchParameter : index >= p.Values.Length ? InvalidIndex : wireType != p.Type ? WrongType : -1;
                    if (error < 0)
                        p.Values[index] = Decode(wireType, value);
                    w.Write(error < 0 ? (ushort)0 : (ushort)0xFFFF);
                    if (error >= 0)
                        w.Write((ushort)error);
                }
                else
                    return BadRequest;
            }
            return 0;
        }

        private static byte[] Encode(ushort type, double v) => type switch
        {
            1 => new[] { (byte)v },
            2 => new[] { (byte)(sbyte)v },
            3 => BitConverter.GetBytes((ushort)v),
            4 => BitConverter.GetBytes((short)v),
            5 => BitConverter.GetBytes((uint)v),
            6 => BitConverter.GetBytes((int)v),
            7 => BitConverter.GetBytes((float)v),
            _ => BitConverter.GetBytes(v),
        };

        private static double Decode(ushort type, byte[] b) => type switch
        {
            1 => b[0],
            2 => (sbyte)b[0],
            3 => BitConverter.ToUInt16(b),
            4 => BitConverter.ToInt16(b),
            5 => BitConverter.ToUInt32(b),
            6 => BitConverter.ToInt32(b),
            7 => BitConverter.ToSingle(b),
            _ => BitConverter.ToDouble(b),
        };

        /// <summary>A drive command: 0x1000 opens a channel and gives its sequence number; the others by their code.</summary>
        private ushort Command(Peer peer, BinaryReader r, BinaryWriter w)
        {
            ushort code = r.ReadUInt16();
            uint address = r.ReadUInt32();
            byte sequence = r.ReadByte(), depth = r.ReadByte();
            List<uint> args = Enumerable.Range(0, r.ReadUInt16() / 4).Select(i => r.ReadUInt32()).ToList();
            List<uint> words = new List<uint>();
            byte kind = 3;
            if (code == 0x1000)
                sequence = nextSequence = (byte)(nextSequence % 255 + 1);
            else if (!commands.TryGetValue(code, out Func<Peer, List<uint>, List<uint>> answer))
            {
                kind = 0xFF;
                words.Add(UnknownCommand);
            }
            else
            {
                try
                {
                    words = answer(peer, args);
                }
                catch (Exception e) when (e is KeyNotFoundException || e is ArgumentException || e is InvalidOperationException || e is System.Xml.XmlException || e is FormatException)
                {
                    words = null;
                }
                if (words == null)
                {
                    kind = 0xFF;
                    words = new List<uint> { CommandFailed };
                }
            }
            w.Write(code); w.Write(address); w.Write(kind); w.Write((byte)100); w.Write(sequence); w.Write(depth);
            w.Write((ushort)(words.Count * 4));
            words.ForEach(w.Write);
            return 0;
        }

        /// <summary>File blocks: 1 writes (offset 0 starts the file, later blocks append), 2 reads.</summary>
        private ushort Transfer(BinaryReader r, BinaryWriter w)
        {
            ushort operation = r.ReadUInt16();
            uint offset = r.ReadUInt32();
            string path = ReadText(r);
            ushort count = r.ReadUInt16();
            bool exists = Files.TryGetValue(path, out byte[] file);
            if (operation == 1)
            {
                byte[] block = r.ReadBytes(count);
                if (offset != 0 && (!exists || file.Length != offset))
                    return NoSuchFile;
                Files[path] = file = offset == 0 ? block : file.Concat(block).ToArray();
                w.Write((uint)file.Length); w.Write((ushort)0);
                return 0;
            }
            if (!exists)
                return NoSuchFile;
            int length = (int)Math.Min(count, Math.Max(0, file.Length - offset));
            w.Write((uint)file.Length); w.Write((ushort)length); w.Write(file, (int)Math.Min(offset, file.Length), length);
            return 0;
        }

        /// <summary>The legitimation of the session library: a user of the list with its password.</summary>
        private bool Legitimate(byte[] body)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(body));
            return Users.TryGetValue(ReadText(r), out string password) && password == ReadText(r);
        }

        /// <summary>The groups, in one document, as a file; null when the drive lacks one.</summary>
        private string PartialUpload(string groupList)
        {
            List<string> names = groupList.Split(StringTable.GetString56()).ToList();
            if (names.Any(n => !Groups.ContainsKey(n)))
                return null;
            byte[] document = Groups[names[0]];
            if (names.Count > 1)
            {
                XDocument merged = Document(document);
                names.Skip(1).ToList().ForEach(n => merged.Root.Add(Document(Groups[n]).Root.Elements()));
                document = Encoding.UTF8.GetBytes(merged.ToString());
            }
            string path = "/upload/" + string.Join("_", names) + ".acx";
            Files[path] = document;
            return path;
        }

        private static XDocument Document(byte[] content)
        {
            Stream stream = new MemoryStream(content);
            return XDocument.Load(content.Length > 1 && content[0] == 0x1F && content[1] == 0x8B ? new GZipStream(stream, CompressionMode.Decompress) : stream);
        }

        /// <summary>A file of the drive becomes the group its name names, or the group given for it.</summary>
        private List<uint> PartialDownload(string path)
        {
            Groups[GroupOfFile.TryGetValue(Path.GetFileName(path), out string group) ? group : Path.GetFileNameWithoutExtension(path)] = Files[path];
            return new List<uint>();
        }

        private string Backup()
        {
            XElement backup = new XElement("DriveBackup", parameters.OrderBy(p => p.Key).Select(p => new XElement("Parameter",
                new XAttribute("Number", p.Key), new XAttribute("Type", p.Value.Type),
                string.Join(" ", p.Value.Values.Select(v => v.ToString("R", CultureInfo.InvariantCulture))))));
            Files[BackupPath] = Encoding.UTF8.GetBytes(backup.ToString());
            return BackupPath;
        }

        private List<uint> Restore(string path)
        {
            foreach (XElement p in Document(Files[path]).Root.Elements("Parameter"))
            {
                parameters[(ushort)(int)p.Attribute("Number")] = new DriveParameter((ushort)(int)p.Attribute("Type"),
                    p.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray());
            }
            return new List<uint>();
        }

        private List<uint> NewRecording(Dictionary<uint, Recording> recordings, string configPath)
        {
            if (!Files.ContainsKey(configPath))
                return null;
            Recording recording = new Recording { ConfigPath = configPath };
            if (recordings == traces && !recording.Configure(Files[configPath]))
                return null;
            recordings[nextHandle] = recording;
            return new List<uint> { nextHandle++ };
        }

        /// <summary>
        /// Ends a recording: the trace data file, a zip, holds an ACX document with one RECORDER per
        /// configured signal, and the drive's trace counter (p7878[18]) rises.
        /// </summary>
        private bool Record(uint handle, bool running)
        {
            if (!running)
                return false;
            Recording trace = traces[handle];
            trace.Status = 4;
            trace.Records++;
            XElement data = new XElement("TRACE", trace.Signals.Select(point => Recorder(point, trace.Samples)));
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (Stream entry = archive.CreateEntry("data" + handle + ".acx").Open())
                data.Save(entry);
            Files[DataPath(handle)] = zip.ToArray();
            if (parameters.TryGetValue(7878, out DriveParameter counter) && counter.Values.Length > 18)
                counter.Values[18]++;
            return true;
        }

        /// <summary>
        /// A signal's ID, then its samples: the value of the parameter and index that it names, taken
        /// now; a signal that names no parameter of the drive gets none.
        /// </summary>
        private XElement Recorder(ITraceDataPoint point, uint samples)
        {
            double[] values = point is TDPUserParameter p && parameters.TryGetValue(p.Number, out DriveParameter parameter) && p.Index < parameter.Values.Length
                ? Enumerable.Repeat(parameter.Values[p.Index], (int)samples).ToArray() : new double[0];
            return new XElement("RECORDER", new XElement("ID", point.ToXML().Element("ID")?.Value), new XElement("ARRAYLENGTH", values.Length),
                values.Select(v => new XElement("VALUE", v.ToString("R", CultureInfo.InvariantCulture))));
        }

        private sealed class DriveParameter
        {
            internal DriveParameter(ushort type, double[] values)
            {
                Type = type;
                Values = values;
            }

            internal readonly ushort Type;
            internal readonly double[] Values;
        }

        /// <summary>A trace or function generator: its configuration file and state (trace: 3 recording, 4 recorded).</summary>
        private sealed class Recording
        {
            internal string ConfigPath;
            internal List<ITraceDataPoint> Signals;
            internal uint Samples;
            internal uint Status;
            internal uint Records;
            internal DateTime Started;

            /// <summary>
            /// Reads a trace configuration as 001's writer saves it: the points of its signal group,
            /// and the sample count of its type group (the other groups' readers keep one sample).
            /// A file without a signal group is no trace configuration.
            /// </summary>
            internal bool Configure(byte[] file)
            {
                XElement root, signal;
                try
                {
                    root = Document(file).Root;
                }
                catch (XmlException)
                {
                    return false;
                }
                if ((signal = root.Element("Signal")) == null)
                    return false;
                Signals = TRCGroupSignal.FromXElement(signal, true).TraceDataList;
                Samples = Math.Max(1, root.Elements().Where(e => e != signal).Select(e => TRCGroupType.FromXElement(e).SAMPLE_COUNT).DefaultIfEmpty(1u).Max());
                return true;
            }

            internal bool Start()
            {
                Status = 3;
                Started = DateTime.UtcNow;
                return true;
            }
        }
    }
}
