using System.Linq;
using PnConfigLib.ConfigReader.ListOfNodes;

namespace PnConfigLib.PnProjectManager
{
    /// <summary>
    /// Finds the entries of the input files a compile works through.
    /// </summary>
    internal static class ProjectManagerUtilities
    {
        /// <summary>
        /// The IO device of the list of nodes with the device ID; null when it has none.
        /// </summary>
        internal static DecentralDeviceType GetDecentralDeviceFromListOfNodes(ListOfNodes listOfNodes, string deviceId)
        {
            return listOfNodes.DecentralDevice?.FirstOrDefault(device => device.DeviceID == deviceId);
        }
    }
}
