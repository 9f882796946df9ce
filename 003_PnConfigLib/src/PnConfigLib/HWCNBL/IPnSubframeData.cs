/*
 * Describes a subframe's core ID, subframe ID, length and alignment byte count.
 */
namespace PnConfigLib.HWCNBL
{
  public interface IPnSubframeData
  {
    int CoreId { get; }

    int SubframeId { get; }

    int SubframeLength { get; }

    int AlignmentByteCount { get; }
  }
}
