/*
 * Shared constants: the S200 vendor name, the "f7" fixed-point format with seven decimals, and
 * drive object number 1.
 */
namespace PcTool.Communication
{
    public static class Util
    {
        public const string S200_DEVICEVENDORNAME = "S200";
        public const string FLOATFORMAT = "f7";
        public const int DRIVEOBJECT_CU = 1;
    }
}
