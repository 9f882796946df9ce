/*
 * Internal rather than public constants. SelectedRingPorts repeats GetSelectedRingPorts' string,
 * and InstanceNumber is added for choosing the instance.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetSelectedRingPortsOfInstance
    {
        internal const string Name = "GetSelectedRingPortsOfInstance";
        internal const string SelectedRingPorts = "SelectedRingPorts";
        internal const string InstanceNumber = "InstanceNumber";
    }
}
