/*
 * String constants for GetBlockIdentifications: the call's Name and the PNIdentificationBlockEntry
 * name, whose value matches its field name exactly.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetBlockIdentifications
    {
        public const string Name = "GetBlockIdentifications";
        public const string PNIdentificationBlockEntry = "PNIdentificationBlockEntry";
    }
}
