/*
 * Trace trigger modes numbered one to eight; no member is zero, so a default-initialized value
 * matches none of them.
 */
namespace OMSPlus.Enums.Trace
{
    public enum TriggerConditions
    {
        ImmediateStart = 1,
        PositiveEdge = 2,
        NegativeEdge = 3,
        EntryToHysteresisBand = 4,
        LeavingHysteresisBand = 5,
        BitMask = 6,
        StartWithFunctionGenerator = 7,
        BitMaskWithEdge = 8
    }
}
