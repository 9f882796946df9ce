namespace PnConfigLib.HWCNBL.DomainManagement
{

    /// <summary>
    /// Defines the output for the begin/end of colors
    /// </summary>
    public interface IPnPlannerOutputBeginEndAssignment
    {

        /// <summary>
        /// Orange period begin (RX)
        /// </summary>
        uint RX_OrangePeriodBegin { get; }
        /// <summary>
        /// Red/Orange period end (RX)
        /// </summary>
        uint RX_RedOrangePeriodEnd { get; }
        /// <summary>
        /// Red period begin (RX)
        /// </summary>
        uint RX_RedPeriodBegin { get; }

        /// <summary>
        /// Orange period begin (TX)
        /// </summary>
        uint TX_OrangePeriodBegin { get; }
        /// <summary>
        /// Red/Orange period end (TX)
        /// </summary>
        uint TX_RedOrangePeriodEnd { get; }
        /// <summary>
        /// Red period begin (TX)
        /// </summary>
        uint TX_RedPeriodBegin { get; }
    }
}
