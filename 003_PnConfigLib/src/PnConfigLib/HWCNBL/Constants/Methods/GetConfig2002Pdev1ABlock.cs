/*
 * Public string constants for GetConfig2002Pdev1ABlock: the call's Name, ConfigBlock and
 * SelectedDataset. The last two strings are the same as those in other classes here.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    public static class GetConfig2002Pdev1ABlock
    {
        public const string Name = "GetConfig2002Pdev1ABlock";
        public const string ConfigBlock = "ConfigBlock";
        public const string SelectedDataset = "SelectedDataset";
    }
}
