/*
 * Holds only the Name string for GetIoDevParam, spelled like the class.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetIoDevParam
    {
        public const string Name = "GetIoDevParam";
    }
}
