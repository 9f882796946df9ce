/*
 * Holds only the Name string for GetDockingPort, spelled like the class.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetDockingPort
    {
        public const string Name = "GetDockingPort";
    }
}
