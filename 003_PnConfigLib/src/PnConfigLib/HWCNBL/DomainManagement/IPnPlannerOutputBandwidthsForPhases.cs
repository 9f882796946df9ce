namespace PnConfigLib.HWCNBL.DomainManagement
{
    /// <summary>
    /// Defines the structure of bandwidth for each phase
    /// </summary>
    public interface IPnPlannerOutputBandwidthsForPhases
    {
        /// <summary>
        /// Assigned bandwidth in bytes on input for this phase
        /// </summary>
        int InputBandwidth { get; }
        /// <summary>
        /// Assigned bandwidth in bytes on output for this phase
        /// </summary>
        int OutputBandwidth { get; }
        /// <summary>
        /// Phase
        /// </summary>
        int Phase { get; }
    }
}
