namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// Defines the different frame types from pn planner
    /// </summary>
    public enum PnPlannerFrameType
    {
        /// <summary>
        /// Values 0 to 5 are fixed. Do not reorder them, because the numbers identify the frame
        /// type.
        /// </summary>
        DeviceFrame = 0,
        SyncFrame = 1,
        StartupFrame = 2,
        IDeviceFrame = 3,
        CC_DXFrame = 4,
        SharedFrame = 5
    }
}
