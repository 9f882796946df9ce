/*
 * Identifies one parameter by number and index, together with its eAcxDataType tag.
 */
using System.Runtime.InteropServices;
using Siemens.ES.OmsPlus;

/// <summary>
/// Pack = 1 puts parameterIndex at offset 2 and acxType at offset 4 with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 5)]
public struct sParameter
{
    public ushort parameterNumber;
    public ushort parameterIndex;
    public eAcxDataType acxType;
}
