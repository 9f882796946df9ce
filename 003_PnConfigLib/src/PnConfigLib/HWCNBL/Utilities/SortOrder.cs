namespace PnConfigLib.HWCNBL.Utilities
{
  /// <summary>
  /// Sort modes for stationnames
  /// </summary>
  internal enum SortOrder
  {
    /// <summary>
    /// no sorting
    /// </summary>
    APDU = 0,

    /// <summary>
    /// sort input ascending
    /// </summary>
    IO = 1,

    /// <summary>
    /// sort output ascending
    /// </summary>
    OI = 2
  };
}
