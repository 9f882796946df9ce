using System.Collections;

namespace PnConfigLib.HWCNBL.DomainManagement
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines the output data structure of the PN planner for frames
    /// Please see also the documentation of struct PnPlannerFrameData in the PN planner
    /// </summary>
    public interface IPnPlannerOutputFrame
    {
        /// <summary>
        /// Frame was forced to a local period on IO controller
        /// </summary>
        int ControllerLocalPhase { get; }
        /// <summary>
        /// Reduction ratio was forced to 1 on IO controller
        /// </summary>
        int ControllerLocalReductionRatio { get; }
        /// <summary>
        /// Frame was forced to a local period on IO device
        /// </summary>   
        int DeviceLocalPhase { get; }
        /// <summary>
        /// Reduction ratio was forced to 1 on IO device
        /// </summary>  
        int DeviceLocalReductionRatio { get; }
        /// <summary>
        /// Ethernet type of the frame
        /// </summary>
        int EtherType { get; }
        /// <summary>
        /// Ethernet Frame ID
        /// </summary>
        int FrameID { get; }
        /// <summary>
        /// Sending offset for frame
        /// </summary>
        uint FrameSendOffset { get; }
        /// <summary>
        /// Optimizable length in Bytes (Padding removed; SF_CRC removed)
        /// </summary>
        int Length { get; }
        /// <summary>
        /// Indicates whether a port on the IO controller or IO device is local
        /// </summary>
        int Local { get; }
        /// <summary>
        /// Summand for actual sending offset; in case of multiple apis are 
        /// assigned to exactly one frame
        /// </summary>
        int MeaningFrameSendOffset { get; }
        /// <summary>
        /// Gets the original RT id which was determined by the user in UI
        /// </summary>
        int OriginalFrameID { get; }
        /// <summary>
        /// Bytes which are added to fit the minimum Ethernet length for an Ethernet frame
        /// </summary>
        int Padding { get; }
        /// <summary>
        /// STEP7 fixed assignment for RT classes 1 and 2
        /// </summary>
        int Phase { get; }
        /// <summary>
        /// Gets a list with ports of the communication module (CM) which are used by this frame.
        /// Indices of ports also matches the order on the CM
        /// </summary>
        IList<int> Ports { get; }
        /// <summary>
        /// Allowed Reduction Ratios
        /// </summary>
        IList<long> PossibleReductionRatios { get; }
        /// <summary>
        /// STEP7 fixed assignment for RT class 3
        /// </summary>
        int ReductionRatio { get; }
        /// <summary>
        /// Port receiving this frame
        /// </summary>
        int RxPort { get; }
        /// <summary>
        /// Sync frame
        /// </summary>
        int SyncFrame { get; }
        /// <summary>
        /// Indicates if the frame sould include a CRC16 or not
        /// </summary>
        bool SfCrc16 { get; set; }
        /// <summary>
        /// List with subframes of this frame
        /// </summary>
        IList<IPnPlannerOutputSubframe> Subframes { get; }        
    }
}
