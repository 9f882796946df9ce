/*
 * A fixed 4-byte UINT32 scalar that pairs an integer attribute id with an int value. The id is
 * stored in KeyAid. The explicit IVariable.AttributeId is never assigned, so it keeps its default
 * value.
 */
using PnConfigLib.Compiler.DataTypes.Interfaces;
using PnConfigLib.Compiler;

namespace PnConfigLib.Compiler.DataTypes.Variable
{
    internal class Key : IVariable
    {
        public Key(int aid, int value)
        {
            KeyAid = aid;
            Value = value;
            Length = 4;
            DataType = DataType.Scalar;
            ValueType = ValueType.UINT32;
        }
        public DataType DataType { get; }
        public int KeyAid { get; }
        public uint Length { get; }
        public int Value { get; }
        public ValueType ValueType { get; }
        CompilerConstants.AttributeId IVariable.AttributeId { get; }

    }
}
