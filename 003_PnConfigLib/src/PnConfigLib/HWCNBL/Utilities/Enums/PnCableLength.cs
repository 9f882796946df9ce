namespace PnConfigLib.HWCNBL.Utilities.Enums
{
    /// <summary>
    /// Values are in bit times, six per metre of cable. For example, 100 m gives 600 and 3000 m
    /// gives 18000. By the comment on Item500m, 3000 bit times equal 10 µs, so 300 bit times make
    /// one microsecond.
    /// </summary>
    public enum PnCableLength // multiply with 300 ~ 1µs
    {
        /// <summary>
        /// when a length of 20 meters is used (120 Bit Times)
        /// </summary>
        Item20m = 120,

        /// <summary>
        /// when a length of 50 meters is used (300 Bit Times)
        /// </summary>
        Item50m = 300,

        /// <summary>
        /// when a length of 100 meters is used (600 Bit Times)
        /// </summary>
        Item100m = 600,

        /// <summary>
        /// when a length of 500 meters is used (3.000 Bit Times = 10us)
        /// </summary>
        Item500m = 3000,

        /// <summary>
        /// when a length of 1.000 meters is used (6.000 Bit Times)
        /// </summary>
        Item1000m = 6000,

        /// <summary>
        /// when a length of 3.000 meters is used (18.000 Bit Times)
        /// </summary>
        Item3000m = 18000,

        /// <summary>
        /// cable length is not specified
        /// </summary>
        NotSpecified = 00
    }
}
