/*
 * Runs the project manager on a configuration file, a node list file and an optional topology
 * file, turning any exception into a result.
 */
using PnConfigLib.PnProjectManager;
using PnConfigLib.Consistency;
using System;
using System.Collections.Generic;

namespace PnConfigLib
{
    public class PnProject
    {
        /// <summary>
        /// The two-path overload passes null as the topology path.
        /// </summary>
        public PnConfigLibResult Run(string configFilePath, string listOfNodesFilePath) => Run(configFilePath, listOfNodesFilePath, null);

        public PnConfigLibResult Run(string configFilePath, string listOfNodesFilePath, string topologyFilePath)
        {
            PnConfigLibResult result;
            try
            {
                var projectManager = new ProjectManager();
                result = projectManager.RunPnConfigLib(configFilePath, listOfNodesFilePath, topologyFilePath);
            }
            catch(Exception exception)
            {
                // The exception text becomes a single Error-severity entry, so ReturnCode reports
                // Failure and ReturnObject stays null.
                var messages = new List<ConsistencyLog>() { new ConsistencyLog(ConsistencyType.InternalError, LogSeverity.Error, exception.Message, null) };
                result = new PnConfigLibResult();
                result.SetMessages(messages);
            }
            return result;
        }
    }
}
