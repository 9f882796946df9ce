/*
 * A variable that pairs an attribute id with an object value of any type. DataType and ValueType
 * keep their default values until they are set, and Length has no setter, so it stays 0.
 */
using PnConfigLib.Compiler.DataTypes.Interfaces;
using PnConfigLib.Compiler;

namespace PnConfigLib.Compiler.DataTypes.Variable
{
    internal class Element : IVariable
    {
        public object Value;
        public Element(CompilerConstants.AttributeId attributeId, object value)
        {
            AttributeId = attributeId;
            Value = value;
        }
        #region Implementation of IVariable
        public CompilerConstants.AttributeId AttributeId { get; }
        public DataType DataType { get; set; }
        public uint Length { get; }
        public ValueType ValueType { get; set; }

        #endregion
    }
}
