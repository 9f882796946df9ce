/*
 * AR startup mode. None is 0, so any unset field of this type reads as None.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIoArStartupMode
    {
        None = 0,
        Advanced = 1,
        Legacy = 2
    }
}
