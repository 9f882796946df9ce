/*
 * Represents a device's interface submodule in the compile tree as a plain Submodule; compiling
 * adds its subslot key, logical address, decentral data record configuration and transfer
 * sequence.
 */
using PnConfigLib.Compiler.DataTypes.Variable;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class IODeviceInterfaceSubmodule : ProjectTreeNodeBase
    {
        public IODeviceInterfaceSubmodule(Interface interfaceSubmodule)
        {
            Name = AttributeUtilities.GetName(interfaceSubmodule);
            ClassRID = CompilerConstants.ClassRid.Submodule;
            PCLObject = interfaceSubmodule;
        }

        public override void Compile()
        {
            Variables.Add(CompileUtility.GetKey(PCLObject, CompilerConstants.Keys.SubslotNumber));
            Variables.Add(CompileUtility.GetLaddr(PCLObject));
            // Decentral variants of the data record calls are used here, unlike the central
            // records on the controller interface.
            Variables.Add(CompileUtility.GetDataRecordsConfDecentral(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsTransferSequenceDecentral(PCLObject));
        }
    }
}
