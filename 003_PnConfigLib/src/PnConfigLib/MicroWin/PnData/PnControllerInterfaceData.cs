/*
 * Data object for a controller interface, created under the controller-interface class id; it adds
 * no members of its own.
 */
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnControllerInterfaceData : PnObjectData
    {
        public PnControllerInterfaceData() : base(CompilerConstants.ClassRid.ControllerInterface)
        {
        }
    }
}
