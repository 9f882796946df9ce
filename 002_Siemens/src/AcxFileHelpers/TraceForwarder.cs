/*
 * Builds and reads trace configuration archives, and passes zip work to ZipArchiveHelper.
 * TraceForwarder derives from ITraceInterface, whose static methods call into TraceForwarder,
 * which hands each call to ZipArchiveHelper or TraceConfigStore. Export writes the config through
 * AcxTool into a fresh work folder under destDir, zips an empty file into an inner archive, packs
 * both into one archive, moves it into destDir and deletes the work folder. Import checks the
 * path's suffix, then loads one named entry as XML and passes it to a parser.
 */
using AcxParserWrapper;
using Resources;
using Siemens.ES.CDParser.Trace;
using Siemens.ES.DataHandler;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace AcxFileHelpers
{
    internal class TraceForwarder : ITraceInterface
    {
        #region utility functions

        public static void ZipFileList(List<string> fileList, string destinationZipFilePath)
        {
            ZipArchiveHelper.ZipFiles(fileList, destinationZipFilePath);
        }

        public static List<string> UnzipArchive(string sourceZipFilePath, string destinationFolder = null)
        {
            return ZipArchiveHelper.ExtractZip(sourceZipFilePath, destinationFolder);
        }

        public static MemoryStream ZipStream(MemoryStream sourceStream, string fileNameInZip)
        {
            return ZipArchiveHelper.ZipStream(sourceStream, fileNameInZip);
        }

        #endregion

        #region API for Trace

        public static string ExportTraceConfig(TraceConfig config, string destDir)
        {
            return TraceConfigStore.BuildConfigArchive(config, destDir);
        }

        public static TraceConfig ImportTraceConfig(string configZipFilePath)
        {
            return TraceConfigStore.ReadConfigArchive(configZipFilePath);
        }

        public static void ImportTraceData(string traceDataZipFilePath)
        {
            TraceConfigStore.ReadTraceDataArchive(traceDataZipFilePath);
        }
        #endregion

    }
    internal class TraceConfigStore
    {
        public static string BuildConfigArchive(TraceConfig config, string destDir)
        {
            // A new GUID per call keeps the work folder unique, so repeated or parallel exports
            // into the same destDir do not share temporary files.
            string _guid_str = Guid.NewGuid().ToString();
            string targetDir = Path.Combine(destDir, _guid_str);
            string axaRelPath = Path.Combine(targetDir, StringTable.ResourceText52());
            string csvRelPath = Path.Combine(targetDir, StringTable.ResourceText53());
            string csvFileName = Path.Combine(csvRelPath, StringTable.ResourceText54());
            string tdataZipName = Path.Combine(targetDir, StringTable.ResourceText55());
            string lvctrFileName = Path.Combine(targetDir, StringTable.ResourceText56());
            // The final archive lands directly in destDir under a fixed name. A second export to
            // the same destDir replaces the earlier archive.
            string fullPathFileName = Path.Combine(destDir, StringTable.ResourceText56());
            try
            {
                // Handling AXA file.
                // Set up data folder for target zip file.
                Directory.CreateDirectory(targetDir);
                // Using ACX to write the axa file to the target dir.
                AcxTool.SaveToAcxFile(TraceConfigParser.SaveConfig(config), axaRelPath, false);

                // Handling CSV file.
                Directory.CreateDirectory(csvRelPath);
                // Closing the returned stream at once leaves an empty file and releases its handle
                // before the folder is zipped and later deleted.
                File.Create(csvFileName).Close();
                // The inner archive is written to targetDir, outside the folder being zipped, so
                // it never contains itself.
                ZipFile.CreateFromDirectory(csvRelPath, tdataZipName);

                // CompressFiles forwards to TraceForwarder.ZipFileList and from there to
                // ZipArchiveHelper.ZipFiles.
                ITraceInterface.CompressFiles(new List<string> { axaRelPath, tdataZipName }, lvctrFileName);
                File.Move(lvctrFileName, fullPathFileName, true);
                Directory.Delete(targetDir, true);
                return fullPathFileName;
            }
            catch (Exception)
            {
                // Any exception in the steps above is caught, and the caller gets table entry 5
                // instead of a path; nothing is thrown.
                return StringTable.ResourceText5();
            }
            
        }

        public static TraceConfig ReadConfigArchive(string configZipFilePath)
        {
            // Only paths ending in table entry 57, compared case-insensitively, are opened; any
            // other path gives null, and a null path throws here.
            if (!configZipFilePath.EndsWith(StringTable.ResourceText57(), StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            // The entry name is the same table text that BuildConfigArchive uses to name the axa
            // file.
            System.Xml.Linq.XDocument axaContent = AcxTool.LoadAcxFromZip(configZipFilePath, StringTable.ResourceText52());
            var config = TraceConfigParser.LoadConfigFromXML(axaContent);
            return config;
        }

        public static void ReadTraceDataArchive(string traceDataZipFilePath)
        {
            if (!traceDataZipFilePath.EndsWith(StringTable.ResourceText57(), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // The parsed data is not returned to the caller.
            System.Xml.Linq.XDocument data = AcxTool.LoadAcxFromZip(traceDataZipFilePath, StringTable.ResourceText58());
            TraceRecordParser.LoadTraceDataFromXML(data);
        }
        
    }

}
