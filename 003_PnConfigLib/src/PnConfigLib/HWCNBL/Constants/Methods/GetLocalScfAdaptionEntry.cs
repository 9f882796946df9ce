/*
 * String constants for GetLocalScfAdaptionEntry. The entry's value writes SCF in capitals, and
 * PnFrameData repeats GetIocrEntry's string.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetLocalScfAdaptionEntry
    {
        public const string Name = "GetLocalScfAdaptionEntry";
        public const string LocalSCFAdaptionEntry = "LocalSCFAdaptionEntry";
        public const string PnFrameData = "PnFrameData";
    }
}
