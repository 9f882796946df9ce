/*
 * Looks up a module catalog entry by a GSD file name or path and an id. Both entry points build
 * the same backslash-joined key through CatalogHelper.
 */
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.Importer.GSDImport.Helper
{
    internal static class ModuleCatalogHelper
    {
        internal static ModuleCatalog GetModuleCatalogWithGsdPath(string gsdPath, string gsdId)
        {
            string gsdKey = CatalogHelper.GetGsdKeyByGsdPath(gsdPath, gsdId);
            return GetModuleCatalog(gsdKey);
        }

        internal static ModuleCatalog GetModuleCatalogWithGsdName(string gsdName, string gsdId)
        {
            string gsdKey = CatalogHelper.GetGsdKeyByGsdName(gsdName, gsdId);
            return GetModuleCatalog(gsdKey);
        }

        private static ModuleCatalog GetModuleCatalog(string gsdKey)
        {
            ModuleCatalog moduleCatalog = null;
            // Returns null when the module list is null or the key is absent.
            if (Catalog.ModuleList != null && Catalog.ModuleList.ContainsKey(gsdKey))
            {
                moduleCatalog = Catalog.ModuleList[gsdKey];
            }

            return moduleCatalog;
        }
    }
}
