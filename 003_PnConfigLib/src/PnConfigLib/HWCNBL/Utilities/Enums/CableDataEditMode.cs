/*
 * Whether cable data is entered as a line length or a signal delay time. LineLength is 0 and the
 * default.
 */
namespace PnConfigLib.HWCNBL.Utilities.Enums
{
    internal enum CableDataEditMode
    {
        LineLength = 0,
        SignalDelayTime
    }
}
