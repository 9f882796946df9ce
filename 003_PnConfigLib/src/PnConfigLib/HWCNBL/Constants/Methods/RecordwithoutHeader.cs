/*
 * Holds one string and no Name. Both the field and its value start with a lowercase letter.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class RecordwithoutHeader
    {
        public const string isRecordwithoutHeader = "isRecordwithoutHeader";
    }
}
