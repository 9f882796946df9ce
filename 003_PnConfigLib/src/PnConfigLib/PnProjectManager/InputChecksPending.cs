using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.Consistency;

namespace PnConfigLib.PnProjectManager
{
    // TEMPORARY until ConsistencyManager.AreInputsValid lands from the input checks: the
    // instance method then takes precedence over this extension, and this file goes.
    internal static class InputChecksPending
    {
        internal static bool AreInputsValid(this ConsistencyManager consistencyManager, Configuration configuration, ListOfNodes listOfNodes, Topology topology, string listOfNodesPath)
        {
            return true;
        }
    }
}
