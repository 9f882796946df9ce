/*
 * A leaf node with the fixed name "Network Parameters" that holds a decentral device. Its Compile
 * adds one network-parameter configuration variable built from that device.
 */
using PnConfigLib.DataModel.PCLObjects;
using ClassRid = PnConfigLib.Compiler.DataTypes.CompilerConstants.ClassRid;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class IODeviceNetworkParameters : ProjectTreeNodeBase
    {
        public IODeviceNetworkParameters(DecentralDevice decentralDevice)
        {
            Name = "Network Parameters";
            DecentralDevice = decentralDevice;
            ClassRID = ClassRid.NetworkParameters;
        }
        private DecentralDevice DecentralDevice { get; }
        public override void Compile()
        {
            Variables.Add(CompileUtility.GenerateNetworkParamConfig(DecentralDevice));
        }
    }
}
