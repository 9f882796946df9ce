/*
 * Holds only the Name string for GetPDInterfaceAdjust, spelled like the class.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetPDInterfaceAdjust
    {
        public const string Name = "GetPDInterfaceAdjust";
    }
}
