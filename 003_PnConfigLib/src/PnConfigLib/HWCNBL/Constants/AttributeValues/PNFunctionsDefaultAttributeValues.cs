namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// What an interface supports where its description names nothing: the send clock factors
    /// of RT (250 us to 4 ms in units of 31.25 us) and the reduction ratios, powers of two up to
    /// 512 for RT classes 1 and 2 and up to 16 for RT class 3, none of the others.
    /// </summary>
    internal static class PNFunctionsDefaultAttributeValues
    {
        internal static readonly int[] DefaultPnRTSupportedSendClockFactors = { 8, 16, 32, 64, 128 };

        internal static readonly int[] DefaultPnSuppRRPow12 = { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512 };

        internal static readonly int[] DefaultPnSuppRRPow3 = { 1, 2, 4, 8, 16 };

        internal static readonly int[] DefaultPnSuppRRNonPow12 = new int[0];

        internal static readonly int[] DefaultPnSuppRRNonPow3 = new int[0];
    }
}
