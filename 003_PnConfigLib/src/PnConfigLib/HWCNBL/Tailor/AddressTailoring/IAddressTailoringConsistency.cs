/*
 * Contract for a single address tailoring consistency check that takes no input and returns
 * nothing.
 */
namespace PnConfigLib.HWCNBL.Tailor.AddressTailoring
{
    internal interface IAddressTailoringConsistency
    {
        void CheckConsistency();
    }
}
