/*
 * Module proxy record with the ModuleProxy class ID and no children.
 */
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnIoDeviceModuleProxyData : PnObjectData
    {
        public PnIoDeviceModuleProxyData() : base(CompilerConstants.ClassRid.ModuleProxy)
        {
        }
    }
}
