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

        /// <summary>
        /// The module that holds the port; null for a port of an interface.
        /// </summary>
        internal static Module GetMediaModuleOfPort(Port port)
        {
            return port?.ParentObject as Module;
        }

        /// <summary>
        /// The modules of the interface's device.
        /// </summary>
        internal static IEnumerable<Module> GetModulesFromInterfaceSubmodule(Interface pnInterface)
        {
            return (pnInterface?.GetDevice() as DecentralDevice)?.GetModules() ?? new List<Module>();
        }

        /// <summary>
        /// The interfaces reached from the interface through interconnected ports, one hop after
        /// the other, the interface itself first.
        /// </summary>
        internal static List<Interface> GetAccessiblePortInterconnectedInterfaces(Interface pnInterface)
        {
            var reached = new List<Interface> { pnInterface };
            for (int index = 0; index < reached.Count; index++)
            {
                foreach (Interface partner in reached[index].GetPortModules().SelectMany(port => port.GetPartnerPorts()).Select(port => port.GetInterfaceOfPort()))
                {
                    if (partner != null && !reached.Contains(partner))
                    {
                        reached.Add(partner);
                    }
                }
            }

            return reached;
        }
    }
}
