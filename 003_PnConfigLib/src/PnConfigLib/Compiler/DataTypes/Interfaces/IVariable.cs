using System.Collections.Generic;
using PnConfigLib.Compiler.DataTypes.Variable;

namespace PnConfigLib.Compiler.DataTypes.Interfaces
{
    /// <summary>
    /// A value of a compiled node, written by CompileOutputSerializer.
    /// </summary>
    internal interface IVariable
    {
        CompilerConstants.AttributeId AttributeId { get; }

        DataType DataType { get; }

        ValueType ValueType { get; }
    }

    /// <summary>
    /// A node of the compiled tree.
    /// </summary>
    internal interface IProjectTreeNode
    {
        void GenerateChildren();

        void Compile();

        List<IVariable> Variables { get; }
    }
}
