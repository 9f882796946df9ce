using System.Collections.Generic;
using System.IO;
using System.Linq;
using PnConfigLib.Consistency;
using PnConfigLib.HWCNBL.Constants;

namespace PnConfigLib.ConfigReader.ListOfNodes
{
    /// <summary>
    /// Checks of the list of nodes that come before the GSD import.
    /// </summary>
    internal static class ListOfNodesChecker
    {
        /// <summary>
        /// A GSDPath that is not rooted is found beside the list of nodes; each device found gets
        /// the full path as its GSDPath, so the import and the checks after it read one path. Each
        /// missing file is logged as an XML error; true when every file is there.
        /// </summary>
        internal static bool AreGsdmlFilesExist(List<DecentralDeviceType> decentralDevices, string listOfNodesPath)
        {
            bool allExist = true;
            foreach (DecentralDeviceType device in decentralDevices ?? new List<DecentralDeviceType>())
            {
                string gsdPath = (device.GSDPath ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar);
                if (!Path.IsPathRooted(gsdPath) && !string.IsNullOrEmpty(listOfNodesPath))
                {
                    gsdPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(listOfNodesPath)), gsdPath);
                }

                if (!File.Exists(gsdPath))
                {
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_GSDMLExistence, device.GSDPath);
                    allExist = false;
                    continue;
                }

                device.GSDPath = gsdPath;
            }

            return allExist;
        }

        /// <summary>
        /// The IO controller of the list of nodes with the device ID; null when it has none.
        /// </summary>
        internal static PNDriverType GetListOfNodesCentralDeviceById(string deviceId, ListOfNodes listOfNodes)
        {
            return listOfNodes?.PNDriver?.FirstOrDefault(driver => driver.DeviceID == deviceId);
        }
    }
}
