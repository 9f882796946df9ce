using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.Common
{
    /// <summary>
    /// Finds the PROFINET submodules of a device.
    /// </summary>
    internal static class PnNavigationUtility
    {
        /// <summary>
        /// The submodules of the device head: its virtual submodules, its interface and the
        /// interface's ports. Where the device supports shared device (withSharedSubmodules), the
        /// indexes of those assigned to another controller (SharedIoAssignment not 0) go to
        /// skippedIndexes.
        /// </summary>
        internal static List<PclObject> GetHeadSubmodulesPN(DecentralDevice device, bool withSharedSubmodules, ref List<string> skippedIndexes)
        {
            var submodules = new List<PclObject>(device.GetVirtualSubmodules());
            Interface deviceInterface = device.GetInterface();
            if (deviceInterface != null)
            {
                submodules.Add(deviceInterface);
                submodules.AddRange(deviceInterface.GetPorts());
            }

            if (withSharedSubmodules)
            {
                for (int index = 0; index < submodules.Count; index++)
                {
                    if (submodules[index].AttributeAccess.GetAnyAttribute<uint>("SharedIoAssignment", new AttributeAccessCode(), 0) != 0)
                    {
                        skippedIndexes.Add(index.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }

            return submodules;
        }
    }
}
