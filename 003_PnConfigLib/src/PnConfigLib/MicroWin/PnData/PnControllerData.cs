/*
 * Models the controller in the binary output under the central-device class id. It owns one
 * interface object and a list of port objects. SerializeChildren writes the interface first and
 * then each port in the order AddPortData received them, so the order in which ports are attached
 * is the order in the file.
 */
using System.Collections.Generic;
using System.IO;
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnControllerData : PnObjectData
    {
        private PnControllerInterfaceData _pnControllerInterfaceData;
        private readonly List<PnControllerPortData> _pnPortData;

        public PnControllerData() : base(CompilerConstants.ClassRid.CentralDevice)
        {
            _pnPortData = new List<PnControllerPortData>();
        }
        
        public PnControllerInterfaceData PnControllerInterfaceData
        {
            get => _pnControllerInterfaceData;

            set => _pnControllerInterfaceData = value;
        }

        public void AddPortData(PnControllerPortData pnControllerPortData)
        {
            _pnPortData.Add(pnControllerPortData);
        }

        public override void SerializeChildren(BinaryWriter binaryWriter)
        {
            // The interface must be assigned before serializing. If it is left unset it is null,
            // and this call throws.
            _pnControllerInterfaceData.Serialize(binaryWriter);

            foreach (var controllerPortData in _pnPortData)
            {
                controllerPortData.Serialize(binaryWriter);
            }
        }
    }
}
