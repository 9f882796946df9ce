/*
 * Public entry points that run the PN configuration either from file paths or from in-memory PN
 * model objects, each handing the work to a new ProjectManager. The Run overloads catch every
 * exception and turn it into a new PnConfigLibResult holding one InternalError log with the
 * exception message. CalculateTiToTime returns null instead. The model-based methods convert the
 * configuration, the list of nodes and the optional topology with the helper builders. When a
 * topology is given, they set the configuration's TopologyRefID to TopologyID before calling
 * ProjectManager.
 */
using System;
using System.Collections.Generic;
using PnConfigLib.Consistency;
using PnConfigLib.MicroWin.PnModel;
using PnConfigLib.MicroWin.PnModel.Configuration;
using PnConfigLib.MicroWin.PnModel.ListOfNodes;
using PnConfigLib.MicroWin.PnModel.Topology;
using PnConfigLib.PnProjectManager;

namespace PnConfigLib
{
    using ReaderTopology = PnConfigLib.ConfigReader.Topology.Topology;

    /// <summary>
    /// Entry point for running the PN configuration from files or from PN model objects.
    /// </summary>
    public class PNProject
    {
        public PnConfigLibResult Run(string configFilePath, string listOfNodesFilePath)
        {
            // Passes a null topology path, so the run uses no topology file.
            return Run(configFilePath, listOfNodesFilePath, null);
        }

        public PnConfigLibResult Run(string configFilePath, string listOfNodesFilePath, string topologyFilePath)
        {
            PnConfigLibResult result;

            try
            {
                // A fresh ProjectManager is created per call, so no state carries over between
                // runs.
                var projectManager = new ProjectManager();
                result = projectManager.RunPnConfigLib(configFilePath, listOfNodesFilePath, topologyFilePath);
            }
            catch (Exception ex)
            {
                // The exception becomes a result with just this one InternalError log carrying its
                // message. The exception type and stack trace are not kept.
                var messages = new List<ConsistencyLog>
                {
                    new ConsistencyLog(ConsistencyType.InternalError, LogSeverity.Error, ex.Message, null)
                };
                result = new PnConfigLibResult();
                result.SetMessages(messages);
            }

            return result;
        }

        /// <summary>
        /// Same contract as the three-path overload, but calls RunPnConfigLib with an output path.
        /// </summary>
        public PnConfigLibResult Run(string configFilePath, string listOfNodesFilePath, string topologyFilePath, string outputPath)
        {
            PnConfigLibResult result;

            try
            {
                var projectManager = new ProjectManager();
                // Same as the overload above, except that outputPath is passed on as a fourth
                // argument.
                result = projectManager.RunPnConfigLib(configFilePath, listOfNodesFilePath, topologyFilePath, outputPath);
            }
            catch (Exception ex)
            {
                var messages = new List<ConsistencyLog>
                {
                    new ConsistencyLog(ConsistencyType.InternalError, LogSeverity.Error, ex.Message, null)
                };
                result = new PnConfigLibResult();
                result.SetMessages(messages);
            }

            return result;
        }

        /// <summary>
        /// Calculates the Ti/To values; returns null if the calculation fails.
        /// </summary>
        public PNTiToValue CalculateTiToTime(PnConfiguration pnConfiguration, PnListOfNodes pnListOfNodes, PnTopology pnTopology)
        {
            try
            {
                if (pnConfiguration == null)
                {
                    // A missing input is thrown so that it lands in the catch below. There it
                    // becomes null like every other failure, and the message text is not returned.
                    throw new Exception(ConsistencyMessagesEn.XML_NotExistConfigXML);
                }

                if (pnListOfNodes == null)
                {
                    throw new Exception(ConsistencyMessagesEn.XML_NotExistListOfNodesXML);
                }

                var projectManager = new ProjectManager();
                var configuration = ConfigurationHelper.BuildConfiguration(pnConfiguration);
                var listOfNodes = ListOfNodesHelper.BuildListOfNodes(pnListOfNodes);
                ReaderTopology topology = null;

                if (pnTopology != null)
                {
                    topology = TopologyHelper.BuildTopology(pnTopology);
                    // Points the configuration at the literal TopologyID, the same ID the
                    // MWTopology sample uses. This links the two only if the built topology
                    // carries that same ID.
                    configuration.TopologyRefID = "TopologyID";
                }

                return projectManager.CalculateTiTo(configuration, listOfNodes, topology);
            }
            catch (Exception)
            {
                // Any failure, including null inputs, gives null, so callers cannot tell the
                // causes apart.
                return null;
            }
        }

        public PnConfigLibResult Run(PnConfiguration pnConfiguration, PnListOfNodes pnListOfNodes, string outputFileFullPath, PnTopology pnTopology)
        {
            PnConfigLibResult result;

            try
            {
                if (pnConfiguration == null)
                {
                    // Here the missing-input message is kept: the catch places it in the
                    // InternalError log of the returned result.
                    throw new Exception(ConsistencyMessagesEn.XML_NotExistConfigXML);
                }

                if (pnListOfNodes == null)
                {
                    throw new Exception(ConsistencyMessagesEn.XML_NotExistListOfNodesXML);
                }

                var projectManager = new ProjectManager();
                var configuration = ConfigurationHelper.BuildConfiguration(pnConfiguration);
                var listOfNodes = ListOfNodesHelper.BuildListOfNodes(pnListOfNodes);
                ReaderTopology topology = null;

                if (pnTopology != null)
                {
                    topology = TopologyHelper.BuildTopology(pnTopology);
                    configuration.TopologyRefID = "TopologyID";
                }

                // The argument order differs from the file-based overload: the output path comes
                // before the topology.
                result = projectManager.RunPnConfigLib(configuration, listOfNodes, outputFileFullPath, topology);
            }
            catch (Exception ex)
            {
                var messages = new List<ConsistencyLog>
                {
                    new ConsistencyLog(ConsistencyType.InternalError, LogSeverity.Error, ex.Message, null)
                };
                result = new PnConfigLibResult();
                result.SetMessages(messages);
            }

            return result;
        }
    }
}
