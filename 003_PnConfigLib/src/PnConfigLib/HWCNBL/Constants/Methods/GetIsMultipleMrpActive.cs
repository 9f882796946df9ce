
/*
 * String constants for GetIsMultipleMrpActive: the call's Name and the IsMultipleMrpActive name.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetIsMultipleMrpActive
    {
        public const string Name = "GetIsMultipleMrpActive";
        public const string IsMultipleMrpActive = "IsMultipleMrpActive";
    }
}
