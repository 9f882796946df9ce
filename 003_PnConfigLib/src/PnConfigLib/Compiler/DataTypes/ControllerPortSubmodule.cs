/*
 * Represents a controller port submodule in the compile tree; compiling it adds its subslot key,
 * logical address and central data records, but no link, unlike the interface node.
 */
using PnConfigLib.Compiler.DataTypes.Variable;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class ControllerPortSubmodule : ProjectTreeNodeBase
    {
        public ControllerPortSubmodule(Port portSubmodule)
        {
            Name = AttributeUtilities.GetName(portSubmodule);
            // Ports get their own class id, distinct from the controller interface.
            ClassRID = CompilerConstants.ClassRid.ControllerPort;
            PCLObject = portSubmodule;
        }

        public override void Compile()
        {
            Variables.Add(CompileUtility.GetKey(PCLObject, CompilerConstants.Keys.SubslotNumber));
            Variables.Add(CompileUtility.GetLaddr(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsCentral(PCLObject));

            base.Compile();
        }
    }
}
