using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PcTool.Communication.Abstractions;
using PcTool.Communication.Models;
using S7DosBridge.Net;

namespace Communication.Services
{
    /// <summary>
    /// Service implementation for S7 DOS operations.
    /// 
    /// This class provides device discovery and identification functionality using the S7DosBridge.Net
    /// library. It is responsible for scanning network devices, retrieving device information such as
    /// names, IP addresses, types, MAC addresses and subnet masks.
    /// </summary>
    internal class DeviceScanner : IS7DosService
    {
        /// <summary>
        /// Scans synchronously and returns an already-completed task. Any exception from the scan
        /// becomes an empty list, so an empty result means either no matching device or a failed
        /// scan.
        /// </summary>
        public Task<List<DeviceInfo>> ScanDevices(string accessPoint, string deviceNameFilter = "")
        {
            IList<DCPTools.IdentifyNode> list = null;
            try
            {
                list = DCPTools.ScanDevicesOnlyByName(accessPoint, deviceNameFilter);
            }
            catch (Exception)
            {
                list = new List<DCPTools.IdentifyNode>();
            }
            // Fields are copied one to one from each node. The order follows the scan result.
            var list2 = list.Select(v => new DeviceInfo
            {
                DeviceName = v.NameOfStation,
                IpAddress = v.IP,
                DeviceType = v.TypeOfStation,
                Mac = v.Mac,
                SubnetMask = v.SubnetMask,
            }).ToList();
            var result = Task.FromResult(list2);

            return result;
        }

        /// <summary>
        /// Same contract as ScanDevices, including the empty list on any exception, but uses the
        /// S200 scan call.
        /// </summary>
        public Task<List<DeviceInfo>> ScanDevices_S200(string accessPoint, string deviceNameFilter = "")
        {
            IList<DCPTools.IdentifyNode> list = null;
            try
            {
                list = DCPTools.ScanDevicesByName_S200(accessPoint, deviceNameFilter);
            }
            catch (Exception)
            {
                list = new List<DCPTools.IdentifyNode>();
            }
            var list2 = list.Select(v => new DeviceInfo
            {
                DeviceName = v.NameOfStation,
                IpAddress = v.IP,
                DeviceType = v.TypeOfStation,
                Mac = v.Mac,
                SubnetMask = v.SubnetMask,
            }).ToList();
            var result = Task.FromResult(list2);

            return result;
        }
    }
}
