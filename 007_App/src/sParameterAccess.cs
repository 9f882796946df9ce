/*
 * Pairs a parameter with its value, with Pack = 1 so that value follows parameter without padding.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sParameterAccess
{
    public sParameter parameter;
    public uValue value;
}
