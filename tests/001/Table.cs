// The only test file that uses part 001's string table, so a later alias has one place to go.
using Resources;

namespace Tests.Part001
{
    internal static class Table
    {
        public static string FieldSeparator => StringTable.GetString1();
        public static string ByteSeparator => StringTable.GetString3();
        public static string HeaderElement => StringTable.GetString7();
        public static string GroupElement => StringTable.GetString8();
        public static string GroupName => StringTable.GetString40();
        public static string TriggerDataElement => StringTable.GetString44();
        public static string TwoValueConditionFormat => StringTable.GetString57();
        public static string ByteText(byte value) => value.ToString(StringTable.GetString139());
    }
}
