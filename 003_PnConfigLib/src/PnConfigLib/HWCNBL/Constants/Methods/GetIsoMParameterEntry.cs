/*
 * String constants for GetIsoMParameterEntry: its Name, the entry name, and the slot and subslot
 * names. SubSlotNumber's value capitalizes the second S.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetIsoMParameterEntry
    {
        public const string IsoMParameterEntry = "IsoMParameterEntry";
        public const string Name = "GetIsoMParameterEntry";
        public const string SlotNumber = "SlotNumber";
        public const string SubSlotNumber = "SubSlotNumber";
    }
}
