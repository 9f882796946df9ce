namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// Constatnts to present PnDomains (+ IsochronousPnDomain)which are derived from Network Settings > Suppliers
    /// I/O-Controller > Configuration > Port :
    /// Sync Domain : Normal operation
    /// Media Redundancy Domain : Configuration > MRP
    /// Time Sync Domain : Configuration > Time of Day Synchronization
    /// </summary>
    public enum PnDomainType
    {

        /// <summary>
        /// SyncDomain is pinned to 0; MediaRedDomain and TimeSyncDomain follow as 1 and 2.
        /// </summary>
        SyncDomain = 0,
        MediaRedDomain,
        TimeSyncDomain
    }
}
