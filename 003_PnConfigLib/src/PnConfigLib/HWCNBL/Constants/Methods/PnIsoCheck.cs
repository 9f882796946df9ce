/*
 * String constants for PnIsoCheck: its Name plus four names. Cacf here is plain "Cacf", unlike
 * GetAppCycleTime.Cacf.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
  internal static class PnIsoCheck
  {
    public const string Name = "PnIsoCheck";
    public const string IsoCheckNr = "IsoCheckNr";
    public const string Cacf = "Cacf";
    public const string DelayTime = "DelayTime";
    public const string Device = "Device";
  }
}
