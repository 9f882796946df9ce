using System.Collections.Generic;
using System.Linq;
using PnConfigLib.HWCNBL.Net;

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

        internal List<ConsistencyLog> GetAllMessages()
        {
            return new List<ConsistencyLog>(ConsistencyLogger.s_Logs);
        }
    }
}
