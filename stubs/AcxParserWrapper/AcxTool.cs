// Stand-in for the outside ACX library of the drive tools, which is not available here. Only the
// members that 002 and 008 call. An ACX document is XML text, stored GZip-compressed or plain; the
// two are told apart by the GZip magic bytes 1F 8B, as 007's TraceFileStream.IsCompressed does.
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;

namespace AcxParserWrapper
{
    public static class AcxTool
    {
        /// <summary>Reads the ACX document stored in the zip under its full entry name.</summary>
        public static XDocument LoadAcxFromZip(string zipFilePath, string acxFileName)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
            {
                ZipArchiveEntry entry = archive.GetEntry(acxFileName) ?? throw new FileNotFoundException(null, acxFileName);
                MemoryStream content = new MemoryStream();
                using (Stream s = entry.Open())
                    s.CopyTo(content);
                return LoadAcxFromMem(content);
            }
        }

        /// <summary>Reads the whole stream, whatever its position.</summary>
        public static XDocument LoadAcxFromMem(MemoryStream acx)
        {
            byte[] bytes = acx.ToArray();
            Stream stream = new MemoryStream(bytes);
            if (bytes.Length > 1 && bytes[0] == 0x1F && bytes[1] == 0x8B)
                stream = new GZipStream(stream, CompressionMode.Decompress);
            using (stream)
                return XDocument.Load(stream);
        }

        /// <summary>The document as ACX bytes, from the start of the stream.</summary>
        public static MemoryStream SaveToAcxMem(XDocument document, bool compressed)
        {
            MemoryStream acx = new MemoryStream();
            if (!compressed)
                document.Save(acx);
            else
                using (GZipStream zip = new GZipStream(acx, CompressionLevel.Optimal, true))
                    document.Save(zip);
            acx.Position = 0;
            return acx;
        }

        public static void SaveToAcxFile(XDocument document, string acxFilePath, bool compressed)
        {
            File.WriteAllBytes(acxFilePath, SaveToAcxMem(document, compressed).ToArray());
        }

        public static void AcxToXmlFile(string acxFilePath, string xmlFilePath)
        {
            LoadAcxFromMem(new MemoryStream(File.ReadAllBytes(acxFilePath))).Save(xmlFilePath);
        }

        public static void XmlToAcxFile(string xmlFilePath, string acxFilePath, bool compressed)
        {
            SaveToAcxFile(XDocument.Load(xmlFilePath), acxFilePath, compressed);
        }
    }
}
