/*
 * Holds only the Name string of the CPU variant of GetDataRecordsConf.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetDataRecordsConfCpu
    {
        public const string Name = "GetDataRecordsConfCpu";
    }
}
