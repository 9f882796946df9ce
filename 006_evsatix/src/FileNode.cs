/*
 * Turns one source file into an entry of the packed image, and serves as the base for directories.
 * Setup accepts a plain file, a shell shortcut whose target lies under the source root, or a
 * gzip-compressed copy held in memory, and it fixes the entry's flag, size and times. Locate and
 * LocateName then assign where its content and name go, and Build writes both at those positions.
 * MakeDescriptor turns the collected values into the 32-byte record held in a parent directory's
 * table. The compressed copy stays in memory from Setup until Build and is released by Dispose.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace evsatix
{
    /// <summary>
    /// Every successful Setup sets FOR_READ, READY_READ and SHARE_READ, plus DIRECTORY, LINK or
    /// COMPRESS_GZIP for those kinds, and no extra bit for a plain file.
    /// </summary>
    internal class FileNode:IDisposable
    {
        /// <summary>
        /// 目录标记
        /// </summary>
        public const UInt32 FILE_FLAG_DIRECTORY = (0x1 << 16);
        /// <summary>
        /// 为读
        /// </summary>
        public const UInt32 FILE_FLAG_FOR_READ = (0x1 << 30);
        /// <summary>
        /// 为读，且共享
        /// </summary>
        public const UInt32 FILE_FLAG_SHARE_READ = (0x1 << 26);
        /// <summary>
        /// 标记满足共享条件（保证符合shareread标记的条件）
        /// </summary>
        public const UInt32 FILE_FLAG_READY_READ = (0x1 << 22);
        /// <summary>
        /// 使用gzip压缩
        /// </summary>
        public const UInt32 FILE_FLAG_COMPRESS_GZIP = (0x1 << 18);
        /// <summary>
        /// 符号链接
        /// </summary>
        public const UInt32 FILE_FLAG_LINK = (0x1 << 15);

        /// <summary>
        /// 文件路径名
        /// </summary>
        public string PathName
        {
            get
            {
                return _pathName;
            }
            set
            {
                // Renaming recomputes the byte length with the same encoding Build writes, so the
                // root's new name and a shortcut stripped of .lnk get matching name slots.
                _pathName = value;
                NameLength = Encoding.Default.GetByteCount(Path.GetFileName(_pathName));
            }
        }
        /// <summary>
        /// 文件名长度
        /// </summary>
        protected Int32 NameLength
        {
            get;
            set;
        }
        /// <summary>
        /// 文件名相对于起始位置的偏移
        /// </summary>
        protected Int64 NameOffset
        {
            get;
            set;
        }
        /// <summary>
        /// 文件体相对于起始位置的偏移
        /// </summary>
        protected Int64 ContentOffset
        {
            get;
            set;
        }
        /// <summary>
        /// 文件标记
        /// </summary>
        protected UInt32 Flag
        {
            get;
            set;
        }
        /// <summary>
        /// 文件体长度
        /// </summary>
        protected Int64 Size
        {
            get;
            set;
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        protected UInt32 CreateTime
        {
            get;
            set;
        }
        /// <summary>
        /// 访问时间
        /// </summary>
        protected UInt32 AccessTime
        {
            get;
            set;
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        protected UInt32 ModifyTime
        {
            get;
            set;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="pathName"></param>
        public FileNode(string pathName)
        {
            PathName = pathName;
            NameLength = Encoding.Default.GetByteCount(Path.GetFileName(pathName));
            NameOffset = 0;
            ContentOffset = 0;
            Flag = 0;
            Size = 0;
            CreateTime = 0;
            AccessTime = 0;
            ModifyTime = 0;
        }
        public void Dispose()
        {
            // Only a compressed entry holds a buffer; other nodes have nothing to release.
            _compressCache?.Dispose();
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <returns></returns>
        public virtual bool Setup()
        {
            // Kept apart because PathName may lose its .lnk suffix below, while the times must
            // still come from the real file on disk.
            string absSrc = Path.GetFullPath(PathName);
            if(Utility.FileIsLink(absSrc))
            {//符号链接
                //获取
                string linkTarget = Utility.FileLinkTarget(absSrc);
                // A shortcut with neither arguments nor a target path yields null here and fails
                // Setup.
                if(linkTarget == null)
                {
                    Console.WriteLine($"{{{PathName}}} get link target fail.");
                    goto end;
                }
                // A link target is kept only if it resolves under the source root; it is stored
                // root-relative with forward slashes, e.g. root C:\web and target C:\web\img\a.png
                // give "/img/a.png".
                // The root ends in one separator, so a sibling folder that starts with its name is
                // outside, and "-sweb/" stores the same "/img/a.png" as "-sweb".
                var absRoot = Path.TrimEndingDirectorySeparator(Path.GetFullPath(Program.g_src)) + Path.DirectorySeparatorChar;
                // The check ignores case. A target not under the root is resolved against the
                // shortcut's own folder; Path.Combine keeps an already rooted target unchanged, so
                // an absolute path elsewhere still fails the second check.
                if (!linkTarget.StartsWith(absRoot,true,null))
                {//目标不是绝对路径
                    linkTarget = Path.Combine(Path.GetDirectoryName(absSrc), linkTarget);
                    linkTarget = Path.GetFullPath(linkTarget);
                    if (!linkTarget.StartsWith(absRoot,true,null))
                    {//目标路径不是根目录下的路径
                        Console.WriteLine($"{{{PathName}}} link target outside the root directory.");
                        goto end;
                    }
                }
                // Cutting one character short of the root length keeps the root's trailing
                // separator as the leading slash.
                linkTarget = linkTarget.Substring(absRoot.Length - 1);
                linkTarget = linkTarget.Replace('\\', '/');
                // A target equal to the root itself is outside the root and its separator, refused above.
                if(string.IsNullOrEmpty(linkTarget))
                {
                    Console.WriteLine($"{{{PathName}}} invalid link target.");
                    goto end;
                }
                _linkTarget = linkTarget;
                // The packed name drops the .lnk suffix, matched ignoring case, and the PathName
                // setter shortens NameLength to match.
                if (PathName.EndsWith(".lnk", true, null))
                {
                    PathName = PathName.Substring(0, PathName.Length - 4);
                }
                Flag = FILE_FLAG_FOR_READ | FILE_FLAG_READY_READ | FILE_FLAG_SHARE_READ | FILE_FLAG_LINK;
                // The bytes Build writes, as for names.
                Size = Encoding.Default.GetByteCount(_linkTarget);
            }
            else
            {//非符号链接
                // A link packed as an ordinary file (-nl) has its target's length, the bytes Build copies.
                var fileInfo = (FileInfo)(new FileInfo(PathName).ResolveLinkTarget(true) ?? new FileInfo(PathName));
                // A missing file, or a link whose final target is missing, fails Setup.
                if(!fileInfo.Exists)
                {
                    Console.WriteLine($"file {{{PathName}}} does not exist.");
                    goto end;
                }
                // With -z, CanCompress decides per file from the extension and the uncompressed
                // length.
                if (Program.g_gzip&&CanCompress(Path.GetExtension(PathName), fileInfo.Length))
                {//压缩文件
                    try
                    {
                        _compressCache = new MemoryStream();
                        // The wide sharing flags let the file be read while other processes hold
                        // it open for writing or deletion.
                        using (var fileReader = new FileStream(PathName,FileMode.Open,FileAccess.Read,FileShare.Read | FileShare.Write | FileShare.Delete))
                        {
                            // leaveOpen keeps the memory buffer usable after the gzip stream is
                            // disposed; that disposal flushes the gzip trailer, so Length below
                            // covers the whole compressed stream.
                            using (var compressStream = new System.IO.Compression.GZipStream(_compressCache, System.IO.Compression.CompressionMode.Compress, true))
                            {
                                Utility.CopyStream(fileReader, compressStream);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        Console.WriteLine($"compress file {{{PathName}}} fail, reason: {ex}");
                        goto end;
                    }
                    Flag = FILE_FLAG_FOR_READ | FILE_FLAG_READY_READ | FILE_FLAG_SHARE_READ | FILE_FLAG_COMPRESS_GZIP;
                    // The slot then holds only the gzip data, and its size is the compressed
                    // length rather than the original one.
                    Size = _compressCache.Length;
                }
                else
                {//不压缩文件
                    Flag = FILE_FLAG_FOR_READ | FILE_FLAG_READY_READ | FILE_FLAG_SHARE_READ;
                    Size = fileInfo.Length;
                }
            }
            // The size must fit the 32-bit descriptor field, and a value equal to UInt32.MaxValue
            // is refused too.
            if(!(Size < UInt32.MaxValue))
            {//文件太大
                Console.WriteLine($"file {{{PathName}}} too big, result size: {Size}.");
                goto end;
            }
            DateTime unility_time = new DateTime(1970, 1, 1);
            // For a shortcut these are the shortcut file's own times, not its target's.
            CreateTime = (UInt32)(File.GetCreationTimeUtc(absSrc) - unility_time).TotalSeconds;
            ModifyTime = (UInt32)(File.GetLastWriteTimeUtc(absSrc) - unility_time).TotalSeconds;
            AccessTime = (UInt32)(File.GetLastAccessTimeUtc(absSrc) - unility_time).TotalSeconds;

            return true;
        end:
            return false;
        }
        /// <summary>
        /// 内容定位
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public virtual Int64 Locate(Int64 offset)
        {
            // File content is not aligned: it starts where the previous entry ended, e.g. offset
            // 100 with Size 7 returns 107.
            ContentOffset = offset;
            return offset + Size;
        }
        /// <summary>
        /// 文件名定位
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public virtual Int64 LocateName(Int64 offset)
        {
            // Name slots are handed out in the same depth-first order as contents, starting after
            // all content.
            NameOffset = offset;
            return offset + NameLength;
        }
        /// <summary>
        /// 写出到文件
        /// </summary>
        /// <param name="fileWriter"></param>
        /// <returns></returns>
        public virtual bool Build(BinaryWriter fileWriter)
        {
            bool r = true;
            try
            {
                // Because every write seeks to the positions chosen by the locate passes, entries
                // can be built in any order.
                fileWriter.Seek((Int32)NameOffset, SeekOrigin.Begin);
                fileWriter.Write(Encoding.Default.GetBytes(Path.GetFileName(PathName)));
                fileWriter.Seek((Int32)ContentOffset, SeekOrigin.Begin);
                // A shortcut stores its root-relative target text as content, whose byte count
                // Setup put in Size.
                if(_linkTarget != null)
                {//符号链接
                    fileWriter.Write(Encoding.Default.GetBytes(_linkTarget));
                }
                else if (_compressCache != null)
                {//压缩文件
                    // The buffer is rewound because compression left its position at the end.
                    _compressCache.Seek(0, SeekOrigin.Begin);
                    Utility.CopyStream(_compressCache, fileWriter.BaseStream);
                }
                else
                {//非压缩文件
                    // A plain file is read again from disk and copied in full at its content
                    // offset.
                    using (var fileReader = new FileStream(PathName, FileMode.Open, FileAccess.Read,FileShare.Read | FileShare.Write | FileShare.Delete))
                    {
                        Utility.CopyStream(fileReader, fileWriter.BaseStream);
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure is printed and reported as false, which stops the parent's Build
                // loop.
                Console.WriteLine($"write file {{{PathName}}} fail, reason: {ex}");
                r = false;
            }
            return r;
        }

        /// <summary>
        /// 可支持压缩
        /// </summary>
        /// <param name="fileExt"></param>
        /// <param name="fileSize"></param>
        /// <returns></returns>
        internal bool CanCompress(string fileExt, Int64 fileSize)
        {
            // Files of 10240 bytes or more always pass. A smaller one is refused only for .jpg,
            // .gif or .png, compared ignoring case, e.g. a 5000-byte .PNG gives false and a
            // 5000-byte .css gives true.
            bool r = true;
            if (fileSize < 10240)
            {//小于10k
                if (!(String.Compare(fileExt, ".jpg", true) != 0
                        && String.Compare(fileExt, ".gif", true) != 0
                    )
                        || String.Compare(fileExt, ".png", true) == 0
                    )
                {
                    r = false;
                }
            }
            return r;
        }

        /// <summary>
        /// HostToNetworkOrder reverses the bytes on a little-endian host, so the later host-order
        /// writes yield big-endian fields.
        /// </summary>
        internal UInt32 H2N(Int32 value) { return (UInt32)System.Net.IPAddress.HostToNetworkOrder(value); }
        /// <summary>
        /// 封包文件节点内容
        /// </summary>
        /// <returns></returns>
        internal byte[] MakeDescriptor()
        {
            FileDescriptor descriptor;
            // The 64-bit offsets and size are cast to 32 bits; Setup's size check keeps Size
            // within range.
            if (Program.g_bigEndian)
            {
                descriptor._nameOffset = H2N((Int32)NameOffset);
                descriptor._nameLength = H2N(NameLength);
                descriptor._offset = H2N((Int32)ContentOffset);
                descriptor._flag = H2N((Int32)Flag);
                descriptor._size = H2N((Int32)Size);
                descriptor._timeCreate = H2N((Int32)CreateTime);
                descriptor._timeModify = H2N((Int32)ModifyTime);
                descriptor._timeAccess = H2N((Int32)AccessTime);
            }
            else
            {
                descriptor._nameOffset = (UInt32)NameOffset;
                descriptor._nameLength = (UInt32)NameLength;
                descriptor._offset = (UInt32)ContentOffset;
                descriptor._flag = Flag;
                descriptor._size = (UInt32)Size;
                descriptor._timeCreate = CreateTime;
                descriptor._timeModify = ModifyTime;
                descriptor._timeAccess = AccessTime;
            }

            byte[] bytes = new byte[FileDescriptor.size];

            // Each field is written into unmanaged memory at 4-byte steps from 0 to 28 in
            // FileDescriptor's field order, then copied out as 32 bytes.
            IntPtr intbuf = Marshal.AllocHGlobal(FileDescriptor.size);
            try
            {
                Marshal.WriteInt32(intbuf, 0, (Int32)descriptor._nameOffset);
                Marshal.WriteInt32(intbuf, 4, (Int32)descriptor._nameLength);
                Marshal.WriteInt32(intbuf, 8, (Int32)descriptor._offset);
                Marshal.WriteInt32(intbuf, 12, (Int32)descriptor._flag);
                Marshal.WriteInt32(intbuf, 16, (Int32)descriptor._size);
                Marshal.WriteInt32(intbuf, 20, (Int32)descriptor._timeCreate);
                Marshal.WriteInt32(intbuf, 24, (Int32)descriptor._timeModify);
                Marshal.WriteInt32(intbuf, 28, (Int32)descriptor._timeAccess);

                Marshal.Copy(intbuf, bytes, 0, FileDescriptor.size);
            }
            finally
            {
                // Freed in finally so the unmanaged buffer is released even if a write or the copy
                // throws.
                Marshal.FreeHGlobal(intbuf);
            }
            return bytes;
        }

        /// <summary>
        /// 原始路经名
        /// </summary>
        private string _pathName;
        /// <summary>
        /// 压缩后的内容缓存
        /// </summary>
        private MemoryStream _compressCache;
        /// <summary>
        /// 符号链接的目标
        /// </summary>
        private string _linkTarget;
    }
}
