/*
 * Holds the device names subblock identifier as an int, unlike the byte-typed block identifier.
 */
namespace PnConfigLib.HWCNBL.Constants
{
    internal static class EthernetSubblockIdentifiers
    {
        public const int DeviceNamesSubblockId = 0xA201;
    }
}
