/*
 * Holds only the Name string for GetDockingUnit, spelled like the class.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetDockingUnit
    {
        public const string Name = "GetDockingUnit";
    }
}
