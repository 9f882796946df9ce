using AttributeValues = PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// Holds the input and output data sizes of one module or submodule together with its
    /// direction.
    /// </summary>
    public class IoData
    {
        /// <summary>
        /// This is input or output
        /// </summary>
        public AttributeValues.IoTypes IoType { get; set; }

        /// <summary>
        /// Isize and Osize are unsigned, so a missing size reads as zero rather than negative.
        /// </summary>
        public uint Isize { get; set; }

        public uint Osize { get; set; }
    }
}
