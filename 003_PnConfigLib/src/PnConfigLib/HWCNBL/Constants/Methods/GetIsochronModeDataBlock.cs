/*
 * String constants for GetIsochronModeDataBlock: the call's Name and Blockversion, whose lowercase
 * v matches GetNetworkParameter's.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetIsochronModeDataBlock
    {
        public const string Name = "GetIsochronModeDataBlock";
        public const string Blockversion = "Blockversion";
    }
}
