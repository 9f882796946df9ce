
/*
 * Holds only the Name string for GetIosysParamConfig, spelled like the class.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetIosysParamConfig
    {
        public const string Name = "GetIosysParamConfig";
    }
}
