using PNConfigLib.Compiler.DataTypes;

namespace PNConfigLib.MicroWin.PnData
{
    internal class PnControllerInterfaceData : PnObjectData
    {
        public PnControllerInterfaceData() : base(CompilerConstants.ClassRid.ControllerInterface)
        {
        }
    }
}
