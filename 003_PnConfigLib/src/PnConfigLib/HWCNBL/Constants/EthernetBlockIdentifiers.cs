/*
 * Holds the byte-sized block identifier 0x0C for the device names block.
 */
namespace PnConfigLib.HWCNBL.Constants
{
    internal static class EthernetBlockIdentifiers
    {
        public const byte DeviceNamesBlockId = 0X0C;
    }
}
