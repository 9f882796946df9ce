using AcxFileHelpers;
using AcxParserWrapper;
using Siemens.ES.CDParser.Trace;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Siemens.ES.DataHandler
{
    /// <summary>
    /// Set of APIs for trace
    /// </summary>
    public abstract class ITraceInterface
    {
        #region utility functions

        /// <summary>
        /// Zips the given files into one archive at the destination path.
        /// </summary>
        public static void CompressFiles(List<string> fileList, string destinationZipFilePath)
        {
            TraceForwarder.ZipFileList(fileList, destinationZipFilePath);
        }

        /// <summary>
        /// destinationFolder stays null unless given and is passed on unchanged. The list that
        /// comes back is whatever the zip helper reports.
        /// </summary>
        public static List<string> Decompress(string sourceZipFilePath, string destinationFolder = null)
        {
            return TraceForwarder.UnzipArchive(sourceZipFilePath, destinationFolder);
        }

        /// <summary>
        /// The returned stream is a new object from the helper. The caller still owns sourceStream.
        /// </summary>
        public static MemoryStream CompressToZip(MemoryStream sourceStream, string fileNameInZip)
        {
            return TraceForwarder.ZipStream(sourceStream, fileNameInZip);
        }

        #endregion

        #region API for Trace

        /// <summary>
        /// Generate the configuring files and zip them into one archive file in the destination directory.
        /// </summary>
        public static string GenerateTraceConfig(TraceConfig config, string destDir)
        {
            // On failure this does not throw. It returns StringTable.ResourceText5(), so callers
            // must compare the result with that value.
            return TraceForwarder.ExportTraceConfig(config, destDir);
        }

        /// <summary>
        /// Using ACX to read the configuration in the archive and return TraceConfig object
        /// </summary>
        public static TraceConfig LoadTraceConfig(string configZipFilePath)
        {
            // Returns null when the path does not have the expected extension.
            return TraceForwarder.ImportTraceConfig(configZipFilePath);
        }

        /// <summary>
        /// Nothing comes back and no error is raised for a wrong extension. The parsed data stays
        /// inside the parser.
        /// </summary>
        public static void LoadTraceData(string traceDataZipFilePath)
        {
            TraceForwarder.ImportTraceData(traceDataZipFilePath);
        }

        #endregion
    }
}
