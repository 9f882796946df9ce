/*
 * Holds only the Name string of the docked-device variant of GetDataRecordsConf.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetDataRecordsConfDockedDev
    {
        public const string Name = "GetDataRecordsConfDockedDev";
    }
}
