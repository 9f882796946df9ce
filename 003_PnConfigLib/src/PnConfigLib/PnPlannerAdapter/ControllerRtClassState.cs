/*
 * Unchecked is 0 and Rt is 1. The values then jump to 3, so 2 has no name, and the rest follow as
 * 4, 5 and 6.
 */
namespace PnConfigLib.PnPlannerAdapter
{
    internal enum ControllerRtClassState
	{
		Unchecked,
		Rt,
		IrtTopUnchecked = 3,
		IrtTopChecked,
		RtTopUnchecked,
		RtTopChecked
	}
}
