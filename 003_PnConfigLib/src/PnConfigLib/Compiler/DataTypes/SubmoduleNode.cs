/*
 * A leaf node for a submodule without IO flags. It falls back to the parent object's name when the
 * submodule has none. Compile adds the subslot-number key, the logical address, the decentral
 * data-records configuration, the transfer sequence and, when available, an IO mapping.
 */
using PnConfigLib.Compiler.DataTypes.Variable;
using PnConfigLib.DataModel.PCLObjects;
using ClassRid = PnConfigLib.Compiler.DataTypes.CompilerConstants.ClassRid;
using SlotNumber = PnConfigLib.Compiler.DataTypes.CompilerConstants.Keys;
using HWCNBL = PnConfigLib.HWCNBL;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class SubmoduleNode : ProjectTreeNodeBase
    {
        public SubmoduleNode(Submodule submodulePclObject, ClassRid classRID = CompilerConstants.ClassRid.Submodule)
        {
            var name = HWCNBL.Utilities.AttributeUtilities.GetName(submodulePclObject);

            // Both a null name and an empty name fall back to the parent's name.
            if (string.IsNullOrEmpty(name))
                Name = HWCNBL.Utilities.AttributeUtilities.GetName(submodulePclObject.ParentObject);
            else
                Name = name;

            ClassRID = classRID;
            PCLObject = submodulePclObject;
        }
        public override void Compile()
        {
            Variables.Add(CompileUtility.GetKey(PCLObject,CompilerConstants.Keys.SubslotNumber));
            Variables.Add(CompileUtility.GetLaddr(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsConfDecentral(PCLObject));
            Variables.Add(CompileUtility.GetDataRecordsTransferSequenceDecentral(PCLObject));

            // The cast throws if PCLObject is not a Submodule. The mapping is added only when
            // GetIoMapping returns non-null.
            var ioMapping = CompileUtility.GetIoMapping((Submodule) PCLObject);

            if(ioMapping != null)
                Variables.Add(CompileUtility.GetIoMapping((Submodule)PCLObject));
        }
    }
}
