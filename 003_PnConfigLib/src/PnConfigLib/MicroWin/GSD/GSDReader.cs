/*
 * Declares GsdDeviceInfo, which holds device family, info text, vendor name and ident numbers. It
 * also declares GSDTemplateCatalog, a DeviceCatalog extended with one boolean template flag.
 */
using PnConfigLib.Gsd.Interpreter.Common;
using ModuleData = PnConfigLib.MicroWin.GSD.ModuleData;

namespace PnConfigLib.MicroWin.GSD
{
    public class GsdDeviceInfo
    {
        public string MainFamily { get; set; }

        public string ProductFamily { get; set; }

        public string InfoText { get; set; }

        public string VendorName { get; set; }
        public uint VendorIdentNumber { get; set; }

        public uint DeviceIdentNumber { get; set; }
    }

    public class GSDTemplateCatalog : DeviceCatalog
    {
        public bool IsSmart200Template { get; set; }
    }
}
