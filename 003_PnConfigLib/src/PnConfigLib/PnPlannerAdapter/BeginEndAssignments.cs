/*
 * Holds a two-level int-keyed dictionary of begin/end assignment outputs.
 */
using System.Collections.Generic;
using PnConfigLib.HWCNBL.DomainManagement;

namespace PnConfigLib.PnPlannerAdapter
{
    internal class BeginEndAssignments
    {
        public BeginEndAssignments(Dictionary<int, Dictionary<int, IPnPlannerOutputBeginEndAssignment>> beginEndAssignmentsOfAllPorts)
        {
            // Keeps the caller's dictionary object, not a copy, so changes through either
            // reference are shared.
            BeginEndAssignmentsOfAllPorts = beginEndAssignmentsOfAllPorts;
        }

        public Dictionary<int, Dictionary<int, IPnPlannerOutputBeginEndAssignment>> BeginEndAssignmentsOfAllPorts { get; }
    }
}
