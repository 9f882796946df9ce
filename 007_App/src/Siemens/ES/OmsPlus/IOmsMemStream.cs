/*
 * Abstract in-memory stream contract for trace files; its static factories load a local file or a
 * single zip entry through TraceFileStream, so each instance they return is a TraceFileStream
 * rewound to position 0.
 */
using System.Collections.Generic;
using System.IO;
using App.ParameterBlocks;

namespace Siemens.ES.OmsPlus
{
    public abstract class IOmsMemStream : MemoryStream
    {
        public abstract bool IsEmpty();

        public abstract void SaveToLocal(string locaFilePath);

        public abstract string OriFilePath { get; }

        public abstract bool IsCompressed();

        public abstract List<string> GetZipFileList();

        public abstract IOmsMemStream GetZipInternalFileStream(string targetFileName);

        public static IOmsMemStream InitWithFile(string filePath)
        {
            return TraceFileStream.OpenFile(filePath);
        }

        /// <summary>
        /// acxFileName must be the entry's full path inside the archive.
        /// </summary>
        public static IOmsMemStream InitWithZipFile(string zipFilePath, string acxFileName)
        {
            return TraceFileStream.OpenZipEntry(zipFilePath, acxFileName);
        }

        protected IOmsMemStream()
        {
        }
    }
}
