using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// One loaded GSDML document: its texts in the chosen language, its value, category and
    /// submodule lists by ID, and the readers for the attribute formats the standard uses
    /// (decimal or 0x numbers, value lists such as "0..3 8").
    /// </summary>
    internal class GsdDescription
    {
        internal static readonly XNamespace Ns = "http://www.profibus.com/GSDML/2003/11/DeviceProfile";

        private readonly Dictionary<string, string> m_Texts = new Dictionary<string, string>();
        private readonly Dictionary<string, XElement> m_ById = new Dictionary<string, XElement>();

        internal GsdDescription(XDocument document, string language)
        {
            Root = document.Root;
            XElement textList = Root.Descendants(Ns + "ExternalTextList").FirstOrDefault();
            // The primary language comes first; texts of the chosen language replace its entries.
            AddTexts(textList?.Element(Ns + "PrimaryLanguage"));
            if (!string.IsNullOrEmpty(language))
            {
                AddTexts(textList?.Elements(Ns + "Language").FirstOrDefault(
                    l => string.Equals((string)l.Attribute(XNamespace.Xml + "lang"), language, StringComparison.OrdinalIgnoreCase)));
            }

            foreach (XElement item in Root.Descendants().Where(e => e.Attribute("ID") != null))
            {
                m_ById[(string)item.Attribute("ID")] = item;
            }

            XElement identity = Root.Descendants(Ns + "DeviceIdentity").FirstOrDefault();
            XElement family = Root.Descendants(Ns + "DeviceFunction").Elements(Ns + "Family").FirstOrDefault();
            Device = new DeviceInfo
            {
                VendorIdentNumber = Number((string)identity?.Attribute("VendorID")),
                DeviceIdentNumber = Number((string)identity?.Attribute("DeviceID")),
                VendorName = (string)identity?.Element(Ns + "VendorName")?.Attribute("Value"),
                InfoText = TextOf(identity?.Element(Ns + "InfoText")),
                MainFamily = (string)family?.Attribute("MainFamily"),
                ProductFamily = (string)family?.Attribute("ProductFamily")
            };
        }

        internal XElement Root { get; }

        /// <summary>
        /// The pluggable submodules and ports of the SubmoduleList, by ID, in document order.
        /// </summary>
        internal Dictionary<string, ModuleObject> Submodules { get; } = new Dictionary<string, ModuleObject>();

        /// <summary>
        /// The modules of the ModuleList, by ID, in document order.
        /// </summary>
        internal Dictionary<string, Module> Modules { get; } = new Dictionary<string, Module>();

        internal DeviceInfo Device { get; }

        /// <summary>
        /// The element of the description with this ID, or null.
        /// </summary>
        internal XElement ById(string id)
        {
            return id != null && m_ById.TryGetValue(id, out XElement element) ? element : null;
        }

        internal IEnumerable<XElement> List(string listName, string itemName)
        {
            return Root.Descendants(Ns + listName).Elements(Ns + itemName);
        }

        internal string Text(string textId)
        {
            return textId != null && m_Texts.TryGetValue(textId, out string text) ? text : null;
        }

        /// <summary>
        /// The text of an element's TextId attribute (e.g. Name, InfoText, Help).
        /// </summary>
        internal string TextOf(XElement element)
        {
            return Text((string)element?.Attribute("TextId"));
        }

        private void AddTexts(XElement language)
        {
            if (language == null)
            {
                return;
            }

            foreach (XElement text in language.Elements(Ns + "Text"))
            {
                m_Texts[(string)text.Attribute("TextId") ?? string.Empty] = (string)text.Attribute("Value");
            }
        }

        /// <summary>
        /// A decimal or 0x-prefixed hexadecimal number; a missing value gives the default.
        /// </summary>
        internal static uint Number(string value, uint defaultValue = 0)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValue;
            }

            value = value.Trim();
            return value.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? uint.Parse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : uint.Parse(value, CultureInfo.InvariantCulture);
        }

        internal static uint Number(XElement element, string attribute, uint defaultValue = 0)
        {
            return Number((string)element?.Attribute(attribute), defaultValue);
        }

        internal static bool Flag(XElement element, string attribute, bool defaultValue = false)
        {
            string value = (string)element?.Attribute(attribute);
            return value == null ? defaultValue : XmlConvert.ToBoolean(value);
        }

        /// <summary>
        /// A value list such as "0..3 8": single numbers and ranges, separated by blanks; null when
        /// the attribute is missing.
        /// </summary>
        internal static uint[] Values(XElement element, string attribute)
        {
            return ValueList((string)element?.Attribute(attribute));
        }

        internal static uint[] ValueList(string value)
        {
            if (value == null)
            {
                return null;
            }

            var values = new List<uint>();
            foreach (string part in value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int range = part.IndexOf("..", StringComparison.Ordinal);
                if (range < 0)
                {
                    values.Add(Number(part));
                    continue;
                }

                for (uint i = Number(part.Substring(0, range)), last = Number(part.Substring(range + 2)); i <= last; i++)
                {
                    values.Add(i);
                }
            }

            return values.ToArray();
        }

        internal static string[] Tokens(XElement element, string attribute)
        {
            return ((string)element?.Attribute(attribute))?.Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
