/*
 * Looks up a device catalog entry by a key built from a GSD file name or path and an id. Both
 * public methods build the key through CatalogHelper and share one lookup.
 */
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.PCLCatalogObjects;

namespace PnConfigLib.Importer.GSDImport.Helper
{
    internal static class DecentralDeviceCatalogHelper
    {
        internal static DecentralDeviceCatalog GetDecentralDeviceCatalogWithGsdPath(string gsdPath, string gsdId)
        {
            string deviceGsdKey = CatalogHelper.GetGsdKeyByGsdPath(gsdPath, gsdId);
            return GetDecentralDeviceCatalog(deviceGsdKey);
        }

        internal static DecentralDeviceCatalog GetDecentralDeviceCatalogWithGsdName(string gsdName, string gsdId)
        {
            string deviceGsdKey = CatalogHelper.GetGsdKeyByGsdName(gsdName, gsdId);
            return GetDecentralDeviceCatalog(deviceGsdKey);
        }

        private static DecentralDeviceCatalog GetDecentralDeviceCatalog(string deviceGsdKey)
        {
            DecentralDeviceCatalog decentralDeviceCatalog = null;
            // Returns null when the device list is null or has no entry for the key, so callers
            // must check the result.
            if (Catalog.DeviceList != null && (Catalog.DeviceList?.ContainsKey(deviceGsdKey)) == true)
            {
                decentralDeviceCatalog = Catalog.DeviceList[deviceGsdKey];
            }

            return decentralDeviceCatalog;
        }
    }
}
