/*
 * Holds a single RID and marks it as a UINT64 scalar. AttributeId and Length are never assigned,
 * so both keep their default values.
 */
using PnConfigLib.Compiler.DataTypes.Interfaces;

using static PnConfigLib.Compiler.DataTypes.Variable.ValueType;
using static PnConfigLib.Compiler.DataTypes.Variable.DataType;

namespace PnConfigLib.Compiler.DataTypes.Variable
{
    internal class Rid : IVariable
    {
        public Rid(uint rid)
        {
            DataType = Scalar;
            ValueType = UINT64;
            Value = rid;
        }
        public CompilerConstants.AttributeId AttributeId { get; }
        public DataType DataType { get; }
        public uint Length { get; }
        public uint Value { get; }
        public ValueType ValueType { get; }
    }
}
