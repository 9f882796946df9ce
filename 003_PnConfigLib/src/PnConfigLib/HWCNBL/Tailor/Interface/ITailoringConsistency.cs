namespace PnConfigLib.HWCNBL.Tailor.Interface
{
  internal interface ITailoringConsistency
  {
    void CheckConsistency();
  }
}
