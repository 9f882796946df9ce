/*
 * Interface types. None = 0 is the default, with IOController 1 and IODevice 2.
 */
namespace PnConfigLib.HWCNBL.Utilities.Enums
{
    public enum PnInterfaceType
    {
        None = 0,
        IOController = 1,
        IODevice = 2
    }
}
