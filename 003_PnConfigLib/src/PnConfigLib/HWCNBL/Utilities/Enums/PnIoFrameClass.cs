/*
 * Frame classes 1 to 3. None = 0 is the default of an unset field.
 */
namespace PnConfigLib.HWCNBL.Utilities.Enums
{
    public enum PnIoFrameClass
    {
        None = 0,
        Class1Frame = 1,
        Class2Frame = 2,
        Class3Frame = 3
    }
}
