/*
 * Describes one frame's scheduling data: identifiers, direction, class, data lengths, send clock,
 * reduction ratios, phases, watchdog and hold factors, and its position by slot and subslot.
 * Supported ratio and clock lists are read-only. The possible reduction ratios can only be
 * replaced as a whole through SetPossibleReductionRatios.
 */
using System.Collections.Generic;

namespace PnConfigLib.HWCNBL
{
  public interface IPnFrameData
  {
    /// <summary>
    /// The total length depends on the caller's choice of short preamble for RTC3, so the same
    /// frame can report two different totals.
    /// </summary>
    long GetTotalFrameLength(bool useShortPreambleForRTC3);
    IList<int> CoreIds { get; }
    int CoreId { get; }
    string Version { get; }
    /// <summary>
    /// FrameIdSet below is a separate flag, so whether an ID was assigned is not inferred from the
    /// value of FrameID.
    /// </summary>
    long FrameID { get; set; }
    long RedundantFrameID { get; set; }
    int StationNumber { get; set; }
    long FrameType { get; set; }
    byte FrameDirection { get; set; }
    long FrameClass { get; set; }
    long DataLength { get; set; }
    long SharedDataLength { get; set; }
    long DeviceLocalReductionRatio { get; set; }
    int ReductionGranularity { get; }
    long SendClockFactor { get; set; }
    long ControllerLocalReductionRatio { get; set; }
    long DeviceLocalPhase { get; set; }
    long ControllerLocalPhase { get; set; }
    long MinFrameIntervall { get; set; }
    uint NumberOfARs { get; set; }
    long Sequence { get; set; }
    bool HasNotAssignedSubmodule { get; set; }
    IList<long> SuppRRPow { get; }
    IList<long> SuppRRNonPow { get; }
    IList<long> SuppSendClockFactors { get; }
    byte UpdateTimeMode { get; set; }
    byte IoSyncRole { get; set; }
    bool HasUsingData { get; set; }
    int FrameMultiplier { get; set; }
    long DataHoldFactor { get; set; }
    long WatchdogFactor { get; set; }
    long FixedPhaseNumber { get; set; }
    int ProxyNumber { get; set; }
    int MinAutomaticUnsyncUpdateTime { get; }
    int GroupNo { get; set; }
    int IOCRReferenceNo { get; set; }
    int SlotNumber { get; set; }
    int SubSlotNumber { get; set; }
    IList<long> PossibleReductionRatios { get; }
    /// <summary>
    /// This is the only write path for PossibleReductionRatios, since that property has no setter.
    /// </summary>
    void SetPossibleReductionRatios( IEnumerable<long> list );
    bool FrameIdSet { get; set; }
  }
}
