/*
 * Finds the GSDML test file by walking up from the test output folder through each parent folder,
 * returning the first existing 003/gsd/Name path and throwing FileNotFoundException when no
 * ancestor has one.
 */
using System;
using System.IO;

namespace Tests003
{
    /// <summary>The GSDML file written for the tests (tests/003/gsd), found above the test output.</summary>
    internal static class GsdTestFile
    {
        public const string Name = "GSDML-V2.35-Examplevendor-IODevice-20240101.xml";

        public static string Path()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = System.IO.Path.Combine(dir.FullName, "003", "gsd", Name);
                if (File.Exists(path))
                {
                    return path;
                }
            }

            throw new FileNotFoundException(Name);
        }
    }
}
