namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// Values 1 to 5 follow each other. Keep them aligned with the numeric bandwidth-level codes
    /// they are exchanged as.
    /// </summary>
    public enum PnIrtBandwidthLevel // integer values see PNC constants PNC_BANDWIDTHLEVEL_...
    {
        None = 0,
        MaximumNRT = 1,
        MoreNRT,
        Fair,
        MoreIO,
        MaximumIO,
        // the highest level without expert mode, under the names the callers use
        MaximumPerformance = Fair,
        NetloadClassIII = Fair
    }
}
