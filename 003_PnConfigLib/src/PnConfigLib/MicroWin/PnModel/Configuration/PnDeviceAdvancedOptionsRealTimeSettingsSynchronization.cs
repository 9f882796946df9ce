/*
 * XML model of a synchronization role and the sync domain it refers to.
 */
using System;
using PnConfigLib.ConfigReader.Configuration;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceAdvancedOptionsRealTimeSettingsSynchronization
    {
        public SyncRole SyncRole { get; set; }
        public string SyncDomainRefId { get; set; }
    }
}
