/*
 * Looks up a submodule catalog entry by a GSD file name or path and an id. Both entry points share
 * one key format and one lookup.
 */
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.PCLCatalogObjects;

namespace PnConfigLib.Importer.GSDImport.Helper
{
    internal static class SubmoduleCatalogHelper
    {
        internal static SubmoduleCatalog GetSubmoduleCatalogWithGsdPath(string gsdPath, string gsdId)
        {
            string gsdKey = CatalogHelper.GetGsdKeyByGsdPath(gsdPath, gsdId);
            return GetSubmoduleCatalog(gsdKey);
        }

        internal static SubmoduleCatalog GetSubmoduleCatalogWithGsdName(string gsdName, string gsdId)
        {
            string gsdKey = CatalogHelper.GetGsdKeyByGsdName(gsdName, gsdId);
            return GetSubmoduleCatalog(gsdKey);
        }

        private static SubmoduleCatalog GetSubmoduleCatalog(string gsdKey)
        {
            SubmoduleCatalog submoduleCatalog = null;
            // Returns null when the submodule list is null or the key is absent.
            if (Catalog.SubmoduleList != null && Catalog.SubmoduleList.ContainsKey(gsdKey))
            {
                submoduleCatalog = Catalog.SubmoduleList[gsdKey];
            }

            return submoduleCatalog;
        }
    }
}
