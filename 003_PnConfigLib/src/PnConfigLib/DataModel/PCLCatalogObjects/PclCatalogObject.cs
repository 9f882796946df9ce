using PnConfigLib.DataModel.AttributeUtilities;

namespace PnConfigLib.DataModel.PCLCatalogObjects
{
    /// <summary>
    /// A catalogue entry: the attributes an object made from it starts with.
    /// </summary>
    public class PclCatalogObject
    {
        public AttributeAccess AttributeAccess { get; } = new AttributeAccess();
    }

    public class SubmoduleCatalog : PclCatalogObject
    {
    }
}
