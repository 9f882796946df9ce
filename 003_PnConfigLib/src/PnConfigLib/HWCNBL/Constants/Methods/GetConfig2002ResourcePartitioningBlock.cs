/*
 * Public string constants for the resource partitioning call. Its ConfigBlock string is identical
 * to GetConfig2002Pdev1ABlock.ConfigBlock.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    public static class GetConfig2002ResourcePartitioningBlock
    {
        public const string Name = "GetConfig2002ResourcePartitioningBlock";
        public const string ConfigBlock = "ConfigBlock";
    }
}
