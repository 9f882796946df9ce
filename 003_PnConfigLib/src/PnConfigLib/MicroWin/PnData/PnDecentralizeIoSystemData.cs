/*
 * Collects the IO devices of one IO system under the IO-system class id. SerializeChildren writes
 * them in the order AddIoDeviceData received them; an empty list writes no children.
 */
using System.Collections.Generic;
using System.IO;
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnDecentralizeIoSystemData : PnObjectData
    {
        private readonly List<PnIoDeviceData> _pnIoDeviceDataList;

        public PnDecentralizeIoSystemData() : base(CompilerConstants.ClassRid.IOSystem)
        {
            _pnIoDeviceDataList = new List<PnIoDeviceData>();
        }

        public void AddIoDeviceData(PnIoDeviceData ioDeviceData)
        {
            _pnIoDeviceDataList.Add(ioDeviceData);
        }

        public override void SerializeChildren(BinaryWriter binaryWriter)
        {
            foreach (var pnIoDeviceData in _pnIoDeviceDataList)
            {
                pnIoDeviceData.Serialize(binaryWriter);
            }
        }
    }
}
