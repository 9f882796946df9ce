/*
 * How Ti/To are calculated. AutomaticMinimum is 0 and therefore the default, and Manual is
 * implicitly 1.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIsoTiToCalcMode
    {
        AutomaticMinimum = 0,
        Manual
    }
}
