using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.DomainManagement;

namespace PnConfigLib.PnPlannerAdapter
{
    /// <summary>
    /// What other business logic asks about the planner's run.
    /// </summary>
    internal static class PnPlannerUtility
    {
        /// <summary>
        /// Whether the planner ran successfully for the sync domain of the interface; false where
        /// the interface is in no sync domain.
        /// </summary>
        public static bool IsPNPlannerSuccess(Interface pnInterface)
        {
            SyncDomainBusinessLogic syncDomainBusinessLogic = pnInterface.SyncDomain?.SyncDomainBusinessLogic;
            return syncDomainBusinessLogic != null && syncDomainBusinessLogic.IsPnPlannerSuccessful;
        }
    }
}
