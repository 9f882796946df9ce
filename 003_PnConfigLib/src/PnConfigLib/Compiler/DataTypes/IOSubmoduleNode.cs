/*
 * A leaf node for a submodule with inputs or outputs. It uses the same four variables as a port
 * node and, when one exists, an IO-mapping variable as well.
 */
using PnConfigLib.Compiler.DataTypes.Variable;
using PnConfigLib.DataModel.PCLObjects;
using ClassRid = PnConfigLib.Compiler.DataTypes.CompilerConstants.ClassRid;
using SlotNumber = PnConfigLib.Compiler.DataTypes.CompilerConstants.Keys;
using HWCNBL = PnConfigLib.HWCNBL;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class IOSubmoduleNode : ProjectTreeNodeBase
    {
        public IOSubmoduleNode(Submodule submodule, ClassRid classRID = ClassRid.IOSubmodule)
        {
            // A null submodule skips the name lookup, and the empty name set by the base
            // constructor is then replaced by "(Sub)Module".
            if (submodule != null)
                Name = HWCNBL.Utilities.AttributeUtilities.GetName(submodule);

            // An empty name returned by GetName is also replaced.
            if (string.IsNullOrEmpty(Name))
                Name = "(Sub)Module";

            ClassRID = classRID;
            PCLObject = submodule;
        }
        public override void Compile()
        {
            Variables.Add(CompileUtility.GetKey(PCLObject, CompilerConstants.Keys.SubslotNumber));
            Variables.Add(CompileUtility.GetLaddr(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsConfDecentral(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsTransferSequenceDecentral(PCLObject));

            // The "as" cast yields null when PCLObject is not a Submodule. The mapping is added
            // only when GetIoMapping returns a non-null value.
            var ioMapping = CompileUtility.GetIoMapping(PCLObject as Submodule);

            if (ioMapping != null)
                Variables.Add(ioMapping);
        }
    }
}
