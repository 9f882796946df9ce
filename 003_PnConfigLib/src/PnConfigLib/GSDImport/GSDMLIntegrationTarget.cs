/*
 * Reads metadata from the name of a GSDML file. Version returns the uppercased text between the
 * first and the second hyphen of the file name. Revision parses a trailing date, optionally
 * followed by a time, into a DateTime and formats it with the invariant culture. Names that do not
 * match give an empty Version or a default DateTime.
 */
using System;
using System.IO;
using System.Globalization;

namespace PnConfigLib.GSDImport
{
    internal class GsdmlIntegrationTarget
    {
        /// <summary>
        /// Length of the yyyyMMdd date segment.
        /// </summary>
        private const int s_DateLength = 8;
        /// <summary>
        /// Length of the HHmmss time segment.
        /// </summary>
        private const int s_TimeLength = 6;
        public FileInfo SourceFile { get; private set; }
        public GsdmlIntegrationTarget(FileInfo sourceFile)
        {
            SourceFile = sourceFile;
        }
        #region Properties
        /// <summary>
        /// When parsing fails, the default DateTime is what gets formatted.
        /// </summary>
        public string Revision => GetRevision(SourceFile.Name).ToString(CultureInfo.InvariantCulture);
        public string Version => GetGsdRevision(SourceFile.Name);
        #endregion Properties
        #region Private
        /// <summary>
        /// Gets the GSD revision from the file name.
        /// </summary>
        /// <param name="path">The full path of the GSD file.</param>
        /// <returns>The GSD revision.</returns>
        private static string GetGsdRevision(string path)
        {
            // Directories and the extension are removed before searching for hyphens.
            var filename = Path.GetFileNameWithoutExtension(path);
            var gsdRev = string.Empty;
            // The revision is the part between the first and the second hyphen
            if (filename != null && filename.IndexOf('-') != -1)
            {
                // Keeps everything after the first hyphen. For example, "ab-cd-ef" becomes
                // "cd-ef", which then gives "CD". A name like "ab-cd" has no second hyphen and
                // gives an empty string.
                var subfilename = filename.Substring(
                    filename.IndexOf("-", StringComparison.Ordinal) + 1);

                if (subfilename.IndexOf('-') != -1)
                {
                    gsdRev = subfilename.Substring(0,
                        subfilename.IndexOf("-", StringComparison.Ordinal))
                                .ToUpperInvariant();
                }
            }
            return gsdRev;
        }
        private DateTime GetRevision(string path)
        {
            var date = "00000000";
            var str = Path.GetFileNameWithoutExtension(path);

            // Names containing "-TEXT-" in any case have their last eight characters removed
            // before the date is searched for.
            if (str.ToUpperInvariant().Contains("-TEXT-"))
            {
                str = str.Substring(0, str.Length - s_DateLength);
            }
            char[] sep = { '-' };
            var secondlevel = str.Split(sep);
            // A last segment of eight characters is parsed alone as yyyyMMdd. A last segment of
            // six characters is joined to the segment before it and parsed as yyyyMMdd-HHmmss.
            if (secondlevel[secondlevel.Length - 1].Length == s_DateLength)
            {
                date = secondlevel[secondlevel.Length - 1];
            }
            else if (secondlevel[secondlevel.Length - 1].Length == s_TimeLength)
            {
                date = $"{secondlevel[secondlevel.Length - 2]}-{secondlevel[secondlevel.Length - 1]}";
            }
            DateTime outDate;
            string[] formats = { "yyyyMMdd-HHmmss", "yyyyMMdd" };
            // The initial "00000000" and any other text that does not match either format fail
            // here, and the result is then the default DateTime.
            if (!DateTime.TryParseExact(date, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out outDate))
            {
                outDate = new DateTime();
            }
            return outDate;
        }
        #endregion
    }
}
