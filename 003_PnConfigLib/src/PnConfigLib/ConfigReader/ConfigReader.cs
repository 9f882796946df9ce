using System;
using System.IO;
using System.Xml.Serialization;
using PnConfigLib.Consistency;
using PnConfigLib.HWCNBL.Constants;

namespace PnConfigLib.ConfigReader
{
    /// <summary>
    /// Reads the configuration, list-of-nodes and topology XML files into their models.
    /// </summary>
    internal class ConfigReader
    {
        /// <summary>
        /// The topology file is optional: a null or empty path gives a null topology. A file that
        /// is missing or isn't the expected XML logs an XML error and throws
        /// ConsistencyCheckException; with isCheckNeeded an element or attribute the model doesn't
        /// know counts as such an error too.
        /// </summary>
        internal void DeserializeXMLFiles(string configFilePath, out Configuration.Configuration configuration,
            string listOfNodesFilePath, out ListOfNodes.ListOfNodes listOfNodes,
            string topologyFilePath, bool isCheckNeeded, out Topology.Topology topology)
        {
            configuration = Read<Configuration.Configuration>(configFilePath, ConsistencyConstants.XML_NotExistConfigXML, isCheckNeeded);
            listOfNodes = Read<ListOfNodes.ListOfNodes>(listOfNodesFilePath, ConsistencyConstants.XML_NotExistListOfNodesXML, isCheckNeeded);
            topology = string.IsNullOrEmpty(topologyFilePath)
                ? null
                : Read<Topology.Topology>(topologyFilePath, ConsistencyConstants.XML_NotExistTopologyXML, isCheckNeeded);
        }

        private static T Read<T>(string filePath, string notExistKey, bool isCheckNeeded)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, notExistKey, filePath);
                throw new ConsistencyCheckException();
            }

            var serializer = new XmlSerializer(typeof(T));
            string unknown = null;
            if (isCheckNeeded)
            {
                serializer.UnknownElement += (sender, e) => unknown ??= e.Element.Name;
                serializer.UnknownAttribute += (sender, e) => unknown ??= e.Attr.Name;
            }

            try
            {
                using (var stream = File.OpenRead(filePath))
                {
                    var model = (T)serializer.Deserialize(stream);
                    if (unknown != null)
                    {
                        throw new InvalidOperationException(unknown);
                    }

                    return model;
                }
            }
            catch (InvalidOperationException exception)
            {
                ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, ConsistencyConstants.XML_NotValid,
                    filePath, exception.InnerException?.Message ?? exception.Message);
                throw new ConsistencyCheckException();
            }
        }
    }
}
