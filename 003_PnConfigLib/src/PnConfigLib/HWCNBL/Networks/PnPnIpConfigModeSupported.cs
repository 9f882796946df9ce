namespace PnConfigLib.HWCNBL.Networks.Ethernet
{
    /// <summary>
    /// Whether a device can get its IP suite (and name) by another path than the project; the
    /// device's PnPnIpConfigModeSupported attribute.
    /// </summary>
    internal enum PnPnIpConfigModeSupported
    {
        NotSupported = 0,
        Supported = 1
    }
}
