/*
 * FFW mode. None = 0 is the default, and OnePort and All follow as 1 and 2.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIrtFfwMode
    {
        None = 0,
        OnePort = 1,
        All = 2
    }
}
