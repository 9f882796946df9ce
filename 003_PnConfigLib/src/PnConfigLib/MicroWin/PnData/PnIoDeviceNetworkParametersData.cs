/*
 * Network parameters record; only its NetworkParameters class ID is set here.
 */
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnIoDeviceNetworkParametersData : PnObjectData
    {
        public PnIoDeviceNetworkParametersData() : base(CompilerConstants.ClassRid.NetworkParameters)
        {
        }
    }
}
