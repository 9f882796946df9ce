/*
 * Int-backed indexes 0 to 2. Empty is 0xFF (255), well outside that run.
 */
namespace PnConfigLib.HWCNBL.Tailor.Config
{
    internal enum PdMasterTailorDataStructEnum : int
    {
        DeviceTailorProperties = 0,
        DeviceGroup = 1,
        NumberOfPortTailorInfos = 2,
        Empty = 0xFF
    }
}
