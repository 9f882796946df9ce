using System;
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.HWCNBL.Net;
using System.Xml;
using System.Xml.Schema;

namespace PnConfigLib.Consistency
{
    /// <summary>
    /// A consistency check that a business logic class registers for its object.
    /// </summary>
    internal delegate void MethodConsistencyCallback();

    /// <summary>
    /// Runs the registered consistency checks and hands out the messages logged.
    /// </summary>
    internal class ConsistencyManager
    {
        private static readonly List<(object Owner, MethodConsistencyCallback Check, int Priority)> s_Checks =
            new List<(object, MethodConsistencyCallback, int)>();

        /// <summary>
        /// The nodes that share an address or name, per subnet id, for the node checks.
        /// </summary>
        internal static readonly Dictionary<string, ConsistencyCheckDataNodesIE> s_NodeInfos = new Dictionary<string, ConsistencyCheckDataNodesIE>();

        /// <summary>
        /// Checks with a lower priority run first; checks of equal priority run in the order
        /// they were registered.
        /// </summary>
        internal static void RegisterConsistencyCheck(object owner, MethodConsistencyCallback check, int priority = 0)
        {
            s_Checks.Add((owner, check, priority));
        }

        /// <summary>
        /// Forgets the registered checks, the node data and the messages of the previous run.
        /// </summary>
        internal static void Reset()
        {
            s_Checks.Clear();
            s_NodeInfos.Clear();
            ConsistencyLogger.s_Logs.Clear();
        }

        /// <summary>
        /// Runs every registered check; true when no error was logged.
        /// </summary>
        internal bool ValidatePN()
        {
            foreach (var entry in s_Checks.OrderBy(entry => entry.Priority).ToList())
            {
                entry.Check();
            }

            return ConsistencyLogger.s_Logs.All(log => log.Severity != LogSeverity.Error);
        }

        /// <summary>
        /// The GSDML schema shipped in the assembly (Gsd/GSDML-DeviceProfile.xsd).
        /// </summary>
        private static readonly Lazy<XmlSchemaSet> s_GsdmlSchema = new Lazy<XmlSchemaSet>(() =>
        {
            using (var stream = typeof(ConsistencyManager).Assembly.GetManifestResourceStream("PnConfigLib.Gsd.GSDML-DeviceProfile.xsd"))
            {
                var schemas = new XmlSchemaSet { XmlResolver = null };
                schemas.Add(XmlSchema.Read(stream, null));
                schemas.Compile();
                return schemas;
            }
        });

        /// <summary>
        /// Checks a GSDML description (of the version its name gives) against the GSDML schema;
        /// each fault is logged as an XML error. True when there is none.
        /// </summary>
        internal bool ValidateGSDML(string version, string gsdmlPath)
        {
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, Schemas = s_GsdmlSchema.Value };
            int errors = 0;
            void LogError(string message, int line)
            {
                errors++;
                ConsistencyLogger.s_Logs.Add(new ConsistencyLog(ConsistencyType.XML, LogSeverity.Error,
                    $"{ConsistencyMessagesEn.XSD_ValidationError} GSDML {version}, line {line}: {message}", gsdmlPath));
            }

            settings.ValidationEventHandler += (sender, e) =>
            {
                if (e.Severity == XmlSeverityType.Error)
                {
                    LogError(e.Message, e.Exception?.LineNumber ?? 0);
                }
            };
            try
            {
                using (XmlReader reader = XmlReader.Create(gsdmlPath, settings))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType != XmlNodeType.Element || reader.Depth != 0)
                        {
                            continue;
                        }

                        if (!s_GsdmlSchema.Value.Contains(reader.NamespaceURI))
                        {
                            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, gsdmlPath, "XSD_NamespaceNotValid");
                            return false;
                        }

                        // the schema's root; any other root would only be skipped as unknown
                        if (reader.LocalName != "ISO15745Profile")
                        {
                            LogError($"The root element {reader.LocalName} is not ISO15745Profile.", ((IXmlLineInfo)reader).LineNumber);
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                LogError(e.Message, e.LineNumber);
            }

            return errors == 0;
        }

        /// <summary>
        /// Checks the input files as a compile does after the GSD import: first what the files
        /// tell alone and about the IO controllers' catalogue, then what they tell against the
        /// imported catalogue. The first fault found is logged as an XML error and gives false.
        /// A relative custom interface path is found beside the list of nodes.
        /// </summary>
        internal bool AreInputsValid(ConfigReader.Configuration.Configuration configuration, ConfigReader.ListOfNodes.ListOfNodes listOfNodes,
            ConfigReader.Topology.Topology topology, string listOfNodesPath)
        {
            var xmlChecker = new XmlChecker(listOfNodesPath);
            return xmlChecker.CheckXMLBeforeGSDMLImport(configuration, listOfNodes, topology)
                && xmlChecker.CheckXMLAfterGSDMLImport(configuration, listOfNodes, topology);
        }

        internal List<ConsistencyLog> GetAllMessages()
        {
            return new List<ConsistencyLog>(ConsistencyLogger.s_Logs);
        }
    }
}
