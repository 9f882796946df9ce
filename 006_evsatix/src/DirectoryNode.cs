/*
 * Packs a source directory into the image. Setup builds child nodes recursively and reads the
 * directory's times. Locate and LocateName then assign content and name offsets, and Build writes
 * descriptors, names and child contents. These passes must run in that order. Each pass walks the
 * children sorted case-insensitively by their original path keys, so a directory's descriptor
 * table lines up with the offsets its children were given. A directory's content is a table of one
 * descriptor per child, and the root's own descriptor sits at offset zero of the output.
 */
using System;
using System.IO;
using System.Text;

namespace evsatix
{
    internal class DirectoryNode:FileNode
    {
        public DirectoryNode(string pathName) : base(pathName)
        {
            _subNodes = new StringDictionary<FileNode>();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public override bool Setup()
        {//遍历目录，获取信息
            var dir = new DirectoryInfo(PathName);
            // A missing directory fails this Setup and, through the recursion, every parent's
            // Setup as well.
            if(!dir.Exists)
            {//不存在
                Console.WriteLine($"directory {{{PathName}}} does not exist.");
                goto end;
            }

            bool error;
            error = false;
            // Files are set up before subdirectories; the first child that fails stops the scan,
            // and no flags or times are set on this node.
            var files = Directory.GetFiles(PathName);
            foreach(var file in files)
            {//添加文件节点
                var fileNode = new FileNode(file);
                if(!fileNode.Setup())
                {
                    error = true;
                    break;
                }
                _subNodes.AddTail(file, fileNode);
            }
            if (error)
            {
                goto end;
            }
            var dirs = Directory.GetDirectories(PathName);
            foreach (var dirPathName in dirs)
            {//添加目录节点
                var dirNode = new DirectoryNode(dirPathName);
                if(!dirNode.Setup())
                {
                    error = true;
                    break;
                }
                _subNodes.AddTail(dirPathName,dirNode);
            }
            if (error)
            {
                goto end;
            }

            Flag = FILE_FLAG_FOR_READ | FILE_FLAG_READY_READ | FILE_FLAG_SHARE_READ | FILE_FLAG_DIRECTORY;
            // The content is the child descriptor table, e.g. 5 children × 32-byte descriptors =
            // 160 bytes.
            Size = _subNodes.Count * FileDescriptor.size;

            // Times are whole seconds since 1970-01-01 UTC, cast down to the 32-bit descriptor
            // fields.
            DateTime unility_time = new DateTime(1970, 1, 1);
            CreateTime = (UInt32)(Directory.GetCreationTimeUtc(PathName) - unility_time).TotalSeconds;
            ModifyTime = (UInt32)(Directory.GetLastWriteTimeUtc(PathName) - unility_time).TotalSeconds;
            AccessTime = (UInt32)(Directory.GetLastAccessTimeUtc(PathName) - unility_time).TotalSeconds;

            return true;
        end:
            return false;
        }
        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public override Int64 Locate(Int64 offset)
        {
            // Only the root is located from 0; this skips the 32 bytes where Build later writes
            // the root's own descriptor.
            if(0 == offset)
            {
                offset += FileDescriptor.size;
            }

            #region 4字节对齐
            // Only directory tables are aligned, e.g. offset 37 has remainder 1 and moves to 40;
            // file contents follow each other unaligned.
            var align = offset % 4;
            if (0 != align)
            {
                offset += 4 - align;
            }
            #endregion

            ContentOffset = offset;
            // The children's contents follow this table, each subtree laid out depth-first before
            // the next sibling.
            offset += Size;
            var sortList = _subNodes.GetNameList();
            sortList.Sort((x,y) => { return String.Compare(x, y, true); });
            foreach (var filePathName in sortList)
            {
                var node = _subNodes[filePathName];
                offset = node.Locate(offset);
            }
            return offset;
        }
        /// <summary>
        /// 文件名定位
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public override Int64 LocateName(Int64 offset)
        {
            // Names are packed back to back with no separator or terminator; each descriptor's
            // name length marks where a name ends.
            NameOffset = offset;
            offset += NameLength;

            var sortList = _subNodes.GetNameList();
            sortList.Sort((x, y) => { return String.Compare(x, y, true); });
            foreach (var filePathName in sortList)
            {
                var node = _subNodes[filePathName];
                offset = node.LocateName(offset);
            }
            return offset;
        }
        /// <summary>
        /// 写出到文件
        /// </summary>
        /// <param name="fileWriter"></param>
        /// <returns></returns>
        public override bool Build(BinaryWriter fileWriter)
        {
            // Locate(0) places the root's table exactly at the descriptor size, while deeper
            // tables start past the root's table.
            if (FileDescriptor.size == ContentOffset)
            {//为根目录
                var rootFileDescriptor = MakeDescriptor();
                fileWriter.Seek(0, SeekOrigin.Begin);
                fileWriter.Write(rootFileDescriptor);
            }
            fileWriter.Seek((Int32)NameOffset, SeekOrigin.Begin);
            fileWriter.Write(Encoding.Default.GetBytes(Path.GetFileName(PathName)));
            var sortList = _subNodes.GetNameList();
            sortList.Sort((x, y) => { return String.Compare(x, y, true); });
            // Descriptors are written in the same sort order Locate and LocateName used, so entry
            // i describes the i-th laid-out child.
            fileWriter.Seek((Int32)ContentOffset, SeekOrigin.Begin);
            foreach (var filePathName in sortList)
            {
                var node = _subNodes[filePathName];
                var fileDescriptorBytes = node.MakeDescriptor();
                fileWriter.Write(fileDescriptorBytes);
            }
            bool error = false;
            // Children are built only after the whole table is written; each one seeks to its own
            // offsets.
            foreach (var filePathName in sortList)
            {
                var node = _subNodes[filePathName];
                if(!node.Build(fileWriter))
                {
                    error = true;
                    break;
                }
            }
            if(error)
            {
                goto end;
            }
            return true;
        end:
            return false;
        }

        /// <summary>
        /// 子节点
        /// </summary>
        private StringDictionary<FileNode> _subNodes;
    }
}
