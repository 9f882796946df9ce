/*
 * Data object for one controller port, created under the controller-port class id, with a port
 * index that is stored and returned unchanged.
 */
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnControllerPortData : PnObjectData
    {
        private uint _portIndex;

        public uint PortIndex
        {
            get => _portIndex;
            set { _portIndex = value; }
        }

        public PnControllerPortData() : base(CompilerConstants.ClassRid.ControllerPort)
        {
        }
    }

}
