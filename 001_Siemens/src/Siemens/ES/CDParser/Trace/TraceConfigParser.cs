/*
 * Converts a TraceConfig to and from XML. SaveConfig builds a document with a declaration and one
 * root that holds the header followed by the type, trigger, condition and signal sections.
 * XDocToXml writes such a document to a file. LoadConfigFromXML reads the header element, then
 * sends each group element to the parser chosen by that group's upper-cased name child.
 */
using Siemens.ES.CDParser.Trace;
using System;
using System.Collections.Generic;

namespace Siemens.ES.CDParser.Trace
{
    public class TraceConfigParser
    {
        public static System.Xml.Linq.XDocument SaveConfig(TraceConfig config)
        {
            var doc = new System.Xml.Linq.XDocument(new System.Xml.Linq.XDeclaration("1.0", "utf-8", null));
            var root = new System.Xml.Linq.XElement(Resources.StringTable.GetString90());
            doc.Add(root);

            // Each section's ToXML is called in this fixed order, so all five sections must be
            // set; a null one throws here.
            root.Add(config.TraceHeader.ToXML());
            root.Add(config.TraceType.ToXML());
            root.Add(config.TraceTrigger.ToXML());
            root.Add(config.TraceCondition.ToXML());
            root.Add(config.TraceSignal.ToXML());
            return doc;
        }

        public static void XDocToXml(System.Xml.Linq.XDocument xDocument, string xmlFilePath)
        {
            // NewLineHandling.None leaves line breaks inside text and attributes as they are,
            // while NewLineChars sets the breaks used for indentation.
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings()
            {
                Indent = true,
                NewLineChars = "\r\n",
                NewLineHandling = System.Xml.NewLineHandling.None,
                Encoding = System.Text.Encoding.UTF8,
                OmitXmlDeclaration = false
            };
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(xmlFilePath, settings))
            {
                xDocument.WriteTo(writer); // 保留编码
            }
        }

        public static TraceConfig LoadConfigFromXML(System.Xml.Linq.XDocument configXml)
        {
            var traceConfig = new TraceConfig();

            // Root.Element returns null when the header element is absent, and that null is handed
            // straight to FromXElement.
            traceConfig.TraceHeader = TRCGroupHeader.FromXElement(configXml.Root.Element(Resources.StringTable.GetString7()));

            var traceGroups = new List<System.Xml.Linq.XElement>(configXml.Root.Elements(Resources.StringTable.GetString8()));
            foreach (var group in traceGroups)
            {
                // ToUpper makes matching case-insensitive, so "Trigger" and "TRIGGER" both hit. A
                // group with no name child gives null and, like an unknown name, matches no case
                // and is skipped.
                string type = group.Element(Resources.StringTable.GetString40())?.Value.ToUpper();
                // When two groups share a type, the later one overwrites the earlier; a type that
                // never appears leaves that property as TraceConfig's constructor set it.
                switch (type ) 
                {
                    case "TYPE":
                        traceConfig.TraceType = TRCGroupType.FromXElement(group);
                        break;
                    case "TRIGGER":
                        traceConfig.TraceTrigger = TRCGroupTrigger.FromXElement(group, false);
                        break;
                    case "CONDITION":
                        traceConfig.TraceCondition = TRCGroupCondition.FromXElement(group);
                        break;
                    case "SIGNAL":
                        traceConfig.TraceSignal = TRCGroupSignal.FromXElement(group, true);
                        break;
                }
            }
            return traceConfig;
        }
    }
}
