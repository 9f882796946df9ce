/*
 * Base class for every compiler tree node. It holds the node's name, class RID, data-model object,
 * child nodes and compiled variables. The serialization attributes write each node as an "Object"
 * tag with nested children, a ClassRID tag, a Name tag attribute and its variables. Subclasses
 * fill ChildNodes in GenerateChildren and add variables in Compile. Children are compiled only
 * when an override calls base.Compile.
 */
using System.Collections.Generic;
using PnConfigLib.Compiler.DataTypes.Interfaces;
using System.Xml.Serialization;

using ClassRid = PnConfigLib.Compiler.DataTypes.CompilerConstants.ClassRid;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.Compiler.DataTypes
{
    [SerializationProperties(Tag = "Object", IsParent = true)]
    internal class ProjectTreeNodeBase : IProjectTreeNode
    {
        public ProjectTreeNodeBase()
        {
            Name = "";
            PCLObject = null;
            ChildNodes = new System.Collections.Generic.List<IProjectTreeNode>();
            Variables = new System.Collections.Generic.List<IVariable>();
        }
        [SerializationProperties(IsParent = true)]
        public System.Collections.Generic.List<IProjectTreeNode> ChildNodes { get; set; }
        [SerializationProperties(Tag = "ClassRID", IsParent = false)]
        public ClassRid ClassRID { get; set; }
        [TagAttribute(TagAttributeName = "Name")]
        public string Name { get; set; }
        public PclObject PCLObject { get; set; }
        [VariableAttribute]
        public System.Collections.Generic.List<IVariable> Variables { get; set; }
        public virtual void Compile()
        {
            // With no children, the method returns at once.
            if (ChildNodes.Count <= 0) return;

            // Children are compiled in list order, and each child recurses through its own
            // Compile.
            foreach (var childNode in ChildNodes)
                childNode.Compile();
        }
        /// <summary>
        /// The empty default is used by nodes that have no children.
        /// </summary>
        public virtual void GenerateChildren()
        {
            
        }
    }
}
