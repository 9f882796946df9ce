/*
 * A generic holder for a single value. Callers must set DataType and ValueType themselves, as
 * GetModuleProxyLAddr does. Length stays 0.
 */
using PnConfigLib.Compiler.DataTypes.Interfaces;

namespace PnConfigLib.Compiler.DataTypes.Variable
{
    internal class SimpleVariable<T> : IVariable
    {
        public SimpleVariable(CompilerConstants.AttributeId attributeId, T value)
        {
            AttributeId = attributeId;
            Value = value;
        }
        public CompilerConstants.AttributeId AttributeId { get; }
        public DataType DataType { get; set; }
        public uint Length { get; }
        public T Value { get; }
        public ValueType ValueType { get; set; }
    }
    
}
