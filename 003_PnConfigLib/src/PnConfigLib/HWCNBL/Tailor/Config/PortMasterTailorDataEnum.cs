/*
 * Byte-sized indexes 0 to 5 for port master tailor data. Empty is 0xFF (255), outside that run, so
 * an unset field reads as LocalSlotNumber.
 */
namespace PnConfigLib.HWCNBL.Tailor.Config
{
    public enum PortMasterTailorDataEnum : byte
    {
        LocalSlotNumber = 0,
        LocalSubslotNumber = 1,
        PortTailorProperties = 2,
        PeerStationNumber = 3,
        PeerSlotNumber = 4,
        PeerSubslotNumber = 5,
        Empty = 0xFF
    }
}
