/*
 * Same parameterless, void CheckConsistency shape as the address tailoring contract, in the tailor
 * interface namespace.
 */
namespace PnConfigLib.HWCNBL.Tailor.TailorInterface
{
  internal interface ITailoringConsistency
  {
    void CheckConsistency();
  }
}
