/*
 * Holds only the Name string of the IO controller variant of GetDataRecordsConf.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetDataRecordsConfIOController
    {
        public const string Name = "GetDataRecordsConfIOController";
    }
}
