using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.HWCNBL.Utilities
{
    internal static partial class AttributeUtilities
    {
        /// <summary>
        /// The sync role of the project objects that a sync role of the configuration stands for.
        /// </summary>
        internal static PnIrtSyncRole MapSyncRoleEnum(SyncRole syncRole)
        {
            switch (syncRole)
            {
                case SyncRole.SyncMaster:
                    return PnIrtSyncRole.SyncMaster;
                case SyncRole.SyncSlave:
                    return PnIrtSyncRole.SyncSlave;
                default:
                    return PnIrtSyncRole.NotSynchronized;
            }
        }
    }
}
