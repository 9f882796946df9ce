/*
 * Forwarding modes. Pending aliases None, so both names compare equal as 0, and ToString may show
 * either one.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIrtForwardingMode
    {
        None = 0,
        Absolute = 1,
        Relative = 2,
        Pending = None
    }
}
