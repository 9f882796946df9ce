/*
 * String constants for CalcCacf: the call's Name and the ApplicationCycleTime name.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class CalcCacf
    {
        public const string Name = "CalcCacf";
        public const string ApplicationCycleTime = "ApplicationCycleTime";
    }
}
