using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;

namespace PnConfigLib.DataModel
{
    /// <summary>
    /// The catalogue of a run: the IO device, module and submodule entries imported from the
    /// GSDML files, by key, and the IO controller entries.
    /// </summary>
    internal static class Catalog
    {
        internal const string s_CentralDeviceCatalogResource = "PnConfigLib.DataModel.CentralDeviceCatalog.xml";

        public static Dictionary<string, DecentralDeviceCatalog> DeviceList { get; } = new Dictionary<string, DecentralDeviceCatalog>();

        public static Dictionary<string, ModuleCatalog> ModuleList { get; } = new Dictionary<string, ModuleCatalog>();

        public static Dictionary<string, SubmoduleCatalog> SubmoduleList { get; } = new Dictionary<string, SubmoduleCatalog>();

        /// <summary>
        /// The entry of the controller interface type, from the catalogue shipped with the part;
        /// a Custom interface reads its entry from customInterfacePath, which a relative path
        /// finds beside the list of nodes. An entry for the device version is taken before one
        /// without a version.
        /// </summary>
        public static CentralDeviceCatalog GetCentralDeviceCatalog(PNDriverInterfaceEnum interfaceType, string customInterfacePath, string deviceVersion, string listOfNodesPath = null)
        {
            XDocument document;
            if (interfaceType == PNDriverInterfaceEnum.Custom)
            {
                string path = customInterfacePath;
                if (!Path.IsPathRooted(path) && !string.IsNullOrEmpty(listOfNodesPath))
                {
                    path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(listOfNodesPath)), path);
                }

                document = XDocument.Load(path);
            }
            else
            {
                using (Stream stream = typeof(Catalog).Assembly.GetManifestResourceStream(s_CentralDeviceCatalogResource))
                {
                    document = XDocument.Load(stream);
                }
            }

            List<XElement> entries = document.Root.Elements("CentralDevice")
                .Where(e => interfaceType == PNDriverInterfaceEnum.Custom || (string)e.Attribute("InterfaceType") == interfaceType.ToString())
                .ToList();
            XElement entry = entries.FirstOrDefault(e => string.Equals((string)e.Attribute("Version"), deviceVersion, StringComparison.OrdinalIgnoreCase))
                ?? entries.FirstOrDefault(e => e.Attribute("Version") == null);
            if (entry == null)
            {
                return null;
            }

            var centralDevice = new CentralDeviceCatalog { Interface = new InterfaceCatalog() };
            centralDevice.Interface.DecorationList.Add(typeof(HWCNBL.PNInterface.PnIoInterfaceCentralBusinessLogic));
            ReadAttributes(entry, centralDevice.AttributeAccess);
            XElement pnInterface = entry.Element("Interface");
            ReadAttributes(pnInterface, centralDevice.Interface.AttributeAccess);
            foreach (XElement port in pnInterface.Elements("Port"))
            {
                var portCatalog = new PortCatalog();
                ReadAttributes(port, portCatalog.AttributeAccess);
                centralDevice.Interface.PortList.Add(portCatalog);
            }

            return centralDevice;
        }

        /// <summary>
        /// Attribute elements: Name, Type (a .NET type or enum name) and Value, or List and
        /// Default for an Enumerated value.
        /// </summary>
        private static void ReadAttributes(XElement owner, AttributeAccess attributes)
        {
            foreach (XElement attribute in owner.Elements("Attribute"))
            {
                Type type = Type.GetType((string)attribute.Attribute("Type"), true);
                string list = (string)attribute.Attribute("List");
                if (list == null)
                {
                    attributes.AddAnyAttribute((string)attribute.Attribute("Name"), Parse(type, (string)attribute.Attribute("Value")));
                    continue;
                }

                var enumerated = new Enumerated();
                enumerated.SetList(list.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(value => Parse(type, value)));
                enumerated.DefaultValue = Parse(type, (string)attribute.Attribute("Default"));
                attributes.AddAnyAttribute((string)attribute.Attribute("Name"), enumerated);
            }
        }

        private static object Parse(Type type, string value)
        {
            return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
