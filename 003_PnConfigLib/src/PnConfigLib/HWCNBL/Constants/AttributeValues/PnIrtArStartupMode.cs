/*
 * IRT AR startup mode, numbered like the IO one. None = 0 is the default of an unset field.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIrtArStartupMode
    {
        None = 0,
        Advanced = 1,
        Legacy = 2
    }
}
