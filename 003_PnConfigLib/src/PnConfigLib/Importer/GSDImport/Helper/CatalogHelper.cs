/*
 * Builds catalog lookup keys in the form of a GSD file name, a backslash and an id. The path
 * variant first strips the directories, so a path and a bare file name give the same key.
 */
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.Importer.GSDImport.Helper
{
    /// <summary>
    /// Shared by the device, module and submodule catalog helpers to build their dictionary keys.
    /// </summary>
    internal static class CatalogHelper
    {
        internal static string GetGsdKeyByGsdName(string gsdName, string gsdId)
        {
            var gsdKeyName = StringOperations.CombineParametersWithBackSlash(gsdName, gsdId);

            return gsdKeyName;
        }

        internal static string GetGsdKeyByGsdPath(string gsdPath, string gsdId)
        {
            var gsdName = System.IO.Path.GetFileName(gsdPath);
            var gsdKeyName = GetGsdKeyByGsdName(gsdName, gsdId);

            return gsdKeyName;
        }
    }
}
