/*
 * I/O system record with the IOSystem class ID that gathers PnIoDeviceData objects in a list
 * exposed as PnIoDeviceModuleDataList.
 */
using System.Collections.Generic;
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnIoSystemData : PnObjectData
    {
        private readonly List<PnIoDeviceData> _pnIoDeviceDataList;

        public List<PnIoDeviceData> PnIoDeviceModuleDataList
        {
            get { return _pnIoDeviceDataList; }
        }

        public PnIoSystemData() : base(CompilerConstants.ClassRid.IOSystem)
        {
            _pnIoDeviceDataList = new List<PnIoDeviceData>();
        }

        /// <summary>
        /// Appends in call order; null and duplicate entries are accepted.
        /// </summary>
        public void AddIoDeviceModuleData(PnIoDeviceData pnIoDeviceModuleData)
        {
            _pnIoDeviceDataList.Add(pnIoDeviceModuleData);
        }
    }
}
