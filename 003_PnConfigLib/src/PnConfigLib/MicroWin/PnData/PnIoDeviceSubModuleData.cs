/*
 * Submodule record identified by the Submodule class ID, with no children.
 */
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnIoDeviceSubModuleData : PnObjectData
    {
        public PnIoDeviceSubModuleData() : base(CompilerConstants.ClassRid.Submodule)
        {
        }
    }
}
