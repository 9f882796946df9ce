/*
 * String constants for GetSelectedRingPorts: the call's Name and the SelectedRingPorts name.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetSelectedRingPorts
    {
        public const string Name = "GetSelectedRingPorts";
        public const string SelectedRingPorts = "SelectedRingPorts";
    }
}
