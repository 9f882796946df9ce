/*
 * Holds the call's Name. The string ends in "GSDML" in capitals, unlike the class name, so
 * matching uses that spelling.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class CalculateIsochronParametersForGsdml
    {
        public const string Name = "CalculateIsochronParametersForGSDML";
    }
}
