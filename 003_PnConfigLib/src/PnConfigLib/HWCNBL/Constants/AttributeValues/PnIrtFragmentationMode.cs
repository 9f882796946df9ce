/*
 * Fragmentation modes 0 to 4. None = 0 is the value any unset field holds.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIrtFragmentationMode
    {
        None = 0,
        OnePort = 1,
        All = 2,
        NoRtcy = 3,
        OnePortNoRtcy = 4
    }
}
