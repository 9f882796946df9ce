/*
 * String constants for GetNetworkParameter: the call's Name and five further names, each value
 * spelled exactly like its field.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetNetworkParameter
    {
        public const string Name = "GetNetworkParameter";
        public const string Alignment = "Alignment";
        /// <summary>
        /// Blockversion and SelectedDataset hold the same strings as the like-named fields in
        /// GetIsochronModeDataBlock and GetPortParameterBlocks.
        /// </summary>
        public const string Blockversion = "Blockversion";
        public const string IsControllerSupportBv0X0100 = "IsControllerSupportBv0X0100";
        public const string IsDecentral = "IsDecentral";
        public const string SelectedDataset = "SelectedDataset";
    }
}
