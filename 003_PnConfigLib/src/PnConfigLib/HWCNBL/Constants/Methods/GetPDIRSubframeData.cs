/*
 * Holds only the Name string. Its value writes PDIR in capitals, while the class name is
 * GetPdirSubframeData.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetPdirSubframeData
    {
        public const string Name = "GetPDIRSubframeData";
    }
}
