/*
 * The Name value drops the class's Node prefix and reads "GetDeviceNameOfStationBlock". The other
 * two strings match their field names.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class NodeGetDeviceNameOfStationBlock
    {
        public const string Name = "GetDeviceNameOfStationBlock";
        public const string DeviceNameOfStationBlockEntry = "DeviceNameOfStationBlockEntry";
        public const string IsNewGenerationDevice = "IsNewGenerationDevice";
    }
}
