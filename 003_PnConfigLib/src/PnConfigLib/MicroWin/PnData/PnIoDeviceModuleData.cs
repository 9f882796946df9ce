/*
 * Module-level record of the serialized PROFINET data tree. Besides its own header and frame data
 * inherited from PnObjectData, it owns lists of module proxies and submodules that are filled
 * through the Add methods and written after the module's own record.
 */
using System.Collections.Generic;
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnIoDeviceModuleData : PnObjectData
    {
        private readonly List<PnIoDeviceSubModuleData> _subModuleDataList;
        private readonly List<PnIoDeviceModuleProxyData> _pnIoDeviceModuleProxyDataList;

        /// <summary>
        /// The lists are returned directly, so items added through these getters are serialized
        /// too.
        /// </summary>
        public List<PnIoDeviceSubModuleData> SubModuleDataList
        {
            get { return _subModuleDataList; }
        }

        public List<PnIoDeviceModuleProxyData> PnIoDeviceModuleProxyDataList
        {
            get { return _pnIoDeviceModuleProxyDataList; }
        }

        public PnIoDeviceModuleData() : base(CompilerConstants.ClassRid.ModuleLean)
        {
            _subModuleDataList = new List<PnIoDeviceSubModuleData>();
            _pnIoDeviceModuleProxyDataList = new List<PnIoDeviceModuleProxyData>();
        }

        public void AddSubModuleData(PnIoDeviceSubModuleData subModuleData)
        {
            _subModuleDataList.Add(subModuleData);
        }

        public void AddModuleProxyData(PnIoDeviceModuleProxyData moduleProxyData)
        {
            _pnIoDeviceModuleProxyDataList.Add(moduleProxyData);
        }

        /// <summary>
        /// Children follow the module body, proxies first and then submodules, each in insertion
        /// order; this order fixes the byte layout of the module's children.
        /// </summary>
        public override void SerializeChildren(System.IO.BinaryWriter binaryWriter)
        {
            foreach (var item in _pnIoDeviceModuleProxyDataList)
            {
                item.Serialize(binaryWriter);
            }
            foreach (var item in _subModuleDataList)
            {
                item.Serialize(binaryWriter);
            }

        }
    }
}
