using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.Utilities;
using Xunit;

namespace Tests003Planner
{
    public class PlannerTests
    {
        // The planner's entry points as SyncDomainBusinessLogic declares them.
        [DllImport("PnPlanner.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "schedulePNData")]
        private static extern int schedulePNData(IntPtr inputXml, int inputLen, ref IntPtr ppOutputXml, ref uint ppOutputLen, ref IntPtr errorXml, ref uint errorLen);

        [DllImport("PnPlanner.dll", EntryPoint = "Cleanup")]
        private static extern int Cleanup();

        /// <summary>
        /// An input in the planner input writer's format: one controller, two devices at send
        /// clock factor 32, each sending one input frame of the given frame class; the first asks
        /// for automatic update time, the second for a fixed reduction ratio of 4.
        /// </summary>
        private static string Input(int frameClass)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><PnPlannerInput>"
                + "<Globals SendClockFactor=\"32\" ByteLengthFactor=\"80\" />"
                + "<Switches><Switch Name=\"PLC_1.PN-IO\" IOController=\"true\" SupportedSendClockFactors12=\"8 16 32 64 128\" />"
                + "<Switch Name=\"IO device_1.PN-IO\" IOController=\"false\" AssignedController=\"PLC_1.PN-IO\" />"
                + "<Switch Name=\"IO device_2.PN-IO\" IOController=\"false\" AssignedController=\"PLC_1.PN-IO\" /></Switches>"
                + "<Messages><Message MsgId=\"32768\" RedundantMsgId=\"32769\" Sender=\"IO device_1.PN-IO\" StationNo=\"1\" FrameClass=\"" + frameClass
                + "\" FrameDirection=\"0\" Length=\"12\" UpdateTimeMode=\"0\" Reduction=\"1\" Reductions=\"2 4 8 16\"><Receiver Name=\"PLC_1.PN-IO\" /></Message>"
                + "<Message MsgId=\"32770\" RedundantMsgId=\"32771\" Sender=\"IO device_2.PN-IO\" StationNo=\"2\" FrameClass=\"1\" FrameDirection=\"0\" Length=\"60\" UpdateTimeMode=\"2\" Reduction=\"4\" Reductions=\"1 2 4 8 16\">"
                + "<Receiver Name=\"PLC_1.PN-IO\" /></Message></Messages></PnPlannerInput>";
        }

        /// <summary>
        /// Calls the planner as SyncDomainBusinessLogic.ExecutePnPlanner does and gives back its
        /// output and error documents (the output null when it is empty).
        /// </summary>
        private static (XDocument Output, XDocument Errors) Schedule(string input)
        {
            byte[] inputData = Encoding.UTF8.GetBytes(input);
            IntPtr ptrInput = Marshal.AllocHGlobal(inputData.Length);
            try
            {
                Marshal.Copy(inputData, 0, ptrInput, inputData.Length);
                uint outputLength = 0, errorLength = 0;
                IntPtr ptrError = IntPtr.Zero, ptrOutput = IntPtr.Zero;
                schedulePNData(ptrInput, inputData.Length, ref ptrOutput, ref outputLength, ref ptrError, ref errorLength);
                byte[] errorData = new byte[errorLength], outputData = new byte[outputLength];
                Marshal.Copy(ptrError, errorData, 0, (int)errorLength);
                Marshal.Copy(ptrOutput, outputData, 0, (int)outputLength);
                Cleanup();
                return (outputLength == 0 ? null : XDocument.Parse(Encoding.UTF8.GetString(outputData)), XDocument.Parse(Encoding.UTF8.GetString(errorData)));
            }
            finally
            {
                Marshal.FreeHGlobal(ptrInput);
            }
        }

        /// <summary>
        /// Real-time frames get RT frame ids, the domain's send clock factor, the smallest allowed
        /// reduction ratio (automatic) or the one asked for (fixed), a phase within it, and the
        /// data padded to 40 bytes; the controller gets its bandwidth and send clock factors.
        /// </summary>
        [Fact]
        public void PlannerStandInPlansRealTimeFrames()
        {
            (XDocument output, XDocument errors) = Schedule(Input(1));
            Assert.Empty(errors.Descendants("Log"));
            var frames = output.Descendants("Frame").ToDictionary(f => (int)f.Attribute("InputMsgId"));
            Assert.Equal(new[] { 0xC000, 0xC001 }, frames.Values.Select(f => (int)f.Attribute("FrameId")));
            Assert.All(frames.Values, f => Assert.Equal(32, (int)f.Attribute("SendclockFactor")));
            Assert.Equal(2, (int)frames[32768].Attribute("DeviceLocalReductionRatio"));
            Assert.Equal(4, (int)frames[32770].Attribute("ControllerLocalReductionRatio"));
            Assert.Equal("2 4 8 16", (string)frames[32768].Attribute("PossibleReductionRatios"));
            // The second frame avoids the cycles the first one is sent in.
            Assert.Equal(1, (int)frames[32768].Attribute("ControllerLocalPhase"));
            Assert.Equal(2, (int)frames[32770].Attribute("DeviceLocalPhase"));
            Assert.Equal(40, (int)frames[32768].Attribute("Length"));
            Assert.Equal(28, (int)frames[32768].Attribute("Padding"));
            Assert.Equal(0, (int)frames[32770].Attribute("Padding"));
            XElement controller = output.Descendants("Controller").Single();
            Assert.Equal("PLC_1.PN-IO", (string)controller.Attribute("ControllerName"));
            Assert.Equal((60 + 38) * 80, (int)controller.Attribute("RTBandwidth"));
            Assert.Equal("8 16 32 64 128", (string)controller.Attribute("PossibleSendclockFactors"));
            Assert.Equal(32, ((string)output.Descendants("OutputFingerprint").Single().Attribute("Value")).Length);
        }

        /// <summary>
        /// An isochronous (IRT, class 3) frame is not planned: the error document says so for its
        /// frame and station, and there is no output.
        /// </summary>
        [Fact]
        public void PlannerStandInRefusesIsochronousFrames()
        {
            (XDocument output, XDocument errors) = Schedule(Input(3));
            Assert.Null(output);
            XElement log = errors.Descendants("Log").Single();
            Assert.Equal("Error", (string)log.Element("Type"));
            Assert.Contains("not supported", (string)log.Element("Message"));
            Assert.Equal("32768", (string)log.Element("AdditionalInfo").Attribute("FrameID"));
            Assert.Equal("1", (string)log.Element("AdditionalInfo").Attribute("StationNo"));
        }

        /// <summary>
        /// The sync domain's UUID hash goes through the advapi32 stand-in: the text
        /// GetSyncDomainUuid hashes for a 1 ms send clock and the domain's name gives the same 16
        /// bytes each time, the MD5 of its ASCII text; another name another value.
        /// </summary>
        [Fact]
        public void Md5OfASyncDomainNameComesFromTheStandInAndIsStable()
        {
            const string Text = "001000960326Sync-Domain_1";
            Assert.True(MD5Encryptor.Encrypt(Text, out byte[] first));
            Assert.True(MD5Encryptor.Encrypt(Text, out byte[] second));
            Assert.Equal(MD5.HashData(Encoding.ASCII.GetBytes(Text)), first);
            Assert.Equal(first, second);
            Assert.True(MD5Encryptor.Encrypt("001000960326Sync-Domain_2", out byte[] other));
            Assert.NotEqual(first, other);
        }

        /// <summary>
        /// The PDIR records built from the planner's results have the bytes of their block
        /// layouts: a subframe data record with one DFP frame of two subframes, and a frame of
        /// the frame data, padded to four bytes.
        /// </summary>
        [Fact]
        public void PdirRecordsHaveTheirBlockLayouts()
        {
            SubframeBlock block = new SubframeBlock { FrameID = 0x0100 };
            block.Properties.DistributedWatchDogFactor = 3;
            block.Properties.RestartFactorForDistributedWD = 10;
            block.Properties.DFPMode = 2;
            block.Properties.DFPType = 1;
            block.Properties.SFCRC16 = 1;
            block.AddSubframeData(new SubframeData { Position = 1, DataLength = 8 });
            block.AddSubframeData(new SubframeData { Position = 2, DataLength = 12 });
            PdirSubframeData subframeData = new PdirSubframeData();
            subframeData.AddSubframeBlock(block);
            Assert.Equal(
                new byte[] { 0x02, 0x2A, 0x00, 0x18, 0x01, 0x00, 0x00, 0x01, 0x02, 0x2B, 0x00, 0x10, 0x01, 0x00, 0x01, 0x00, 0x50, 0x02, 0x0A, 0x03, 0x00, 0x00, 0x08, 0x01, 0x00, 0x00, 0x0C, 0x02 },
                subframeData.ToByteArray);

            PdIrFrameDataMain frame = new PdIrFrameDataMain { FrameSendOffset = 0x1000, DataLength = 40, ReductionRatio = 1, Phase = 1, FrameID = 0x0100, EtherType = 0x88C2, SyncFrame = 1, NumTxPortGroups = 1 };
            PdIrFrameTxPortGroups group = new PdIrFrameTxPortGroups { Local = 1 };
            group.SetPorts(new System.Collections.Generic.List<int> { 1, 2 });
            frame.AddPortData(group);
            Assert.Equal(
                new byte[] { 0x00, 0x00, 0x10, 0x00, 0x00, 0x28, 0x00, 0x01, 0x00, 0x01, 0x01, 0x00, 0x88, 0xC2, 0x00, 0x01, 0x01, 0x07, 0x00, 0x00 },
                frame.ToByteArray);
        }
    }
}
