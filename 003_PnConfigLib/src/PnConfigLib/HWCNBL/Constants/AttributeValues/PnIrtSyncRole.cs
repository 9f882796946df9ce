/*
 * Sync roles numbered 0 to 4. None aliases NotSynchronized, so an unset field is both at once.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIrtSyncRole
    {
        NotSynchronized = 0,
        SyncMaster = 1,
        SyncSlave = 2,
        PrimarySyncMaster = 3,
        SecondarySyncMaster = 4,
        None = NotSynchronized
    }
}
