/*
 * Serializes a list of consistency logs into an XML file. WriteLogs creates an XmlDocument with an
 * XML 1.0 UTF-8 declaration and one ConsistencyLogs root. It asks WriteLog for a ConsistencyLog
 * element for each non-null entry, appends them in list order and saves the document. WriteLog
 * only builds the element inside the given document and leaves attaching it to the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PnConfigLib.Consistency;

namespace PnConfigLib.MWPNProject
{
    /// <summary>
    /// Writes consistency logs into an XML file.
    /// </summary>
    public class ConsistencyMessageWriter
    {
        private const string s_ConsistencyLogsElementName = "ConsistencyLogs";
        private const string s_ConsistencyLogElementName = "ConsistencyLog";
        private const string s_SeverityAttributeName = "Severity";
        private const string s_MessageAttributeName = "Message";
        private const string s_TypeAttributeName = "Type";
        private const string s_XmlVersion = "1.0";
        private const string s_Encoding = "UTF-8";

        public void WriteLogs(IList<ConsistencyLog> consistencyLogs, string consistencyFileName)
        {
            // A null list returns without writing any file. An empty list still writes the
            // declaration and an empty ConsistencyLogs root.
            if (consistencyLogs == null)
            {
                return;
            }

            var doc = new XmlDocument();
            XmlDeclaration declaration = doc.CreateXmlDeclaration(s_XmlVersion, s_Encoding, null);
            // The new document has no element yet, so root is null and InsertBefore appends the
            // declaration, keeping it ahead of the root element added later.
            XmlElement root = doc.DocumentElement;
            doc.InsertBefore(declaration, root);

            XmlElement logsElement = doc.CreateElement(string.Empty, s_ConsistencyLogsElementName, string.Empty);

            foreach (ConsistencyLog log in consistencyLogs)
            {
                if (log != null)
                {
                    XmlElement logElement = WriteLog(log, doc);
                    if (logElement != null)
                    {
                        logsElement.AppendChild(logElement);
                    }
                }
            }

            doc.AppendChild(logsElement);
            // Nothing here catches file errors from Save, so they reach the caller.
            doc.Save(consistencyFileName);
        }

        public XmlElement WriteLog(ConsistencyLog consistencyLog, XmlDocument doc)
        {
            if (consistencyLog == null)
            {
                throw new ArgumentNullException(nameof(consistencyLog));
            }

            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            // The element is owned by doc but not attached to it; the caller must append the
            // returned node, as WriteLogs does.
            XmlElement logElement = doc.CreateElement(string.Empty, s_ConsistencyLogElementName, string.Empty);

            XmlAttribute severity = doc.CreateAttribute(s_SeverityAttributeName);
            severity.Value = consistencyLog.Severity.ToString();
            logElement.Attributes.Append(severity);

            XmlAttribute type = doc.CreateAttribute(s_TypeAttributeName);
            type.Value = consistencyLog.Type.ToString();
            logElement.Attributes.Append(type);

            XmlAttribute message = doc.CreateAttribute(s_MessageAttributeName);
            message.Value = consistencyLog.Message;
            logElement.Attributes.Append(message);

            return logElement;
        }
    }
}
