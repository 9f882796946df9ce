namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnUpdateTimeMode
    {
        /// <summary>
        /// Automatic
        /// </summary>
        Automatic = 0,
        /// <summary>
        /// Fixed Time
        /// </summary>
        FixedTime,
        /// <summary>
        /// Fixed Reduction
        /// </summary>
        FixedReduction
    }
}
