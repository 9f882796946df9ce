/*
 * Holds the call's Name and Cacf. Cacf's string carries the "GetAppCycleTime." prefix, unlike
 * PnIsoCheck.Cacf.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetAppCycleTime
    {
        public const string Name = "GetAppCycleTime";
        public const string Cacf = "GetAppCycleTime.Cacf";
    }
}
