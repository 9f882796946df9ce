/*
 * Catalog entry for a device with family, vendor and product names, a DNS-compatible name, RT
 * type, vendor and device ident numbers, and a NodeBaseInfo for IHasNodeBaseInfo.
 */
using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.MicroWin.GSD
{
    public class DeviceCatalog : IHasNodeBaseInfo
    {
        public string MainFamily { get; set; }

        public string VendorName { get; set; }

        public string ProductFamily { get; set; }

        public string DNSCompatibleName { get; set; }

        public NodeBaseInfo BaseInfo { get; set; }

        public supportRTType SupportRTType { get; set; }

        public uint VendorIdentNumber { get; set; }

        public uint DeviceIdentNumber { get; set; }
    }
}
