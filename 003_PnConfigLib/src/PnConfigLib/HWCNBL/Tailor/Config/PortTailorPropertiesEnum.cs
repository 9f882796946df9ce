/*
 * Byte-sized indexes 0 to 4. PeerModeBit1 is 0 and PeerModeBit2 is 1, and Empty is 0xFF (255).
 */
namespace PnConfigLib.HWCNBL.Tailor.Config
{
    public enum PortTailorPropertiesEnum : byte
    {
        PeerModeBit1 = 0,
        PeerModeBit2 = 1,
        NameOfPortCoding = 2,
        TailorRedPort = 3,
        TailorPDPortMrpDataAdjust = 4,
        Empty = 0xFF
    }
}
