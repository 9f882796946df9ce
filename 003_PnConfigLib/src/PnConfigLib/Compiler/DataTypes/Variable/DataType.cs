namespace PnConfigLib.Compiler.DataTypes.Variable
{
    /// <summary>
    /// The shape of a variable's value, written as the Datatype of the output.
    /// </summary>
    internal enum DataType
    {
        Scalar,
        SparseArray
    }

    /// <summary>
    /// The type of a variable's value, written as the Valuetype of the output.
    /// </summary>
    internal enum ValueType
    {
        UINT16,
        UINT32,
        UINT64,
        BLOB,
        STRUCT
    }
}
