/*
 * Byte-sized indexes 0 to 6 for device tailor properties. Empty is 0xFF (255), which lies outside
 * that run and is the highest byte value. An unset field reads as DeviceMode, not Empty.
 */
namespace PnConfigLib.HWCNBL.Tailor.Config
{
    public enum DeviceTailorPropertiesEnum : byte
    {
        DeviceMode = 0,
        NameOfStation = 1,
        IPv4Suite = 2,
        PDSyncData = 3,
        PDInterfaceMrpDataAdjust = 4,
        PDInterfaceMrpDataCheck = 5,
        TailorPDIRFrameData = 6,
        Empty = 0xFF
    }
}
