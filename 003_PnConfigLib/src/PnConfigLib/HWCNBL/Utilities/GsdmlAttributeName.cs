namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// Names of attributes the GSDML import sets.
    /// </summary>
    internal static class GsdmlAttributeName
    {
        internal const string PnMrpSupported = "PnMrpSupported";
    }
}
