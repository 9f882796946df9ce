/*
 * String constants for GetPortParameterBlocks: its Name, the PdPortDataBlockEntry name,
 * SelectedDataset and InterfaceType. SelectedDataset repeats the string used by
 * GetNetworkParameter and GetConfig2002Pdev1ABlock.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetPortParameterBlocks
    {
        public const string Name = "GetPortParameterBlocks";
        public const string PdPortDataBlockEntry = "PdPortDataBlockEntry";
        public const string SelectedDataset = "SelectedDataset";
        public const string InterfaceType = "InterfaceType";
    }
}
