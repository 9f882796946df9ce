/*
 * Overlays every value kind at offset 0, so writing one field overwrites the bytes that all the
 * others read. binaryLength sits at offset 8, past the 8-byte double and the pointers, inside the
 * fixed 16-byte size.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct uValue
{
    [FieldOffset(0)]
    public bool boolean;

    [FieldOffset(0)]
    public sbyte integer8;

    [FieldOffset(0)]
    public short integer16;

    [FieldOffset(0)]
    public Int32 integer32;

    [FieldOffset(0)]
    public byte unsigned8;

    [FieldOffset(0)]
    public ushort unsigned16;

    [FieldOffset(0)]
    public UInt32 unsigned32;

    [FieldOffset(0)]
    public float flt;

    [FieldOffset(0)]
    public double dbl;

    [FieldOffset(0)]
    public IntPtr str;

    [FieldOffset(0)]
    public IntPtr binaryData;

    [FieldOffset(8)]
    public ulong binaryLength;
}
