/*
 * Holds a two-level int-keyed dictionary of phase assignment outputs.
 */
using System.Collections.Generic;
using PnConfigLib.HWCNBL.DomainManagement;

namespace PnConfigLib.PnPlannerAdapter
{
    internal class PhaseAssignments
    {
        public PhaseAssignments(Dictionary<int, Dictionary<int, IPnPlannerOutputPhaseAssignment>> phaseAssignmentsOfAllPorts)
        {
            PhaseAssignmentsOfAllPorts = phaseAssignmentsOfAllPorts;
        }

        /// <summary>
        /// Only the reference is read-only; entries in both dictionary levels can still be added or
        /// removed.
        /// </summary>
        public Dictionary<int, Dictionary<int, IPnPlannerOutputPhaseAssignment>> PhaseAssignmentsOfAllPorts { get; }
    }
}
