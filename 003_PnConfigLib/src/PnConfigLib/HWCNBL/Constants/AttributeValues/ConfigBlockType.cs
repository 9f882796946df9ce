namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// Numbers of the config blocks and records of the controller's configuration.
    /// </summary>
    internal enum ConfigBlockType
    {
        Config2002_PNIO_ResourcePartitioningBlock = 0x1002,
        Config2002_W_Record_PdSyncData = 0x802D
    }
}
