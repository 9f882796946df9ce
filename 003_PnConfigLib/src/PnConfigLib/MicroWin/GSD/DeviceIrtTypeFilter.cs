/*
 * Reports whether a DeviceAccessPoint counts as IRT-capable by matching it against two fixed
 * static whitelists shared by all callers. DeviceCanSupportIrt returns false for a null dap. It
 * returns true when dap.Info.Name is in the device-name list or dap.Info.MainFamily is in the
 * main-family list, and false otherwise. Both sets are exposed as IReadOnlyCollection.
 */
using System.Collections.Generic;
using PnConfigLib.Gsd.Interpreter.Common;


namespace PnConfigLib.MicroWin.GSD
{
    public class DeviceIrtTypeFilter
    {
        /// <summary>
        /// HashSet&lt;string&gt; uses the default ordinal comparer, so a name must match an entry
        /// exactly, case and spaces included.
        /// </summary>
        private static HashSet<string> _devNameWhiteList = new HashSet<string>()
        {
            "Standard,  MRP, No S2, No DR",
            "Standard, 2 POF Ports",
            "Standard, MRP, S2 redundancy",
            "Standard, MRP, S2 redundancy, DR",
        };

        private static HashSet<string> _mainFamilyWhiteList = new HashSet<string>()
        {
            "Drives",
        };

        public static IReadOnlyCollection<string> MainFamilyWhiteList => _mainFamilyWhiteList;
        public static IReadOnlyCollection<string> DevNameWhiteList => _devNameWhiteList;

        public static bool DeviceCanSupportIrt(DeviceAccessPoint dap)
        {
            if (dap == null)
            {
                return false;
            }

            if (DeviceIrtTypeFilter._devNameWhiteList.Contains(dap.Info.Name))
            {
                return true;
            }

            if (DeviceIrtTypeFilter._mainFamilyWhiteList.Contains(dap.Info.MainFamily))
            {
                return true;
            }

            return false;
        }
    }
}
