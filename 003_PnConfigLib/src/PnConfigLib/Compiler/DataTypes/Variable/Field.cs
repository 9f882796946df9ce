/*
 * A keyed byte payload. Length is read from the value in the constructor, so a null value throws
 * there.
 */
namespace PnConfigLib.Compiler.DataTypes.Variable
{
    internal class Field
    {
        public Field(uint key, byte[] value)
        {
            Key = key;
            Value = value;
            Length = value.Length;
        }
        public uint Key { get; }
        public int Length { get; }
        public byte[] Value { get; }
    }
}
