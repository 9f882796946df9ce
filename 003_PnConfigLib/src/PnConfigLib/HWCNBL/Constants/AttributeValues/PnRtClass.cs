namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// Constants to identify the real time class of a PN domain or port
    /// </summary>
    public enum PnRtClass
    {
        /// <remarks>not another constant exists it (Rt + RtAndTop == NOT IRT)</remarks>
        Rt = 0,
        /// <summary>
        /// Implicitly numbered 1, with IrtTop 2 and Irt 3. Inserting a member before Irt renumbers
        /// it.
        /// </summary>
        IrtFlex,
        IrtTop,
        /// <remarks>Any kind of IRT (DfpType I-IV / Top+Flex / deprecated)</remarks>
        Irt,
    }
}
