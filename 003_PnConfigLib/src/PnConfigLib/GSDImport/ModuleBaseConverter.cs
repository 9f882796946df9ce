using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.GSDImport.Helper;

namespace PnConfigLib.GSDImport
{
    /// <summary>
    /// What the conversions of modules share: the subslot layout a conversion collects, and the
    /// order, release and name attributes of the catalogue entry.
    /// </summary>
    internal abstract class ModuleBaseConverter
    {
        /// <summary>
        /// The ID of the item converted.
        /// </summary>
        protected abstract string GsdId { get; }

        /// <summary>
        /// The subslots and submodules of the item, filled by Convert.
        /// </summary>
        internal SubslotHelper SubslotHelper { get; set; }

        /// <summary>
        /// Description, order number, firmware and hardware versions and the type names; an item
        /// without a name is named by its order number, and its invariant name is then its ID.
        /// </summary>
        protected void DefineInfoVariables(ModuleInfo info, ModuleCatalog catalog)
        {
            string name = null;
            if (info != null)
            {
                catalog.AttributeAccess.AddAnyAttribute<string>("Description", Converter.GetTextFromTextId(info.InfoTextID));
                catalog.AttributeAccess.AddAnyAttribute<string>("OrderNumber", info.OrderNumber);
                catalog.AttributeAccess.AddAnyAttribute<string>("FwVersion", info.SoftwareRelease);
                catalog.AttributeAccess.AddAnyAttribute<string>("HwVersion", info.HardwareRelease);
                name = Converter.GetTextFromTextId(info.NameTextID);
                if (string.IsNullOrEmpty(name))
                {
                    name = info.OrderNumber;
                }
            }

            if (!string.IsNullOrEmpty(name))
            {
                catalog.AttributeAccess.AddAnyAttribute<string>("TypeName", name);
            }

            catalog.AttributeAccess.AddAnyAttribute<string>("InvariantTypeName", string.IsNullOrEmpty(name) ? GsdId : name);
        }
    }
}
