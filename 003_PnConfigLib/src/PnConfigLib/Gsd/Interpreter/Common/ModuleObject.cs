using System.Xml.Linq;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// What every plugged item of a description has: its ID, ident number and module info.
    /// </summary>
    public class ModuleObject
    {
        internal ModuleObject(XElement element, GsdDescription description)
        {
            Element = element;
            Description = description;
            GsdID = (string)element.Attribute("ID");
            IdentNumber = GsdDescription.Number((string)(element.Attribute("ModuleIdentNumber") ?? element.Attribute("SubmoduleIdentNumber")));
            Info = new ModuleInfo(element.Element(GsdDescription.Ns + "ModuleInfo"), description, (string)element.Attribute("TextId"));
        }

        internal XElement Element { get; }

        internal GsdDescription Description { get; }

        public string GsdID { get; }

        public uint IdentNumber { get; }

        public ModuleInfo Info { get; }
    }

    /// <summary>
    /// The ModuleInfo of an item. Family and vendor name fall back to the device's when the item
    /// does not give its own; an item without ModuleInfo (an interface or port) is named by its
    /// TextId.
    /// </summary>
    public class ModuleInfo
    {
        internal ModuleInfo(XElement info, GsdDescription description, string defaultTextId)
        {
            XNamespace ns = GsdDescription.Ns;
            XElement family = info?.Element(ns + "Family");
            NameTextID = (string)info?.Element(ns + "Name")?.Attribute("TextId") ?? defaultTextId;
            InfoTextID = (string)info?.Element(ns + "InfoText")?.Attribute("TextId");
            Name = description.Text(NameTextID);
            InfoText = description.Text(InfoTextID);
            Category = description.TextOf(description.ById((string)info?.Attribute("CategoryRef")));
            SubCategory1 = description.TextOf(description.ById((string)info?.Attribute("SubCategory1Ref")));
            VendorName = (string)info?.Element(ns + "VendorName")?.Attribute("Value") ?? description.Device.VendorName;
            OrderNumber = (string)info?.Element(ns + "OrderNumber")?.Attribute("Value");
            HardwareRelease = (string)info?.Element(ns + "HardwareRelease")?.Attribute("Value");
            SoftwareRelease = (string)info?.Element(ns + "SoftwareRelease")?.Attribute("Value");
            MainFamily = (string)family?.Attribute("MainFamily") ?? description.Device.MainFamily;
            ProductFamily = (string)family?.Attribute("ProductFamily") ?? description.Device.ProductFamily;
        }

        public string Name { get; }

        public string NameTextID { get; }

        public string InfoText { get; }

        public string InfoTextID { get; }

        public string Category { get; }

        public string SubCategory1 { get; }

        public string VendorName { get; }

        public string OrderNumber { get; }

        public string HardwareRelease { get; }

        public string SoftwareRelease { get; }

        public string MainFamily { get; }

        public string ProductFamily { get; }
    }

    /// <summary>
    /// The device a description is of.
    /// </summary>
    public class DeviceObject
    {
        internal DeviceObject(DeviceInfo info)
        {
            Info = info;
        }

        public DeviceInfo Info { get; }
    }

    /// <summary>
    /// The DeviceIdentity and DeviceFunction of a description.
    /// </summary>
    public class DeviceInfo
    {
        public uint VendorIdentNumber { get; internal set; }

        public uint DeviceIdentNumber { get; internal set; }

        public string VendorName { get; internal set; }

        public string InfoText { get; internal set; }

        public string MainFamily { get; internal set; }

        public string ProductFamily { get; internal set; }
    }
}
