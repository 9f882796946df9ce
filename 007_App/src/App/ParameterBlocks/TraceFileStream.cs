/*
 * Holds a file's bytes in memory together with the name they came from, so trace and configuration
 * data can be loaded from disk or from a zip entry, inspected as zip or gzip content, split into
 * inner zip entries, and written back to disk. Each factory copies the source fully into a new
 * instance and rewinds it to position 0 before returning it. The stored name, not the content,
 * decides whether the stream counts as a zip archive.
 */
using System;
using System.IO;
using System.IO.Compression;
using ParameterValues;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    internal class TraceFileStream : IOmsMemStream
    {
        private readonly string _oriFilePath;

        public override string OriFilePath
        {
            get { return _oriFilePath; }
        }

        /// <summary>
        /// The name is kept as given; the stream itself starts empty and grows as data is copied
        /// in.
        /// </summary>
        public TraceFileStream(string fileName) : base()
        {
            this._oriFilePath = fileName;
        }

        /// <summary>
        /// 从本地文件创建MemoryStream 实例
        /// </summary>
        /// <param name="localFilePath"></param>
        /// <returns></returns>
        public static TraceFileStream OpenFile(string localFilePath)
        {
            // 参数校验
            if (!File.Exists(localFilePath))
            {
                throw new FileNotFoundException(StringTable.GetString95(), localFilePath);
            }

            // FileShare.Read lets other readers keep the file open during the copy; the file
            // handle is released before the caller reads the memory copy.
            using (FileStream fs = new FileStream(localFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var memStream = new TraceFileStream(Path.GetFileName(localFilePath));
                fs.CopyTo(memStream);
                // CopyTo leaves the position at the end, so it is rewound for the caller's first
                // read.
                memStream.Position = 0;
                return memStream;
            }
        }

        /// <summary>
        /// 从本地压缩包创建MemoryStream 实例
        /// </summary>
        /// <param name="zipFilePath"></param>
        /// <param name="acxFileName"></param>
        /// <returns></returns>
        public static TraceFileStream OpenZipEntry(string zipFilePath, string acxFileName)
        {
            // 参数校验
            if (!File.Exists(zipFilePath))
            {
                throw new FileNotFoundException(StringTable.GetString96(), zipFilePath);
            }

            // 创建MemoryStream 实例
            var memStream = new TraceFileStream(acxFileName);

            // 获取zip文件中的acx文件
            using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
            {
                // GetEntry matches the entry's full path inside the archive, so a name without its
                // folder prefix is not found.
                var entry = archive.GetEntry(acxFileName);
                if (entry == null)
                {
                    throw new FileNotFoundException(StringTable.GetString97(), acxFileName);
                }

                // 复制ACX数据到MemoryStream
                using (Stream s = entry.Open())
                {
                    s.CopyTo(memStream);
                }
            }

            memStream.Position = 0;
            return memStream;
        }

        /// <summary>
        /// 获取zip文件中指定的文件创建MemoryStream 实例
        /// </summary>
        /// <param name="targetFileName">zip中的文件名</param>
        /// <returns></returns>
        public override IOmsMemStream GetZipInternalFileStream(string targetFileName)
        {
            // 参数校验
            if (string.IsNullOrEmpty(targetFileName))
            {
                throw new ArgumentException(StringTable.GetString98(), StringTable.GetString99());
            }

            // 对自身进行zip格式检查
            //      重置流位置
            this.Position = 0;
            // Only the original file name's suffix is checked here; the bytes themselves are
            // validated when ZipArchive reads them below.
            if (!IsZipFile())
            {
                throw new InvalidDataException(StringTable.GetString100());
            }

            // ZipArchive reads this instance as its source, so it must start at the beginning;
            // leaveOpen keeps this stream usable after the archive is disposed.
            Position = 0;
            var resultStream = new TraceFileStream(targetFileName);

            // 读取zip流并解压指定的文件
            using (var archive = new ZipArchive(this, ZipArchiveMode.Read, leaveOpen: true))
            {
                var entry = archive.GetEntry(targetFileName);
                if (entry == null)
                {
                    throw new FileNotFoundException(StringTable.GetString101(), targetFileName);
                }

                using (var entryStream = entry.Open())
                {
                    entryStream.CopyTo(resultStream);
                }
            }

            // The new stream is named after the entry, so a further GetZipInternalFileStream on it
            // succeeds only if that entry name itself has the zip suffix.
            resultStream.Position = 0;
            return resultStream;
        }

        /// <summary>
        /// IsZipStream
        /// </summary>
        /// <returns></returns>
        private bool IsZipFile()
        {
            return _oriFilePath.EndsWith(StringTable.GetString102(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 判断GZip内容
        /// </summary>
        /// <returns></returns>
        public override bool IsCompressed()
        {
            // Two bytes are needed for the signature check, so shorter content is an error rather
            // than a false result.
            if (this.Length < 2)
            {
                throw new InvalidOperationException(StringTable.GetString103());
            }

            long originalPosition = this.Position;
            try
            {
                this.Position = 0;
                int b1 = this.ReadByte();
                int b2 = this.ReadByte();
                // 0x1F 0x8B are the two leading magic bytes of the GZip format.
                return b1 == 0x1F && b2 == 0x8B;
            }
            finally
            {
                // The caller's read position is restored even if reading throws.
                this.Position = originalPosition;
            }
        }

        /// <summary>
        /// 返回zip文件中的文件名列表
        /// 调用本方法前，MemoryStream 的实例必须是一个zip文件的内容
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.List<string> GetZipFileList()
        {
            this.Position = 0; // 重置流位置
            var fileList = new System.Collections.Generic.List<string>();

            // Non-zip content makes ZipArchive throw InvalidDataException; leaveOpen keeps this
            // stream open afterwards.
            using (var archive = new ZipArchive(this, ZipArchiveMode.Read, leaveOpen: true))
            {
                foreach (var entry in archive.Entries)
                {
                    if (!string.IsNullOrEmpty(entry.Name)) // 跳过目录条目
                    {
                        // FullName keeps the entry's folder path, which is the form GetEntry in
                        // GetZipInternalFileStream matches.
                        fileList.Add(entry.FullName);
                    }
                }
            }

            return fileList;
        }

        /// <summary>
        /// SaveToLocal
        /// </summary>
        /// <param name="locaFilePath"></param>
        public override void SaveToLocal(string locaFilePath)
        {
            // ToArray copies all written bytes regardless of Position, and WriteAllBytes replaces
            // any existing file.
            byte[] data = this.ToArray();
            File.WriteAllBytes(locaFilePath, data);
        }

        /// <summary>
        /// IsEmpty
        /// </summary>
        /// <returns></returns>
        public override bool IsEmpty()
        {
            return this.Length == 0;
        }
    }
}
