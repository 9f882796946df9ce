/*
 * A UINT64 scalar variable that refers to another object through its RID. Length is never
 * assigned, so it stays 0.
 */
using PnConfigLib.Compiler.DataTypes.Interfaces;

namespace PnConfigLib.Compiler.DataTypes.Variable
{
    internal class Link: IVariable
    {
        public Link(CompilerConstants.AttributeId attributeId, uint targetRID)
        {
            AttributeId = attributeId;
            DataType = DataType.Scalar;
            ValueType = ValueType.UINT64;
            TargetRID = targetRID;
        }
        public CompilerConstants.AttributeId AttributeId { get; }
        public DataType DataType { get; }
        public uint Length { get; }
        public uint TargetRID { get; }
        public ValueType ValueType { get; }
    }
}
