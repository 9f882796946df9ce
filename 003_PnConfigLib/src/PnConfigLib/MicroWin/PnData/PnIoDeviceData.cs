/*
 * IO device under the IO-device class id, holding lists of module data and network parameter data.
 * The lists are exposed directly, so callers can read or change their contents after parsing.
 * SerializeChildren always writes every network parameter object before any module, whatever order
 * they were added in.
 */
using System.Collections.Generic;
using System.IO;
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnIoDeviceData : PnObjectData
    {
        private readonly List<PnIoDeviceModuleData> _pnIoDeviceModuleDataList;
        private readonly List<PnIoDeviceNetworkParametersData> _pnIoDeviceNetworkDataList;

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<PnIoDeviceModuleData> PnIoDeviceModuleDataList
        {
            get { return _pnIoDeviceModuleDataList; }
        }

        public List<PnIoDeviceNetworkParametersData> PnIoDeviceNetworkParametersDataList
        {
            get { return _pnIoDeviceNetworkDataList; }
        }

        public PnIoDeviceData() : base(CompilerConstants.ClassRid.IODevice)
        {
            _pnIoDeviceModuleDataList = new List<PnIoDeviceModuleData>();
            _pnIoDeviceNetworkDataList = new List<PnIoDeviceNetworkParametersData>();
        }

        public void AddIoDeviceModuleData(PnIoDeviceModuleData pnIoDeviceModuleData)
        {
            _pnIoDeviceModuleDataList.Add(pnIoDeviceModuleData);
        }

        public void AddIoDeviceNetworkParametersData(PnIoDeviceNetworkParametersData pnIoDeviceNetworkParametersData)
        {
            _pnIoDeviceNetworkDataList.Add(pnIoDeviceNetworkParametersData);
        }

        public override void SerializeChildren(BinaryWriter binaryWriter)
        {
            // Network parameters are written before modules, and a reader of the file depends on
            // this order.
            foreach (var pnIoDeviceNetworkParametersData in _pnIoDeviceNetworkDataList)
            {
                pnIoDeviceNetworkParametersData.Serialize(binaryWriter);
            }

            foreach (var pnIoDeviceModuleData in _pnIoDeviceModuleDataList)
            {
                pnIoDeviceModuleData.Serialize(binaryWriter);
            }
        }

    }
}
