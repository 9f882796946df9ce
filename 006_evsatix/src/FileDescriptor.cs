using System;
using System.Runtime.InteropServices;

namespace evsatix
{
    /// <summary>
    /// Eight consecutive 32-bit fields with Pack = 1, so the on-disk descriptor is 32 bytes with no
    /// padding; MakeDescriptor writes fixed offsets 0..28 that must match this field order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    [Serializable]
    public struct FileDescriptor
    {
        /// <summary>
        /// 文件名相对于起始位置的偏移
        /// </summary>
        public UInt32 _nameOffset;
        /// <summary>
        /// 文件名长度
        /// </summary>
        public UInt32 _nameLength;
        /// <summary>
        /// 内容相对于起始位置的偏移
        /// </summary>
        public UInt32 _offset;
        /// <summary>
        /// 文件类型
        /// </summary>
        public UInt32 _flag;
        /// <summary>
        /// 文件体长度
        /// </summary>
        public UInt32 _size;
        /// <summary>
        /// 创建时间
        /// </summary>
        public UInt32 _timeCreate;
        /// <summary>
        /// 修改时间
        /// </summary>
        public UInt32 _timeModify;
        /// <summary>
        /// 访问时间
        /// </summary>
        public UInt32 _timeAccess;

        /// <summary>
        /// 本类的大小
        /// </summary>
        public static int size;
        static FileDescriptor()
        {
            // Cached once so layout code and descriptor writing agree on the record size used for
            // directory tables.
            size = Marshal.SizeOf(new FileDescriptor());
        }
    }
}
