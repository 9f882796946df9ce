/*
 * Holds only the Name string of the LipSupervisor variant of GetDataRecordsConf.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetDataRecordsConfLipSupervisor
    {
        public const string Name = "GetDataRecordsConfLipSupervisor";
    }
}
