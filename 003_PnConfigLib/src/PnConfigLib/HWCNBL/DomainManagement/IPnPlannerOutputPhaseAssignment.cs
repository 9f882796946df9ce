namespace PnConfigLib.HWCNBL.DomainManagement
{
    /// <summary>
    /// Defines the output for the phase color assignment
    /// </summary>
    public interface IPnPlannerOutputPhaseAssignment
    {
        /// <summary>
        /// Phase number
        /// </summary>
        int Phase { get; }
        /// <summary>
        /// Orange period begin (RX)
        /// </summary>
        int RX_OrangeBegin { get; }
        /// <summary>
        /// Reserved begin (RX)
        /// </summary>
        int RX_ReservedBegin { get; }
        /// <summary>
        /// Reserved end (RX)
        /// </summary>
        int RX_ReservedEnd { get; }
        /// <summary>
        /// Orange period begin (TX)
        /// </summary>
        int TX_OrangeBegin { get; }
        /// <summary>
        /// Reserved begin (TX)
        /// </summary>
        int TX_ReservedBegin { get; }
        /// <summary>
        /// Reserved end (TX)
        /// </summary>
        int TX_ReservedEnd { get; }
    }
}
