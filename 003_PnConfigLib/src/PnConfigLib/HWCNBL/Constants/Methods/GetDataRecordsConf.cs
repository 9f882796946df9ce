/*
 * String constants for GetDataRecordsConf. The field ioControllerInterface starts lowercase, but
 * its value is "IOControllerInterface". Module holds plain "Module".
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetDataRecordsConf
    {
        public const string Name = "GetDataRecordsConf";
        public const string ioControllerInterface = "IOControllerInterface";
        public const string Module = "Module";
    }
}
