/*
 * XML models of real-time settings: synchronization, and an IO cycle with an update time mode, a
 * float update time and an accepted count of cycles without IO data. None carries XML attributes,
 * so each property is written as an element of the same name.
 */
using System;
using PnConfigLib.ConfigReader.Configuration;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceAdvancedOptionsRealTimeSettings
    {
        public PnDeviceAdvancedOptionsRealTimeSettingsSynchronization Synchronization { get; set; }

        public PnDeviceAdvancedOptionsRealTimeSettingsIoCycle IoCycle { get; set; }
    }

    [Serializable]
    public class PnDeviceAdvancedOptionsRealTimeSettingsIoCycleUpdateTime
    {
        public IOCycleTypeUpdateTimeMode UpdateTimeMode { get; set; }

        public float UpdateTime { get; set; }
    }

    [Serializable]
    public class PnDeviceAdvancedOptionsRealTimeSettingsIoCycle
    {
        public uint AcceptedUpdateCyclesWithoutIoData { get; set; }
        public PnDeviceAdvancedOptionsRealTimeSettingsIoCycleUpdateTime IoCycleUpdateTime { get; set; }
    }
}
