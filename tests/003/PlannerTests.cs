using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.Utilities;
using Xunit;

namespace Tests003Planner
{
    [Collection("003 consistency log")]
    public class PlannerTests
    {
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
