/*
 * Levels of bandwidth use, numbered 1 to 5.
 */
namespace PnConfigLib.HWCNBL.Utilities.Enums
{
    /// <summary>
    /// Determines the bandwidth utilization
    /// </summary>
    public enum PnBandwidthUse
    {
        /// <summary>
        /// There is no 0 member, so an unset field holds 0, which matches no name and prints as
        /// "0".
        /// </summary>
        Maximum25cyclicIOdataFocusonnonecyclicdata = 1,
        Maximum375cyclicdataFocusonnonecyclicdata = 2,
        Maximum50cyclicIOdataBalancedproportion = 3,
        Maximum90cyclicdataFocusoncyclicdata = 4,
        Always90cyclicdataFocusoncyclicdata = 5
    }
}
