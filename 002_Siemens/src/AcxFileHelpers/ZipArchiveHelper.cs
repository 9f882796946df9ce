/*
 * Packs files into a ZIP on disk, unpacks a ZIP on disk into a folder, and wraps one in-memory
 * stream as a single-entry ZIP in memory. The three methods are independent and share no state.
 */
namespace AcxFileHelpers
{
    using Resources;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;

    internal class ZipArchiveHelper
    {
        public static void ZipFiles(List<string> filePaths, string zipFilePath)
        {
            // ZipFile.Open in Create mode makes a new file and throws if zipFilePath already
            // exists.
            using (ZipArchive archive = ZipFile.Open(zipFilePath, ZipArchiveMode.Create))
            {
                foreach (string filePath in filePaths)
                {
                    // Entries are stored flat under the file name alone, so the folder structure
                    // of the inputs is dropped.
                    string entryName = Path.GetFileName(filePath);
                    archive.CreateEntryFromFile(filePath, entryName);
                }
            }
        }

        public static List<string> ExtractZip(string zipFilePath, string targetDirectory = null)
        {
            List<string> extractedFiles = new List<string>();
            if (string.IsNullOrEmpty(targetDirectory))
            {
                // With no target given, files go next to the archive; a bare archive name gives an
                // empty directory, which the next step turns into the current directory.
                targetDirectory = Path.GetDirectoryName(zipFilePath);
            }

            string baseDirectory = Path.GetFullPath(string.IsNullOrEmpty(targetDirectory) ? "." : targetDirectory);
            // The trailing separator makes the prefix test exact; without it, a base of "out"
            // would also accept paths inside a sibling folder named "output".
            if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseDirectory += Path.DirectorySeparatorChar;
            }

            using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string destinationPath = Path.Combine(targetDirectory, entry.FullName);
                    string fullDestinationPath = Path.GetFullPath(destinationPath);
                    // An entry whose resolved path leaves the base, such as "../x.txt", stops
                    // extraction with IOException; files already extracted stay on disk.
                    if (!fullDestinationPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new IOException("Zip entry '" + entry.FullName + "' is outside the target directory.");
                    }

                    string destinationDirectory = Path.GetDirectoryName(fullDestinationPath);
                    if (!Directory.Exists(destinationDirectory))
                    {
                        Directory.CreateDirectory(destinationDirectory);
                    }

                    // A folder entry ("sub/") is only its folder, made above; it has no file to write.
                    if (entry.Name.Length == 0)
                    {
                        continue;
                    }

                    // Existing files are overwritten, and the returned list holds the combined
                    // paths rather than the resolved full paths.
                    entry.ExtractToFile(destinationPath, true);
                    extractedFiles.Add(destinationPath);
                }
            }

            return extractedFiles;
        }

        public static MemoryStream ZipStream(MemoryStream source, string entryName)
        {
            if (source == null)
            {
                throw new ArgumentNullException(StringTable.ResourceText48(), StringTable.ResourceText49());
            }

            if (string.IsNullOrEmpty(entryName))
            {
                throw new ArgumentException(StringTable.ResourceText50(), StringTable.ResourceText51());
            }

            MemoryStream zipStream = new MemoryStream();
            // leaveOpen is true, so disposing the archive, which writes the ZIP directory, does
            // not close zipStream; the caller owns and disposes it.
            using (ZipArchive archive = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
            {
                ZipArchiveEntry entry = archive.CreateEntry(entryName, CompressionLevel.Optimal);
                // Rewinding copies the whole source whatever its position was; afterwards source
                // is left at its end.
                source.Position = 0;
                using (Stream entryStream = entry.Open())
                {
                    source.CopyTo(entryStream);
                }
            }

            // Rewound so the caller can read the finished ZIP from its start.
            zipStream.Position = 0;
            return zipStream;
        }
    }
}
