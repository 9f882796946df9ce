namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// Startup mode a supplier I/O controller.
    /// NSU: normal startup
    /// ASU: accelerated startup
    /// ASUANDFSU: accelerated and fast startup
    /// </summary>
    public enum PnSuppControllerStartupMode
    {
        NSU = 0,
        ASU = 1,
        ASUANDFSU = 2
    }
}
