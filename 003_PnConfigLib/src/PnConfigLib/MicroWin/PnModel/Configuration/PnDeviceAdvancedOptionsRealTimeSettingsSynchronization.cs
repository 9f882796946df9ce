using System;
using PNConfigLib.ConfigReader.Configuration;

namespace PNConfigLib.MicroWin.PnModel.Configuration
{
    /// <summary>
    /// SyncDomainRefId names the PnSyncDomain that this device joins.
    /// </summary>
    [Serializable]
    public class PnDeviceAdvancedOptionsRealTimeSettingsSynchronization
    {
        public SyncRole SyncRole { get; set; }
        public string SyncDomainRefId { get; set; }
    }
}
