/*
 * String constants for GetAlarmCRDataStruct: the call's Name and the AlarmCRDataStruct entry name.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetAlarmCRDataStruct
    {
        public const string Name = "GetAlarmCRDataStruct";
        public const string AlarmCRDataStruct = "AlarmCRDataStruct";
    }
}
