using System.Linq;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// Checks an IO controller interface runs over its IO system.
    /// </summary>
    internal static partial class CheckConsistencyUtility
    {
        /// <summary>
        /// The IO data of a submodule, in each direction, fits the largest submodule data length
        /// the controller takes (PnIoMaxSubmoduleDataLength, where it names one).
        /// </summary>
        internal static void ConsistencyCheck_CentralDataLengthSubmoduleLength(Interface controllerInterface)
        {
            var code = new AttributeAccessCode();
            // If the controller names no maximum (the code is not okay), the whole check is
            // skipped.
            int maxLength = controllerInterface.AttributeAccess.GetAnyAttribute("PnIoMaxSubmoduleDataLength", code, 0);
            if (!code.IsOkay)
            {
                return;
            }

            foreach (Interface deviceInterface in NavigationUtilities.GetDevicesOfController(controllerInterface))
            {
                // For an interface with no device, the search starts from the interface itself.
                PclObject device = deviceInterface.GetDevice() ?? deviceInterface;
                // This walks every level below the device, without the device itself.
                foreach (PclObject submodule in Descendants(device))
                {
                    // Input and output lengths are summed separately, and the larger sum is
                    // compared, so each direction must fit alone. A submodule with no addresses
                    // gives 0.
                    int longest = new[] { IoTypes.Input, IoTypes.Output }
                        .Select(ioType => submodule.DataAddresses.Where(address => address.IoType == ioType).Sum(address => address.Length))
                        .Max();
                    if (longest > maxLength)
                    {
                        // One entry is logged per offending submodule, and the check goes on.
                        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, submodule, ConsistencyConstants.ControllerErrorMaxSubmoduleDataLength,
                            AttributeUtilities.GetSubmoduleNameWithContainer(submodule), maxLength);
                    }
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<PclObject> Descendants(PclObject pclObject)
        {
            foreach (PclObject element in pclObject.GetElements())
            {
                yield return element;
                foreach (PclObject descendant in Descendants(element))
                {
                    yield return descendant;
                }
            }
        }
    }
}
