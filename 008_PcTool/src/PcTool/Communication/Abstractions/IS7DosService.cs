/*
 * Interface for asynchronous device discovery through an access point, with a separate scan for
 * S200 devices; the name filter defaults to empty.
 */
using PcTool.Communication.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PcTool.Communication.Abstractions
{
    public interface IS7DosService
    {
        Task<List<DeviceInfo>> ScanDevices(string accessPoint, string deviceNameFilter = "");

        Task<List<DeviceInfo>> ScanDevices_S200(string accessPoint, string deviceNameFilter = "");
    }
}
