/*
 * Drives the session layer of the drive connection through IOmsManager and IConnection, with every
 * test talking to a StandInDrive loaded from drive-data.txt and started on a loopback port. xUnit
 * builds a new class instance for each test, so each test gets its own drive: the constructor
 * starts it and Dispose stops it. Tests first set up the drive's login flags, groups or stored
 * password, then connect, call one service (basic, BICO, application or trace), and check the
 * returned values or the drive's stored state. Most tests end with IOmsManager.DisposeConnection,
 * and one of them checks how a connection behaves after that call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using DriveStandIn;
using Siemens.ES.CDParser.BICO;
using Siemens.ES.OmsPlus;
using Xunit;

namespace SessionLayerTests
{
    /// <summary>
    /// The drive session layer (007) through the program's own session manager and
    /// SessionConnection, against the stand-in drive on a free loopback port.
    /// </summary>
    public class SessionTests : IDisposable
    {
        /// <summary>
        /// Created per test instance, so flags, groups and password changes made by one test never
        /// reach another.
        /// </summary>
        private readonly StandInDrive drive = StandInDrive.Load(Path.Combine(AppContext.BaseDirectory, "drive-data.txt"));
        private readonly string address;

        public SessionTests()
        {
            // Start returns the port the drive listens on, and the host:port string is the address
            // form every Connect call in this class passes.
            address = "127.0.0.1:" + drive.Start();
        }

        public void Dispose()
        {
            drive.Dispose();
        }

        /// <summary>
        /// Default credentials match the drive's loaded user, and the assert fails the test at once
        /// when the connection is refused, so callers can use the returned connection without a
        /// null check.
        /// </summary>
        private IConnection Connect(string user = "admin", string password = "admin")
        {
            Tuple<CCICmdResult, IConnection> result = IOmsManager.Connect(address, user, password, "S7ONLINE");
            Assert.True(result.Item1.Succeeded);
            return result.Item2;
        }

        [Fact]
        public void LoginRefusesWrongPasswordAndAnonymousWhileUserManagementIsOn()
        {
            // A wrong password is expected to give AccessForbidden and no connection object at
            // all.
            Tuple<CCICmdResult, IConnection> wrong = IOmsManager.Connect(address, "admin", "nimda", "S7ONLINE");
            Assert.Equal(eCCIErrorType.AccessForbidden, wrong.Item1.ErrorType);
            Assert.Null(wrong.Item2);
            // With login required, empty credentials also give AccessForbidden, but the specific
            // error tells them apart from a wrong password:
            // E_ONLINE_AUTHENTICATION_PASSWORD_EMPTY.
            Tuple<CCICmdResult, IConnection> anonymous = IOmsManager.Connect(address, "", "", "S7ONLINE");
            Assert.Equal(eCCIErrorType.AccessForbidden, anonymous.Item1.ErrorType);
            Assert.Equal(eOnlineErrorType.E_ONLINE_AUTHENTICATION_PASSWORD_EMPTY, anonymous.Item1.SpecificCommandWriteError.ErrorType);

            IConnection connection = Connect();
            Assert.True(connection.IsConnected());
            Assert.True(connection.Reconnect().Succeeded);
            Assert.True(connection.BasicService.ReadParameter(1, 1082).Succeeded);
            // The change is refused when the old password is wrong and accepted when it is right;
            // the next Connect with the new password proves the drive stored it.
            Assert.False(connection.BasicService.ChangePasswordAsync("admin", "nimda", "secret").Result.Succeeded);
            Assert.True(connection.BasicService.ChangePasswordAsync("admin", "admin", "secret").Result.Succeeded);
            IOmsManager.DisposeConnection(Connect("admin", "secret"));
            // The password is changed back because the Connect() on the last line of this test
            // uses the default credentials.
            Assert.True(connection.BasicService.ChangePasswordAsync("admin", "secret", "admin").Result.Succeeded);
            IOmsManager.DisposeConnection(connection);
            // After DisposeConnection the test expects reads to return E_INTERNAL_ERROR rather
            // than throw.
            Assert.False(connection.IsConnected());
            Assert.Equal(eOnlineErrorType.E_INTERNAL_ERROR, connection.BasicService.ReadParameter(1, 1082).OnlineError.ErrorType);

            // Turning LoginRequired off lets empty credentials connect, and parameter 1082 then
            // reads as 3000f from drive-data.txt.
            drive.LoginRequired = false;
            IConnection open = Connect("", "");
            Assert.Equal(3000f, open.BasicService.ReadParameter(1, 1082).Value);
            IOmsManager.DisposeConnection(open);
            // The test expects no drive on port 1, so Connect reports E_CONNECTION_ERROR in the
            // error type and does not throw.
            Assert.Equal(eCCIErrorType.E_CONNECTION_ERROR, IOmsManager.Connect("127.0.0.1:1", "", "", "S7ONLINE").Item1.ErrorType);
            // With LegitimationRequired on, a wrong password fails with
            // E_CONNECTION_LEGITIMIZATION_FAILED in place of AccessForbidden, while the default
            // credentials still connect.
            drive.LegitimationRequired = true;
            Assert.Equal(eOnlineErrorType.E_CONNECTION_LEGITIMIZATION_FAILED, IOmsManager.Connect(address, "admin", "nimda", "S7ONLINE").Item1.SpecificCommandWriteError.ErrorType);
            IOmsManager.DisposeConnection(Connect());
        }

        [Fact]
        public async System.Threading.Tasks.Task ParametersAreReadAndWrittenInBatchesEachWithItsOwnError()
        {
            IConnection connection = Connect();
            IBasicService basic = connection.BasicService;
            // Ten requests in one batch: indices 0 to 5 of 1001, then 31, 9990, 4242 and index 5
            // of 1082. Eight are expected to succeed (6 + 31 + 9990); 4242 and 1082[5] each carry
            // their own error.
            List<IParameter> reads = Enumerable.Range(0, 6).Select(i => IParameter.NewInstance(1001, (ushort)i)).ToList();
            reads.Add(IParameter.NewInstance(31, 0));
            reads.Add(IParameter.NewInstance(9990, 0));
            reads.Add(IParameter.NewInstance(4242, 0));
            reads.Add(IParameter.NewInstance(1082, 5));
            List<IParameterAccess> read = (await basic.ReadParameters(1, reads)).ToList();
            Assert.Equal(new object[] { 0f, 150f, 300f, 600f, 1500f, 3000f }, read.Where(a => a.ParameterDescription.ParameterNumber == 1001).Select(a => a.Value));
            // The request objects were created without a type, so this checks that the batch read
            // fills in AcxType on them.
            Assert.Equal(eAcxDataType.FLOAT, reads[0].AcxType);
            // Values come back in the drive's own types (sbyte for 31, double for 9990), not all
            // as float.
            Assert.Equal((sbyte)-5, read.Single(a => a.ParameterDescription.ParameterNumber == 31).Value);
            Assert.Equal(0.5, read.Single(a => a.ParameterDescription.ParameterNumber == 9990).Value);
            OnlineError missing = read.Single(a => a.ParameterDescription.ParameterNumber == 4242).OnlineError;
            // E_DRIVE_ERROR with type-specific code 0 for 4242, and code 3 for 1082[5], show that
            // each failed entry keeps its own error.
            Assert.Equal((eOnlineErrorType.E_DRIVE_ERROR, 0L), (missing.ErrorType, missing.TypeSpecificErroCode));
            Assert.Equal(3L, read.Single(a => a.ParameterDescription.ParameterNumber == 1082).OnlineError.TypeSpecificErroCode);
            Assert.Equal(8, read.Count(a => a.Succeeded));

            // One batch of four typed writes; the write to 2000 is expected to fail with code 5
            // while the other three still succeed, so a failed entry does not stop the batch.
            List<IParameterAccess> written = (await basic.WriteParameters(1, new[]
            {
                IParameterAccess.NewInstance(IParameter.NewInstance(1001, 2, eAcxDataType.FLOAT), 7.5f),
                IParameterAccess.NewInstance(IParameter.NewInstance(29110, 1, eAcxDataType.INTEGER16), (short)-3),
                IParameterAccess.NewInstance(IParameter.NewInstance(31, 0, eAcxDataType.INTEGER8), (sbyte)-7),
                IParameterAccess.NewInstance(IParameter.NewInstance(2000, 0, eAcxDataType.UNSIGNED32), 5u),
            })).ToList();
            Assert.Equal(new[] { true, true, true, false }, written.Select(a => a.Succeeded));
            Assert.Equal(5L, written[3].OnlineError.TypeSpecificErroCode);
            Assert.Equal(7.5f, basic.ReadParameter(1, 1001, 2).Value);
            Assert.Equal((short)-3, basic.ReadParameter(1, 29110, 1).Value);
            Assert.Equal((sbyte)-7, basic.ReadParameter(1, 31).Value);
            // Sets bit 2 of 8995[1]; the read back gives 4 (1 << 2), so no other bit of that index
            // was set before.
            Assert.True(basic.WriteParameterBit(1, IParameter.NewInstance(8995, 1, eAcxDataType.UNSIGNED16, 2), true));
            Assert.Equal((ushort)4, basic.ReadParameter(1, 8995, 1).Value);
            IOmsManager.DisposeConnection(connection);
        }

        [Fact]
        public void BicoConnectionIsReadBackAfterItIsSet()
        {
            IConnection connection = Connect();
            // Sink and source are built once and their CCI argument lists are reused, both for the
            // calls and to compare the read-back connection.
            List<uint> sink = IBicoParameter.NewBicoParameter(1, 2115, 1, 0, 3, 1, eBicoDataType.WORD).ToCCIArgument();
            List<uint> source = IBicoParameter.NewBicoParameter(1, 2201, 2, 0, 0, 0, eBicoDataType.WORD).ToCCIArgument();
            // No connection exists for the sink yet, so GetBico returns null.
            Assert.Null(connection.BicoService.GetBico(sink));
            Assert.True(connection.BicoService.SetBico(sink, source, new List<uint> { 0, 1 }));
            // The raw GetBico response is parsed back, so sink, source and the { 0, 1 } argument
            // of SetBico can all be compared with what was sent.
            IBicoConnection read = IBicoParser.NewInstance.FromCCIResponse(connection.BicoService.GetBico(sink));
            Assert.Equal(sink, read.Sink.ToCCIArgument());
            Assert.Equal(source, read.Source.ToCCIArgument());
            Assert.Equal(new List<uint> { 0, 1 }, read.SpareValueToCCI());
            IOmsManager.DisposeConnection(connection);
        }

        [Fact]
        public async System.Threading.Tasks.Task FileGoesToTheDriveAndComesBack()
        {
            IConnection connection = Connect();
            // 20000 bytes of i * 7 wrapped modulo 256 (i = 40 gives 280 - 256 = 24), so position
            // errors in the transfer change the content.
            byte[] content = Enumerable.Range(0, 20000).Select(i => (byte)(i * 7)).ToArray();
            // DownloadFile returns the drive-side path, which ends with the given name; that path
            // is the key for the upload.
            string path = connection.BasicService.DownloadFile(new MemoryStream(content), "test.bin");
            Assert.EndsWith("test.bin", path);
            MemoryStream back = new MemoryStream();
            Assert.True((await connection.BasicService.UploadFile(back, path)).Succeeded);
            Assert.Equal(content, back.ToArray());
            // Uploading from a path the drive does not hold is expected to fail, not return an
            // empty stream.
            Assert.False((await connection.BasicService.UploadFile(new MemoryStream(), path + ".none")).Succeeded);
            IOmsManager.DisposeConnection(connection);
        }

        [Fact]
        public void DataGroupsArePartlyUploadedAndActivated()
        {
            MemoryStream packed = new MemoryStream();
            // The GZipStream is disposed before packed is read, so the gzip data is complete;
            // leaveOpen true keeps packed usable after that.
            using (GZipStream zip = new GZipStream(packed, CompressionLevel.Fastest, true))
                zip.Write(Encoding.UTF8.GetBytes("<ACX><MOTOR><SPEED>3000</SPEED></MOTOR></ACX>"));
            drive.Groups["MOTOR"] = packed.ToArray();
            drive.Groups["TELEGRAM"] = Encoding.UTF8.GetBytes("<ACX><TELEGRAM>3</TELEGRAM></ACX>");
            IConnection connection = Connect();
            IApplicationService application = connection.ApplicationService;

            // A single compressed group comes back byte for byte as stored, flagged compressed,
            // with a file name of group plus ".acx".
            IOmsMemStream motor = application.PartialUpload(new List<string> { "MOTOR" });
            Assert.True(motor.IsCompressed());
            Assert.Equal(packed.ToArray(), motor.ToArray());
            Assert.Equal("MOTOR.acx", Path.GetFileName(motor.OriFilePath));
            // Asking for two groups gives readable text holding both contents, so the compressed
            // MOTOR data is unpacked when groups are combined.
            string both = Encoding.UTF8.GetString(application.PartialUpload(new List<string> { "MOTOR", "TELEGRAM" }).ToArray());
            Assert.Contains("<SPEED>3000</SPEED>", both);
            Assert.Contains("<TELEGRAM>3</TELEGRAM>", both);
            Assert.Null(application.PartialUpload(new List<string> { "PLC" }));

            // The group to replace comes from the file name MOTOR.acx, and the drive then holds
            // exactly the uncompressed bytes that were sent.
            Assert.True(application.ActivateCDGroup(new MemoryStream(Encoding.UTF8.GetBytes("<ACX><MOTOR/></ACX>")), "MOTOR.acx"));
            Assert.Equal("<ACX><MOTOR/></ACX>", Encoding.UTF8.GetString(drive.Groups["MOTOR"]));
            IOmsManager.DisposeConnection(connection);
        }
        [Fact]
        public void TraceRecordsAndItsDataComesBack()
        {
            IConnection connection = Connect();
            ITraceService trace = connection.TraceService;
            // One temporary file holds the trace configuration, the other receives the recorded
            // data.
            string config = Path.GetTempFileName(), data = Path.GetTempFileName();
            File.WriteAllText(config, "<TRACECONFIG><Signal><TRACED_DATA><ID>1</ID><NUMBER>1082</NUMBER></TRACED_DATA></Signal></TRACECONFIG>");
            (uint handle, CCICmdResult result) = trace.SetConfigWithLocalFile(config);
            Assert.True(result.Succeeded);
            // The new handle is the only one listed for TraceTypeAny.
            Assert.Equal(new List<uint> { handle }, trace.GetHandles(eTraceType.TraceTypeAny));
            // Upload before Start is expected to fail because nothing has been recorded yet.
            Assert.False(trace.UploadTraceDataToLocal(data, handle));
            Assert.True(trace.Start(handle));
            Assert.True(trace.WaitUntilTraceFinished(handle, 10));
            // After the wait, the state is CompletedTePa with a second value of 1.
            Assert.Equal((eTraceStatus.CompletedTePa, 1), trace.GetState(handle));
            Assert.True(trace.UploadTraceDataToLocal(data, handle));
            // The uploaded data is a zip archive whose first entry holds the recording text.
            using (ZipArchive zip = ZipFile.OpenRead(data))
                Assert.Contains("<RECORDER>", new StreamReader(zip.Entries[0].Open()).ReadToEnd());
            Assert.True(trace.Reset(handle));
            // Reset takes the handle back to TRACE_OFF_CONF_UNDEFINED.
            Assert.Equal(eTraceStatus.TRACE_OFF_CONF_UNDEFINED, trace.GetState(handle).status);
            IOmsManager.DisposeConnection(connection);
        }

        [Fact]
        public void BackupIsRestoredFromALocalFile()
        {
            IConnection connection = Connect();
            string backup = Path.GetTempFileName();
            // The backup is taken while 1082 still holds 3000, so the restore after writing 1234f
            // must bring 3000 back.
            Assert.True(connection.ApplicationService.BackupToLocal(backup));
            Assert.True(connection.BasicService.WriteParameter(1, IParameterAccess.NewInstance(IParameter.NewInstance(1082, 0, eAcxDataType.FLOAT), 1234f)));
            Assert.True(connection.ApplicationService.RestoreFromLocal(backup).Succeeded);
            Assert.Equal(3000f, connection.BasicService.ReadParameter(1, 1082).Value);
            IOmsManager.DisposeConnection(connection);
        }
    }
}
