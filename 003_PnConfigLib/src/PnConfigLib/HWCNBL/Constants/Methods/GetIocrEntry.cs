/*
 * String constants for GetIocrEntry. IOCREntry2 and PnFrameData2 form a second pair alongside
 * IOCREntry and PnFrameData, each value spelled like its field. PnFrameData's string matches the
 * one in GetLocalScfAdaptionEntry.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetIocrEntry
    {
        public const string Name = "GetIocrEntry";
        public const string IOCREntry = "IOCREntry";
        public const string IOCREntry2 = "IOCREntry2";
        public const string PnFrameData = "PnFrameData";
        public const string PnFrameData2 = "PnFrameData2";
    }
}
