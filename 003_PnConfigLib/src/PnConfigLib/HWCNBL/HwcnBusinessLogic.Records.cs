using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PnConfigLib.Consistency;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL
{
    internal abstract partial class HwcnBusinessLogic
    {
        /// <summary>
        /// The bytes of each parameter record the configuration sets values in, by record index:
        /// the record's default bytes from the description, then the configured values. A record
        /// index the description doesn't name, or named twice, is an XML error.
        /// </summary>
        protected static Dictionary<uint, byte[]> FillParameterRecordDataItems(PclObject pclObject, List<ParameterRecordDataItemsTypeParameterRecordDataItem> items, string ownerName)
        {
            var datasets = new Dictionary<uint, byte[]>();
            // A null item list gives an empty map, not null.
            if (items == null)
            {
                return datasets;
            }

            // Only port, interface and submodule catalogues supply records. Any other catalogue
            // leaves records null, so every item is logged as naming a missing index.
            Array records = (pclObject.PCLCatalogObject as PortCatalog)?.ParameterRecordDataList
                ?? (pclObject.PCLCatalogObject as InterfaceCatalog)?.ParameterRecordDataList
                ?? (pclObject.PCLCatalogObject as SubmoduleCatalog)?.ParameterRecordDataList;
            foreach (ParameterRecordDataItemsTypeParameterRecordDataItem item in items)
            {
                // Where the description lists an index twice, the first record with it is used.
                ParameterRecordData record = records?.OfType<ParameterRecordData>().FirstOrDefault(candidate => candidate.Index == item.GSDRefIndex);
                // A repeated item index keeps the first item's bytes; later items with it are
                // logged and skipped.
                if (record == null || datasets.ContainsKey(item.GSDRefIndex))
                {
                    string message = record == null ? ConsistencyConstants.XML_ParameterRecordDataIndexNotExist : ConsistencyConstants.XML_ParameterRecordDataItemIndexNotUnique;
                    ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, pclObject, message, item.GSDRefIndex.ToString(CultureInfo.InvariantCulture), ownerName);
                    continue;
                }

                // Sized by the record's Length. FillBytes runs before FillCustomRefs, so the
                // item's own values are applied second.
                var bytes = new byte[record.Length];
                ParameterRecordDataUtilities.FillBytes(record, bytes);
                ParameterRecordDataUtilities.FillCustomRefs(item, record, bytes);
                datasets.Add(item.GSDRefIndex, bytes);
            }

            return datasets;
        }
    }
}
