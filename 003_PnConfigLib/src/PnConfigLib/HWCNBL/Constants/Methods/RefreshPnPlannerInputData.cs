/*
 * Public string constants for RefreshPnPlannerInputData: its Name plus three names, each spelled
 * exactly like its field. PnFrameDataList is the same string PrepareForPnPlanner uses.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    public static class RefreshPnPlannerInputData
    {
        public const string Name = "RefreshPnPlannerInputData";
        public const string IOController = "IOController";
        public const string PnFrameDataList = "PnFrameDataList";
        public const string CtrlSharedDeviceAssignmentSupp = "CtrlSharedDeviceAssignmentSupp";
    }
}
