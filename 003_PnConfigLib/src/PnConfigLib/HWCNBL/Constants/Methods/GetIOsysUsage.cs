
/*
 * Holds only the Name string for GetIOsysUsage, keeping its mixed capitals.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetIOsysUsage
    {
        public const string Name = "GetIOsysUsage";
    }
}
