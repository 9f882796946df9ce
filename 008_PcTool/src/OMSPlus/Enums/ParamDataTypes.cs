/*
 * Codes for a parameter's value type; Undefined is zero, so a default value carries no type.
 */
namespace OMSPlus.Enums
{
    public enum ParamDataTypes
    {
        Undefined = 0,
        Int8 = 1,
        Int16 = 2,
        Int32 = 3, 
        UInt8 = 4,
        UInt16 = 5,
        UInt32 = 6,
        Float32 = 7,
        Float64 = 8,
        Bool = 9
    }
}
