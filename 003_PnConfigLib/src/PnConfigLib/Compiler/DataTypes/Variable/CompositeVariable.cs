/*
 * A variable that collects keyed byte fields and object elements. It starts as a SparseArray BLOB
 * with a length of 0, empty lists and hexadecimal output enabled. AddElement drops null elements
 * and elements whose value is null. AddField drops null fields and fields whose value is null or
 * has zero length. Neither method changes Length or Value.
 */
using System.Collections.Generic;
using PnConfigLib.Compiler.DataTypes.Interfaces;
namespace PnConfigLib.Compiler.DataTypes.Variable
{
    internal class CompositeVariable : IVariable
    {
        public CompositeVariable(CompilerConstants.AttributeId attributeId)
        {
            AttributeId = attributeId;
            DataType = DataType.SparseArray;
            ValueType = ValueType.BLOB;
            Length = 0;
            Fields = new List<Field>();
            Elements = new List<Element>();
            HasHexadecimalValues = true;
        }
        public CompilerConstants.AttributeId AttributeId { get; }
        public DataType DataType { get; set; }
        public System.Collections.Generic.List<Element> Elements { get; }
        public System.Collections.Generic.List<Field> Fields { get; }
        public bool HasHexadecimalValues { get; set; }
        public uint Length { get; set; }
        public byte[] Value { get; set; }
        public ValueType ValueType { get; set; }
        public void AddElement(Element element)
        {
            if (element?.Value == null)
                return;
            
            Elements.Add(element);
        }
        public void AddField(Field field)
        {
            if (field?.Value == null || field.Value.Length == 0)
                return;

            Fields.Add(field);
        }
    }
}
