/*
 * Startup modes. NSU is 0 and so the default, followed by ASU 1 and FSU 2.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnStartupMode
    {
        NSU = 0,
        ASU = 1,
        FSU = 2
    }
}
