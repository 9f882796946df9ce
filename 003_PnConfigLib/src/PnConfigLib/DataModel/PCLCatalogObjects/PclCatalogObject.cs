using System.Collections.Generic;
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

    public class PortCatalog : PclCatalogObject
    {
    }

    /// <summary>
    /// A PROFINET interface entry with its ports.
    /// </summary>
    public class InterfaceCatalog : PclCatalogObject
    {
        public List<PortCatalog> PortList { get; } = new List<PortCatalog>();
    }

    /// <summary>
    /// A module entry with the virtual submodules every such module holds.
    /// </summary>
    public class ModuleCatalog : PclCatalogObject
    {
        public List<SubmoduleCatalog> VirtualSubmoduleList { get; set; } = new List<SubmoduleCatalog>();
    }

    /// <summary>
    /// An IO device entry: its head module and its interface.
    /// </summary>
    public class DecentralDeviceCatalog : ModuleCatalog
    {
        public InterfaceCatalog Interface { get; set; }
    }

    /// <summary>
    /// An IO controller entry: the station and its interface.
    /// </summary>
    public class CentralDeviceCatalog : PclCatalogObject
    {
        public InterfaceCatalog Interface { get; set; }
    }
}
