/*
 * Tests and changes single bits and masked bit fields in integer values. The object overloads
 * convert boxed integers through Convert. WithBit returns a value of the same runtime type as its
 * input. The ulong methods use IsSingleBit to check that a mask has exactly one bit before setting
 * or clearing it, and ClearMask and SetMask just call ApplyMask.
 */
using System;
using System.Globalization;

using ParameterValues;

namespace App.ParameterBlocks
{
internal static class BitMask
{
    public static bool IsBitSet(byte bit, object bitSet)
    {
        // Convert.ToUInt32 throws OverflowException for a negative value.
        return IsBitSet(bit, Convert.ToUInt32(bitSet, CultureInfo.InvariantCulture));
    }

    public static bool IsBitSet(byte bit, uint bitSet)
    {
        // C# takes a uint shift count modulo 32, so asking for bit 32 tests bit 0.
        uint num = ((uint)1 << bit);
        return (bitSet & num) != 0;
    }

    public static object WithBit(byte bit, object bitSet, bool value)
    {
        Type type = bitSet.GetType();
        uint num = ((uint)1 << bit);
        // Round-trips through the value's bits as uint, so the result has the input's runtime type;
        // a signed value keeps its sign bit. Setting a bit that does not fit an unsigned type makes
        // ChangeType throw OverflowException.
        uint num2 = unchecked((uint)Convert.ToInt64(bitSet, CultureInfo.InvariantCulture));
        num2 = (value ? (num2 | num) : (num2 & ~num));
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.SByte:
                return unchecked((sbyte)num2);
            case TypeCode.Int16:
                return unchecked((short)num2);
            case TypeCode.Int32:
                return unchecked((int)num2);
            default:
                return Convert.ChangeType(num2, type, CultureInfo.InvariantCulture);
        }
    }

    private static bool IsSingleBit(ulong bit)
    {
        // True only for a power of two: 8 & 7 is 0, while 6 & 5 is 4, and zero is excluded.
        return (bit != 0) && ((bit & (bit - 1)) == 0);
    }

    internal static bool ContainsAll(ulong maxValue, ulong bitSet)
    {
        // True when maxValue is nonzero and bitSet has no bits outside it. With maxValue 0x0F,
        // 0x05 passes and 0x15 fails.
        return (maxValue != 0) && ((bitSet & ~maxValue) == 0);
    }

    public static bool IsMaskSet(ulong bit, ulong bitSet)
    {
        if (!IsSingleBit(bit))
        {
            // Zero or a mask with several bits, such as 3, ends up here.
            throw new ArgumentOutOfRangeException(StringTable.GetString31(), StringTable.GetString32());
        }
        return (bit == (bitSet & bit));
    }

    public static ulong ApplyMask(ulong bit, ulong bitSet, bool value)
    {
        if (!IsSingleBit(bit))
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString31(), StringTable.GetString32());
        }
        bitSet = (value ? (bitSet | bit) : (bitSet & ~bit));
        return bitSet;
    }

    internal static ulong ClearMask(ulong bit, ulong bitSet)
    {
        return ApplyMask(bit, bitSet, false);
    }

    public static ulong SetMask(ulong bit, ulong bitSet)
    {
        return ApplyMask(bit, bitSet, true);
    }

    internal static bool MaskEquals(ulong maxValue, ulong value, ulong bitSet)
    {
        // The masked bits must equal value exactly, so any bit of value outside maxValue makes
        // this false.
        return value == (bitSet & maxValue);
    }

    internal static ulong MergeMask(ulong maxValue, ulong value, ulong bitSet)
    {
        // Clears the maxValue bits of bitSet, then ORs in value. For example, bitSet 0xF0F,
        // maxValue 0x0FF and value 0x012 give 0xF12.
        return bitSet & ~maxValue | value;
    }
}
}
