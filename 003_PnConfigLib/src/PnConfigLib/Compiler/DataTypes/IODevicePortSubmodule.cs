/*
 * A leaf node for one port of an IO device or module. It uses the same ClassRID as plain
 * submodules. Compile adds, in order, the subslot-number key, the logical address, the decentral
 * data-records configuration and its transfer sequence.
 */
using PnConfigLib.DataModel.PCLObjects;
using ClassRid = PnConfigLib.Compiler.DataTypes.CompilerConstants.ClassRid;
using SlotNumber = PnConfigLib.Compiler.DataTypes.CompilerConstants.Keys;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class IODevicePortSubmodule : ProjectTreeNodeBase
    {
        public IODevicePortSubmodule(Port portSubmodule)
        {
            Name = HWCNBL.Utilities.AttributeUtilities.GetName(portSubmodule);
            ClassRID = ClassRid.Submodule;
            PCLObject = portSubmodule;
        }
        public override void Compile()
        {
            Variables.Add(CompileUtility.GetKey(PCLObject, CompilerConstants.Keys.SubslotNumber));
            Variables.Add(CompileUtility.GetLaddr(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsConfDecentral(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsTransferSequenceDecentral(PCLObject));
        }
    }
}
