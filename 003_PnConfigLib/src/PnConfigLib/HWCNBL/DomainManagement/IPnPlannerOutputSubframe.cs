namespace PnConfigLib.HWCNBL.DomainManagement
{
    /// <summary>
    /// Defines the output data structure of the PN planner for subframes
    /// Please see also the documentation of struct PnPlannerFrameData in the PN planner
    /// </summary>
    public interface IPnPlannerOutputSubframe
    {
        /// <summary>
        /// Gets the subframe Id
        /// </summary>
        int SubframeId { get; }
        /// <summary>
        ///  Gets the length in bytes of the subframe
        /// </summary>
        int Length { get; }
        /// <summary>
        /// Bytes which are added to fit the minimum Ethernet length for an Ethernet frame
        /// </summary>
        int Padding { get; }
        /// <summary>
        /// Gets the message it of the subframe - always zero in case of IO data
        /// </summary>
        int MsgId { get; }

        /// <summary>
        /// Gets the subframe length
        /// </summary>
        int SFLength { get;  }
    }
}
