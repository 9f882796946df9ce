/*
 * Checks the RT and IRT bandwidth planned for a controller interface against its sync domain's
 * limits and logs an error through ConsistencyLogger for each limit exceeded, so both errors can
 * come from one call.
 */
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.DomainManagement;

namespace PnConfigLib.HWCNBL.Utilities
{
    internal static partial class CheckConsistencyUtility
    {
        /// <summary>
        /// The planned cyclic RT part stays within the sync domain's bandwidth for cyclic IO, and
        /// the RT and IRT parts together within the send clock.
        /// </summary>
        internal static void ConsistencyCheck_CyclicBandwidth(Interface controllerInterface, SyncDomainBusinessLogic syncDomainBusinessLogic, long calculatedPartRt, long calculatedPartIrt)
        {
            // Without a sync domain there are no limits, so nothing is checked.
            if (syncDomainBusinessLogic == null)
            {
                return;
            }

            long maxCyclic = syncDomainBusinessLogic.MaxBandwidthForCyclic;
            if (calculatedPartRt > maxCyclic)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, controllerInterface, ConsistencyConstants.CalculatedBandwidthExceededMaximum, calculatedPartRt, maxCyclic);
            }

            // The send clock factor times 31.25, truncated, the same formula
            // GetMaxIoCyclicBandwidth uses; factor 32 gives 1000.
            long sendClockNs = syncDomainBusinessLogic.SendClockFactor * 3125L / 100;
            // A factor of zero gives no limit and skips this check.
            if (sendClockNs > 0 && calculatedPartRt + calculatedPartIrt > sendClockNs)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, controllerInterface, ConsistencyConstants.CalculatedTotalBandwidthExceededMaximum, calculatedPartRt + calculatedPartIrt, sendClockNs);
            }
        }
    }
}
