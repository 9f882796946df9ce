namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// Writes the fields of a record in network byte order.
    /// </summary>
    internal static class Transformator
    {
        internal static void Write16(byte[] buffer, int offset, ushort value)
        {
            BufferManager.Write16(buffer, offset, value);
        }

        /// <summary>
        /// The block header: type, length (from the version on) and version 1.0.
        /// </summary>
        internal static void WriteHeader(byte[] buffer, ushort blockType, ushort blockLength)
        {
            BufferManager.Write16(buffer, 0, blockType);
            BufferManager.Write16(buffer, 2, blockLength);
            BufferManager.Write16(buffer, 4, 0x0100);
        }
    }
}
