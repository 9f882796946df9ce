/*
 * String constants for GetSlotBlock: the call's Name, ConfigVersion and GetDatasetsAlways, each
 * spelled like its field.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetSlotBlock
    {
        public const string Name = "GetSlotBlock";
        public const string ConfigVersion = "ConfigVersion";
        public const string GetDatasetsAlways = "GetDatasetsAlways";
    }
}
