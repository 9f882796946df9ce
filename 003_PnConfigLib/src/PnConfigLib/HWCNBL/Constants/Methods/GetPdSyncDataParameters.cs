/*
 * String constants for GetPdSyncDataParameters: the call's Name and the PdSyncDataStructEntry
 * name.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetPdSyncDataParameters
    {
        public const string Name = "GetPdSyncDataParameters";
        public const string PdSyncDataStructEntry = "PdSyncDataStructEntry";
    }
}
