/*
 * String constants for GetCommonSyncProtocolsAndFrameClasses: the call's Name plus two names, one
 * for the common frame classes and one for the common sync protocols. Each value is spelled
 * exactly like its field.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetCommonSyncProtocolsAndFrameClasses
    {
        public const string Name = "GetCommonSyncProtocolsAndFrameClasses";
        public const string CommonFrameClasses = "CommonFrameClasses";
        public const string CommonSyncProtocols = "CommonSyncProtocols";
    }
}
