/*
 * String constants for PrepareForPnPlanner: its Name, FrameLengthColl and PnFrameDataList. The
 * last repeats RefreshPnPlannerInputData's string.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class PrepareForPnPlanner
    {
        public const string Name = "PrepareForPnPlanner";
        public const string FrameLengthColl = "FrameLengthColl";
        public const string PnFrameDataList = "PnFrameDataList";
    }
}
