namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// RTSync is 3, which equals RTA | RTC, but this enum is not declared as Flags.
    /// </summary>
    public enum PnIrtSupportedSyncProtocols
    {
        None = 0,
        RTA = 1,
        RTC = 2,
        RTSync = 3,
        // the names the GSDML import uses
        SYNCIRT1 = RTA,
        SYNCIRT2 = RTC,
        SYNCPTCP = RTSync
    }
}
