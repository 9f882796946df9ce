/*
 * Represents a controller's interface submodule in the compile tree and collects its subslot key,
 * logical address, central data records and link as variables.
 */
using PnConfigLib.Compiler.DataTypes.Variable;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class ControllerInterfaceSubmodule : ProjectTreeNodeBase
    {
        public ControllerInterfaceSubmodule(Interface interfaceSubmodule)
        {
            Name = AttributeUtilities.GetName(interfaceSubmodule);
            ClassRID = CompilerConstants.ClassRid.ControllerInterface;
            PCLObject = interfaceSubmodule;
        }

        public override void Compile()
        {
            Variables.Add(CompileUtility.GetKey(PCLObject, CompilerConstants.Keys.SubslotNumber));
            Variables.Add(CompileUtility.GetLaddr(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsCentral(PCLObject));
            // The cast holds because the constructor stores an Interface as PCLObject; these
            // variables are added before base.Compile runs.
            Variables.Add(CompileUtility.GetLink((Interface)PCLObject));
            base.Compile();
        }
    }
}
