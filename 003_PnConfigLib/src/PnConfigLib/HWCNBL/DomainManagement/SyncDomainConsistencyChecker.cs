/*
 * Checks a sync domain's configuration around PNPlanner runs. Each finding is recorded as a PN
 * error or warning through ConsistencyLogger instead of being thrown. The two public entry points,
 * CheckConsistencyAfterPNPlanner1 and CheckConsistencyAfterPNPlanner2, call private checks only
 * when their conditions hold: synchronized participants exist, IRT top or IRT flex devices are
 * present, or a sync master is set. CheckIrtTopIsland and ProcessPNPlannerResult return false to
 * tell their caller to abort. The topology checks walk the port graph through partner ports: a
 * breadth-first queue finds the secondary sync master, and a recursive depth-first search fills
 * one shared visited-port list.
 */
namespace PnConfigLib.HWCNBL.DomainManagement
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using PnConfigLib.Consistency;
    using PnConfigLib.DataModel.AttributeUtilities;
    using PnConfigLib.DataModel.PCLObjects;
    using PnConfigLib.HWCNBL.Common;
    using PnConfigLib.HWCNBL.Constants;
    using PnConfigLib.HWCNBL.Constants.AttributeValues;
    using PnConfigLib.HWCNBL.Utilities;
    using PnConfigLib.HWCNBL.Utilities.Enums;
    using PnConfigLib.PnPlannerAdapter;

    /// <summary>
    /// Holds no fields; each check reads its inputs from the passed business logic and reports
    /// findings through ConsistencyLogger, usually against the sync domain object, so callers learn
    /// of most problems from the log rather than from a return value.
    /// </summary>
    internal static class SyncDomainConsistencyChecker
    {
        /// <summary>
        /// Performs all consistency checks after the result of PNPlanner was
        /// retrieved.
        /// </summary>
        public static void CheckConsistencyAfterPNPlanner1(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            // These three run whether or not the domain has participants; each returns without
            // logging when its own condition is absent (no sync master, fragmentation not active,
            // or no IRT flex and secondary master mix).
            CheckSynchronisationRole(syncDomainBusinessLogic);
            CheckFragmentationConsistency(syncDomainBusinessLogic);
            CheckIrtSettings(syncDomainBusinessLogic);

            // Master counting is skipped when there are no synchronized participants, so an empty
            // domain is not reported as lacking a sync master, although the count itself runs over
            // AllParticipants.
            if (System.Linq.Enumerable.Any(syncDomainBusinessLogic.SynchronizedParticipants))
            {
                CheckSyncMasterCounts(syncDomainBusinessLogic);
            }

            // Startup mode and master distance only matter for IRT top; CheckSyncMasterDistances
            // also returns silently when either the sync master or the secondary sync master is
            // missing.
            if (syncDomainBusinessLogic.HasDevicesUsingIrtTop)
            {
                CheckSupportedArStartupModes(syncDomainBusinessLogic);
                CheckSyncMasterDistances(syncDomainBusinessLogic);
            }

            // The following checks only make sense if we have participants.
            if (System.Linq.Enumerable.Any(syncDomainBusinessLogic.SynchronizedParticipants))
            {
                CheckExpertModeConsistency(syncDomainBusinessLogic);
                CheckBandwidthLevelConsistency(syncDomainBusinessLogic);
                CheckReductionRatioConsistency(syncDomainBusinessLogic);
            }

            // The domain name is validated in every case, including a domain without participants.
            CheckConsistencySyncDomainName(syncDomainBusinessLogic);
        }

        /// <summary>
        /// Performs all consistency checks after the result of PNPlanner was
        /// retrieved.
        /// </summary>
        public static void CheckConsistencyAfterPNPlanner2(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            // Evaluated once because both the send clock check and the port topology check below
            // depend on it.
            bool hasParticipants = System.Linq.Enumerable.Any(syncDomainBusinessLogic.SynchronizedParticipants);

            if (hasParticipants)
            {
                // A SendClockFactor of -1 is reported as an invalid send clock, and SendClock is
                // then not compared at all.
                if (syncDomainBusinessLogic.SendClockFactor == -1)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SendclockInvalidInSyncDomain");
                }
                else
                {
                    // A send clock below 250000 is allowed only when fragmentation is possible;
                    // for example 125000 with IsFragmentationPossible false logs an error, while
                    // 250000 is never reported here.
                    if (syncDomainBusinessLogic.SendClock < 250000 && !syncDomainBusinessLogic.IsFragmentationPossible)
                    {
                        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainSmallSendClocksNotSupported");
                    }
                }
            }

            if (hasParticipants)
            {
                CheckConsistencyPortTopology(syncDomainBusinessLogic);
            }

            // The bandwidth and frame ID checks below need a sync master; without one they are
            // skipped, whatever device classes are present.
            if (syncDomainBusinessLogic.SyncMaster != null)
            {
                // Only a warning, raised when IRT flex devices exist and the IRT part calculated
                // by PNPlanner is strictly larger than the reserved IRT bandwidth; equal values
                // pass.
                if (syncDomainBusinessLogic.HasDevicesUsingIrtFlex && syncDomainBusinessLogic.PNPlannerResults.CalculatedPartIrt > syncDomainBusinessLogic.ReservedIrtBandwidth)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Warning, syncDomainBusinessLogic.SyncDomain, "SyncDomainResBandwidthExceeded");
                }

                if (syncDomainBusinessLogic.HasDevicesUsingIrtTop)
                {
                    // For IRT top, the calculated IRT part is checked against the maximum red
                    // period size, then each synchronized participant's frame ID span is checked.
                    CheckMaxSizeRedPeriod(syncDomainBusinessLogic);

                    CheckMaxRangeIRFrameID(syncDomainBusinessLogic);
                }
            }
        }

        /// <summary>
        /// Function to check the IrtTopIsland. If an error occurs, a fitting error message will be thrown.
        /// </summary>
        /// <param name="creationResult">PNPlanner creation result</param>
        /// <param name="irtTopIsland">IrtTopIsland to be tested</param>
        /// <param name="syncDomainBl">The SyncDomainBusinessLogic instance of the checked SyncDomain.</param>
        /// <returns><c>false</c> on failure otherwise <c>true</c></returns>
        public static bool CheckIrtTopIsland(PnPlannerResult creationResult, InterfaceFrameDataList irtTopIsland, SyncDomainBusinessLogic syncDomainBl)
        {
            // Starts as true so that a successful result with a null island or an island without
            // frames passes with no further checks.
            bool returnValue = true;
            // Any planner result other than Successful aborts. The message is logged only when the
            // result carries parameters, but false is returned either way, and this entry is
            // attached to the business logic object rather than its SyncDomain.
            if (creationResult.ResultType != PnPlannerResultType.Successful)
            {
                // Get parameters without SyncDomain
                if (creationResult.MessageParameters != null)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl, creationResult.MsgId, creationResult.MessageParameters);
                }
                returnValue = false;      // abort
            }
            else if (irtTopIsland != null && irtTopIsland.AllPnFrames.Count > 0)
            {
                // Only island interfaces whose IO connector has an adjusted sync role other than
                // None are examined.
                foreach (Interface pnInterface in System.Linq.Enumerable.Where(irtTopIsland.AllPnFrames.Keys, pf => PnAttributeUtility.GetAdjustedSyncRole(pf.GetIOConnector()) != PnIrtSyncRole.None))
                {
                    // Find out Devices in the IrtTopIsland...
                    bool decentralized = pnInterface.AttributeAccess.GetAnyAttribute<uint>("PnPdevParametrizationDecentral", new AttributeAccessCode(), 0) != 0;
                    IList<Port> portModules = pnInterface.GetPortModulesSorted();               // ...and their physical ports, sorted by port number
                    foreach (Port port in portModules)
                    {
                        // now find the ports that are connected to the island
                        IList<Port> partnerPorts = port.GetPartnerPorts();
                        foreach (Port partner in partnerPorts)
                        {
                            Interface interfaceOfPort = NavigationUtilities.GetInterfaceOfPort(partner);
                            // Only links whose partner interface belongs to the same island
                            // matter; a link from a deactivated local port (attribute default
                            // false) into the island logs an error and ends the whole check with
                            // false at the first occurrence.
                            if (irtTopIsland.AllPnFrames.ContainsKey(interfaceOfPort))
                            {
                                // if the port is deactivated a check will be inserted
                                AttributeAccessCode code = new AttributeAccessCode();
                                if (port.AttributeAccess.GetAnyAttribute<bool>("PnPortDeactivated", code, false))
                                {
                                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl.SyncDomain, "Irt_With_Deactivated_Port");

                                    return false;
                                }
                            }
                        }
                    }
                    // Interfaces that are not controller submodules, and decentralized ones
                    // (PnPdevParametrizationDecentral nonzero, read with default 0), pass once
                    // their ports have been checked.
                    if (!Utility.IsProfinetControllerInterfaceSubmodule(pnInterface) || decentralized)
                    {
                        continue;
                    }

                    var pnIoc = pnInterface.PnIOC;
                    // The controller's own IO controller connector is tested next: a sync role
                    // other than None lets the loop continue, while None returns false at once
                    // without any log entry, unlike the deactivated port case.
                    PnIrtSyncRole irtSyncRole = PnAttributeUtility.GetAdjustedSyncRole(pnIoc);
                    if (irtSyncRole != PnIrtSyncRole.None)
                    {
                        continue;
                    }

                    return false;                                                        // abort
                }
            }

            // True here means the result was successful and no examined interface failed.
            return returnValue;
        }

        /// <summary>
        /// Reports an empty name and an overlong name as separate conditions, so an empty name
        /// still reaches the encoder below.
        /// </summary>
        internal static void CheckConsistencySyncDomainName(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            string name = syncDomainBusinessLogic.DomainName;
            if (string.IsNullOrEmpty(name))
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainEmptyName");
            }
            // A name longer than 64 characters is reported without running the encoder. For 64 or
            // fewer characters the encoder runs, and its CpuNameLengthExceeded status is reported
            // under the same message, so such a name can still be flagged as too long; other
            // encoder statuses are ignored here.
            if (name != null && name.Length > 64)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainNameTooLong");
            }
            else
            {
                string pnValue;
                // The encoded value in pnValue is discarded; only the returned status is used.
                PnNameOfStationConverter.DnsNameConvertStatus status = PnNameOfStationConverter.EncodePnNameOfStation(name, null, null, out pnValue);
                switch (status)
                {
                    case PnNameOfStationConverter.DnsNameConvertStatus.CpuNameLengthExceeded:
                        {
                            ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainNameTooLong");
                        }
                        break;
                }
            }
        }

        private static void CheckSyncMasterCounts(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            int syncMasterCount = 0;
            int secondarySyncMasterCount = 0;

            foreach (Interface anInterface in syncDomainBusinessLogic.AllParticipants)
            {
                PclObject iOConnector = NavigationUtilities.GetIOConnector(anInterface);
                // A participant without an IO connector has no sync role to count and is skipped.
                if (iOConnector == null)
                {
                    continue;
                }

                PnIrtSyncRole syncRole = PnAttributeUtility.GetAdjustedSyncRole(iOConnector);
                switch (syncRole)
                {
                    // SyncMaster and PrimarySyncMaster both count as a sync master; other roles
                    // are not counted.
                    case PnIrtSyncRole.SyncMaster:
                    case PnIrtSyncRole.PrimarySyncMaster:
                        syncMasterCount++;
                        break;
                    case PnIrtSyncRole.SecondarySyncMaster:
                        secondarySyncMasterCount++;
                        break;
                }
            }

            // The branches are exclusive, so at most one error is logged, and the secondary master
            // count is only tested when there is exactly one master. For example, zero masters and
            // two secondary masters yield only SyncDomainNoSyncMaster.
            if (syncMasterCount == 0)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainNoSyncMaster", new object[] { AttributeUtilities.GetName(syncDomainBusinessLogic.SyncDomain) });
            }
            else if (syncMasterCount > 1)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainSyncMasterCount", new object[] { AttributeUtilities.GetName(syncDomainBusinessLogic.SyncDomain) });
            }
            else if (secondarySyncMasterCount > 1)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainSecondarySyncMasterCount", new object[] { AttributeUtilities.GetName(syncDomainBusinessLogic.SyncDomain) });
            }
        }

        /// <summary>
        /// Checks the consistency of the fragmentation mode.
        /// </summary>
        private static void CheckFragmentationConsistency(SyncDomainBusinessLogic syncDomainBl)
        {
            // Holds the name of the last examined controller using NoRtcy or OnePortNoRtcy; null
            // means there was none, which skips the RTC device check at the end.
            string noRtcyIocName = null;
            // Once any examined controller has a mode other than OnePort or OnePortNoRtcy, this
            // flag stays false for all later controllers, since nothing sets it back to true.
            bool checkOnePortMode = true;

            if (syncDomainBl.IsFragmentationActive == false)
            {
                return;
            }

            foreach (Interface ioControllerInterface in syncDomainBl.IOControllerInterfaces)
            {
                // Controllers reported as synchronized are not examined; only the others
                // contribute modes.
                if (Utility.IsInterfaceSynchronized(ioControllerInterface))
                {
                    continue;
                }

                // A missing PnIrtFragmentationMode attribute reads as 0 before the cast to the
                // enum.
                var fragMode = (PnIrtFragmentationMode)ioControllerInterface.AttributeAccess.GetAnyAttribute<uint>("PnIrtFragmentationMode", new AttributeAccessCode(), 0);

                // Mode All adds no restriction, so such a controller changes neither the flag nor
                // the NoRtcy name.
                if (fragMode == PnIrtFragmentationMode.All)
                {
                    continue;
                }

                if (fragMode != PnIrtFragmentationMode.OnePortNoRtcy && fragMode != PnIrtFragmentationMode.OnePort)
                {
                    checkOnePortMode = false;
                }

                if (fragMode == PnIrtFragmentationMode.NoRtcy || fragMode == PnIrtFragmentationMode.OnePortNoRtcy)
                {
                    noRtcyIocName = Utility.GetNameWithContainer(ioControllerInterface);
                }

                if (checkOnePortMode == false)
                {
                    continue;
                }

                // Check for the combination 'PnIrtFragmentationMode = OnePort' and multiple active ports
                if (CheckOnePortFragModeWithMultiplePortsActive(syncDomainBl, ioControllerInterface))
                {
                    // After the first multi-port error the method returns, so the NoRtcy check
                    // below does not run in that call even if a NoRtcy controller was already
                    // seen.
                    return;
                }
            }

            // Fragmentation mode NoRtcy is only possible if none of the IO-Devices use RTC
            if (noRtcyIocName == null)
            {
                return;
            }
            // Runs once after the loop and uses only the last NoRtcy controller's name in its
            // message.
            CheckNoRtcyFragModeWithRtcyDeviceExists(syncDomainBl, noRtcyIocName);
        }

        /// <summary>
        /// Logs at most one error: the first IO device that is assigned to a controller and is not
        /// an IRT top device ends the search. Devices without an assigned controller are ignored.
        /// </summary>
        private static void CheckNoRtcyFragModeWithRtcyDeviceExists(SyncDomainBusinessLogic syncDomainBl, string noRtcyIocName)
        {
            foreach (Interface ioDevice in syncDomainBl.IODeviceInterfaces)
            {
                if(ioDevice.PnIOD.AssignedController == null)
                {
                    continue;
                }

                // Skip IO-devices with RtcLess operation
                if (Utility.IsIrtTopDevice(ioDevice))
                {
                    continue;
                }

                string rtcDeviceName = Utility.GetNameWithContainer(ioDevice);
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl.SyncDomain, "SyncDomainNoRtcyFragModeWithRtcyDeviceExists",
                    new object[] { noRtcyIocName, syncDomainBl.DomainName, rtcDeviceName });
                return;
            }
        }

        /// <summary>
        /// Counts active ports in sorted order and reports when it reaches the second one. For
        /// ports [active, deactivated, active] the count goes 1, skipped, 2, so the error is logged
        /// and true returned; zero or one active port returns false without logging.
        /// </summary>
        private static bool CheckOnePortFragModeWithMultiplePortsActive(SyncDomainBusinessLogic syncDomainBl, Interface ioControllerInterface)
        {
            IList<Port> portModules = ioControllerInterface.GetPortModulesSorted();
            int port = 0;

            foreach (Port p in portModules)
            {
                if (PortUtility.IsPortDeactivated(p))
                {
                    continue;
                }

                port++;
                if (port <= 1)
                {
                    continue;
                }

                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl.SyncDomain, "SyncDomainOnePortFragModeWithMultiplePortsActive",
                    new object[] { syncDomainBl.DomainName, Utility.GetNameWithContainer(ioControllerInterface) });
                return true;
            }
            return false;
        }

        private static void CheckBandwidthLevelConsistency(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            // Unlike most checks here, a null argument throws instead of being reported.
            if (syncDomainBusinessLogic == null)
            {
                throw new ArgumentNullException("syncDomainBusinessLogic");
            }

            AttributeAccessCode code = new AttributeAccessCode();
            // A missing PnIrtBandwidthLevel attribute reads as 3 before the cast; the comparison
            // below uses the enum's underlying numeric order.
            var bwLevelSetting = (PnIrtBandwidthLevel)syncDomainBusinessLogic.SyncDomain.AttributeAccess.GetAnyAttribute<byte>("PnIrtBandwidthLevel", code, 3);

            // The maximum level is queried twice, once for the test and once for the message, both
            // times with false.
            if (bwLevelSetting > syncDomainBusinessLogic.GetMaxAvailableBandwidthLevel(false))
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainBwLevelExceeded",
                    new object[] { bwLevelSetting, syncDomainBusinessLogic.GetMaxAvailableBandwidthLevel(false), syncDomainBusinessLogic.DomainName });
            }
        }

        /// <summary>
        ///  Checks the changed send clock and bandwidth level after change of the expert mode state.
        /// </summary>
        private static void CheckExpertModeConsistency(SyncDomainBusinessLogic syncDomainBl)
        {
            if (syncDomainBl == null)
            {
                throw new ArgumentNullException("syncDomainBl");
            }

            // Expert mode defaults to false when the attribute is absent, so such a domain gets
            // the limits below; with expert mode on, this method checks nothing.
            bool expertMode = syncDomainBl.SyncDomain.AttributeAccess.GetAnyAttribute<bool>("PnIrtSyncDomainExpertMode", new AttributeAccessCode(), false);

            if (expertMode == false)
            {
                AttributeAccessCode code = new AttributeAccessCode();
                var bwLevelSetting = (PnIrtBandwidthLevel)syncDomainBl.SyncDomain.AttributeAccess.GetAnyAttribute<byte>("PnIrtBandwidthLevel", code, 3);

                // Without expert mode, bandwidth levels above NetloadClassIII are rejected.
                if (bwLevelSetting > PnIrtBandwidthLevel.NetloadClassIII)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl.SyncDomain, "ValidationExpertModeSupportedBwLevel",
                        new object[] { bwLevelSetting, syncDomainBl.DomainName });
                }

                // Without expert mode, a send clock below 250000 is rejected. A factor of -1 skips
                // this test; CheckConsistencyAfterPNPlanner2 reports that case as an invalid send
                // clock under the same participant condition.
                if (syncDomainBl.SendClockFactor != -1 && syncDomainBl.SendClock < 250000)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl.SyncDomain, "ValidationExpertModeSupportedSC");
                }
            }
        }

        internal static void CheckIfFastForwardingPermitted(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            // The fast forwarding flag defaults to false; whenever it is set a warning is logged,
            // with no other condition checked here.
            bool fastForwardingEnabled = syncDomainBusinessLogic.SyncDomain.AttributeAccess.GetAnyAttribute<bool>("PnIrtSyncDomainFFW", new AttributeAccessCode(), false);

            if (fastForwardingEnabled)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Warning, syncDomainBusinessLogic.SyncDomain, "FastForwardingWithIpv6NotSupported");
            }
        }

        private static void CheckMaxRangeIRFrameID(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            if (syncDomainBusinessLogic == null)
            {
                throw new ArgumentNullException("syncDomainBusinessLogic");
            }

            foreach (Interface participant in syncDomainBusinessLogic.SynchronizedParticipants)
            {
                AttributeAccessCode code = new AttributeAccessCode();
                // A missing PnIrtMaxRangeIRFrameID reads as 1024, and a value of 0 switches the
                // check off for that participant.
                var reqFrameRange = participant.AttributeAccess.GetAnyAttribute<uint>("PnIrtMaxRangeIRFrameID", code, 1024);

                if (reqFrameRange == 0)
                {
                    continue;
                }

                int frameIdsMinimum;
                int frameIdsMaximum;
                ConfigUtility.GetStartEndOfReqFrameIDsList(participant, out frameIdsMinimum, out frameIdsMaximum);

                // A span up to and including the allowed range passes. For example, minimum 100,
                // maximum 1200 and range 1024 give a span of 1100, which exceeds the range and
                // logs an error naming the participant; each participant is reported at most once.
                if (frameIdsMaximum - frameIdsMinimum <= reqFrameRange)
                {
                    continue;
                }

                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "MaxRangeIRFrameIDOutOfRange", new object[] { AttributeUtilities.GetName(participant) });
            }
        }

        private static void CheckMaxSizeRedPeriod(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            long maxSizeRed = DomainManagementUtility.GetMaxSizeRed(syncDomainBusinessLogic);

            // A calculated IRT part equal to the maximum red size passes; only a strictly larger
            // value is an error.
            if (syncDomainBusinessLogic.PNPlannerResults.CalculatedPartIrt <= maxSizeRed)
            {
                return;
            }

            ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainMaxRedBwExceeded");
        }

        private static void CheckReductionRatioConsistency(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            if (syncDomainBusinessLogic == null)
            {
                throw new ArgumentNullException("syncDomainBusinessLogic");
            }

            // This check runs only in expert mode (attribute default false), with a
            // SendClockFactor other than -1 and a send clock below 250000; any other combination
            // returns without logging.
            bool expertMode = syncDomainBusinessLogic.SyncDomain.AttributeAccess.GetAnyAttribute<bool>("PnIrtSyncDomainExpertMode", new AttributeAccessCode(), false);
            if (!expertMode)
            {
                return;
            }

            if (syncDomainBusinessLogic.SendClockFactor == -1)
            {
                return;
            }

            bool pnSingleRatio = syncDomainBusinessLogic.SendClock < 250000;

            if (!pnSingleRatio)
            {
                return;
            }

            foreach (Interface ioControllerInterface in syncDomainBusinessLogic.IOControllerInterfaces)
            {
                // The explicit cast passes null through, and null is skipped below; a returned
                // collection that is not a List of IPnFrameData throws InvalidCastException.
                var framesOfInterface = (List<IPnFrameData>)syncDomainBusinessLogic.GetFramesOfInterface(ioControllerInterface);
                if (framesOfInterface == null)
                {
                    continue;
                }

                foreach (IPnFrameData frame in framesOfInterface)
                {
                    if (frame.DeviceLocalReductionRatio == 1)
                    {
                        continue;
                    }

                    // Only class 3 frames with a send clock factor below 8 and a reduction ratio
                    // other than 1 are flagged. For example, ratio 2, class 3 and factor 4 logs,
                    // while factor 8 or ratio 1 does not; each offending frame adds its own
                    // identical entry.
                    if (frame.FrameClass != 3 || frame.SendClockFactor >= 8)
                    {
                        continue;
                    }

                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "IncorrectReductionRatioWithSmallSC");
                }
            }

        }

        /// <summary>
        /// Checks if all participants have at least one supported startup mode in common.
        /// Therefore the startup mode Legacy can not be used together with the startup mode Advanced.
        /// </summary>
        /// <param name="syncDomainBusinessLogic"></param>
        private static void CheckSupportedArStartupModes(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            // Set when any participant lacks Advanced support; a participant supporting both modes
            // sets neither flag, since it fits either group.
            bool hasLegacyMode = false;
            bool hasAdvancedMode = false;

            foreach (Interface synchronizedParticipant in syncDomainBusinessLogic.SynchronizedParticipants)
            {
                List<PnIrtArStartupMode> supportedStartupModes = synchronizedParticipant.GetSupportedIrtArStartupModes();

                bool supportsLegacy = false;
                bool supportsAdvanced = false;
                foreach (PnIrtArStartupMode supportedMode in supportedStartupModes)
                {
                    switch (supportedMode)
                    {
                        case PnIrtArStartupMode.Legacy:
                            supportsLegacy = true;
                            break;
                        case PnIrtArStartupMode.Advanced:
                            supportsAdvanced = true;
                            break;
                    }
                }

                // A participant without any supported mode is treated as legacy.
                if (!supportsAdvanced)
                {
                    hasLegacyMode = true;
                }
                else if (!supportsLegacy)
                {
                    hasAdvancedMode = true;
                }

                // The test sits inside the loop and the flags never reset, so once both are set
                // the error is logged again for every later participant. For participants legacy
                // only, advanced only and both, it is logged twice.
                if (hasAdvancedMode && hasLegacyMode)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainNoCommonStartupMode", new object[] { AttributeUtilities.GetName(syncDomainBusinessLogic.SyncDomain) });
                }
            }
        }

        /// <summary>
        /// Checks if the master's port have a smaller distance to the secondary sync master's port than 3.
        /// The port of a master have distance 0 to that master.
        /// Thus the distance between two masters is 3 in case the their port are connected (in a straight line).
        /// </summary>
        /// <param name="syncDomainBusinessLogic"></param>
        private static void CheckSyncMasterDistances(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            Interface syncMaster = syncDomainBusinessLogic.SyncMaster;

            if (syncMaster == null)
            {
                return;
            }

            Interface secondarySyncMaster = syncDomainBusinessLogic.SecondarySyncMaster;

            if (secondarySyncMaster == null)
            {
                return;
            }

            // Breadth-first search from the sync master's ports. distance holds a hop count per
            // interface: sync master 0, and each partner interface one more than the interface it
            // was first reached from, never updated afterwards. visitedInterfaces records the
            // ports already handled per interface.
            Dictionary<Interface, HashSet<Port>> visitedInterfaces = new Dictionary<Interface,HashSet<Port>>();
            List<Port> portModules = syncMaster.GetPortModules();
            Queue<Port> notVisitedPorts = new Queue<Port>();
            Dictionary<Interface, int> distance = new Dictionary<Interface, int>();
            distance.Add(syncMaster,0);

            foreach (Port port in portModules)
            {
                notVisitedPorts.Enqueue(port);
            }
            visitedInterfaces.Add(syncMaster, new HashSet<Port>());

            bool foundConnection = false;
            // The secondary master is found as soon as any of its ports is dequeued, and its ports
            // are only enqueued when its distance is at most 3. For the chain master, A, B,
            // secondary, it gets distance 3 and is found; one more device in between gives 4 and
            // the error is logged.
            while (notVisitedPorts.Count > 0)
            {
                Port currentPort = notVisitedPorts.Dequeue();
                Interface currInterface = currentPort.GetInterfaceOfPort();

                if (currInterface == secondarySyncMaster)
                {
                    foundConnection = true;
                    break;
                }

                if (!visitedInterfaces.ContainsKey(currInterface))
                {
                    visitedInterfaces.Add(currInterface, new HashSet<Port>());
                }

                // A port already handled is skipped, so cycles cannot expand the same port twice.
                if (!visitedInterfaces[currInterface].Contains(currentPort))
                {
                    visitedInterfaces[currInterface].Add(currentPort);
                }
                else
                {
                    continue;
                }

                // Each interface gets a distance before its ports are enqueued, so this branch is
                // not expected. Debug.Fail acts only in debug builds, and either way the method
                // returns without logging a distance error.
                if (!distance.ContainsKey(currInterface))
                {
                    Debug.Fail("Algorithm error in CheckSyncMasterDistances");
                    return;
                }
                int distanceVal = distance[currInterface];

                IList<Port> partnerPorts = currentPort.GetPartnerPorts();
                foreach (Port partnerPort in partnerPorts)
                {
                    Interface partnerPortInterface = partnerPort.GetInterfaceOfPort();
                    if (!visitedInterfaces.ContainsKey(partnerPortInterface))
                    {
                        visitedInterfaces.Add(partnerPortInterface, new HashSet<Port>());
                    }
                    // Marking the arrival port as handled keeps the link leading back toward the
                    // sync master from being expanded again. It can still satisfy the found test
                    // above, because that test runs before the visited check.
                    visitedInterfaces[partnerPortInterface].Add(partnerPort);

                    int distPartnerInterface;
                    if (!distance.ContainsKey(partnerPortInterface))
                    {
                        distPartnerInterface = distanceVal + 1;
                        distance.Add(partnerPortInterface, distPartnerInterface);
                    }
                    else
                    {
                        distPartnerInterface = distance[partnerPortInterface];
                    }

                    // Interfaces more than three hops away are recorded but not expanded, which
                    // bounds the search.
                    if (distPartnerInterface > 3)
                    {
                        continue;
                    }

                    List<Port> partnerInterfacePorts = partnerPortInterface.GetPortModules();

                    foreach (Port port in partnerInterfacePorts)
                    {
                        notVisitedPorts.Enqueue(port);
                    }
                }
            }

            // Reached when the queue empties without dequeuing a port of the secondary master;
            // both masters are named in the message.
            if (!foundConnection)
            {
                string syncMasterName = syncMaster.GetSubmoduleNameWithContainer();
                string secSyncMasterName = secondarySyncMaster.GetSubmoduleNameWithContainer();

                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncMasterInvalidDistance", new object[] { syncMasterName, secSyncMasterName });
            }
        }

        private static void CheckSynchronisationRole(SyncDomainBusinessLogic syncDomainBusinessLogic)
        {
            // IRT flex and secondary sync master are mutually exclusive.
            if (syncDomainBusinessLogic.HasDevicesUsingIrtFlexWithSecondarySyncMaster)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBusinessLogic.SyncDomain, "SyncDomainNoSecSyncMasterWithIrtFlex");
            }
        }

        /// <summary>
        /// Checks sync domain configuration with FrameClasses
        /// </summary>
        private static void CheckIrtSettings(SyncDomainBusinessLogic syncDomainBl)
        {
            // Without a sync master, or with one lacking an IO controller connector, there is
            // nothing to compare and nothing is logged.
            PclObject syncMasterIocConnector = syncDomainBl.SyncMaster?.PnIOC;
            if (syncMasterIocConnector == null)
            {
                return;
            }

            PnIoFrameClass syncMasterFrameClass = PnIoFrameClass.None;
            PclObject iface = syncMasterIocConnector.GetInterface();
            var code = new AttributeAccessCode();
            if (iface != null)
            {
                // The supported frame class comes from the default value of the PnIoSuppFrameClass
                // enumeration attribute; a missing attribute falls back to 0, while a missing
                // interface keeps None.
                byte? defaultValue = (byte?)iface.AttributeAccess.GetAnyAttribute<Enumerated>("PnIoSuppFrameClass", code, null)?.DefaultValue;
                syncMasterFrameClass = (PnIoFrameClass)(defaultValue ?? 0);
            }

            // Class 2 frames clash with IRT top devices and class 3 frames with IRT flex devices;
            // both cases report the same mixed operation error with the domain and subnet names.
            // Other frame classes are not checked.
            switch (syncMasterFrameClass)
            {
                case PnIoFrameClass.Class2Frame:
                    if (syncDomainBl.HasDevicesUsingIrtTop)
                    {
                        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl.SyncDomain, "MixedOperation_IRTTop_IRTFlex_at_SyncDomain",
                            new object[] {syncDomainBl.DomainName, AttributeUtilities.GetName(syncMasterIocConnector.GetInterface().Node.Subnet) });
                    }
                    break;
                case PnIoFrameClass.Class3Frame:
                    if (syncDomainBl.HasDevicesUsingIrtFlex)
                    {
                        ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl.SyncDomain, "MixedOperation_IRTTop_IRTFlex_at_SyncDomain",
                            new object[] {syncDomainBl.DomainName, AttributeUtilities.GetName(syncMasterIocConnector.GetInterface().Node.Subnet) });
                    }
                    break;
            }
        }

        private static void CheckConsistencyPortTopology(SyncDomainBusinessLogic syncDomainBl)
        {
            AttributeAccessCode code = new AttributeAccessCode();
            // Shared by all DeepSearch calls, so ports reached from one sync master port are not
            // walked again from another; the second phase below reads it to find interfaces the
            // walk never reached.
            List<Port> visitedPort = new List<Port>();
            Interface syncMaster = syncDomainBl.SyncMaster;
            if (syncMaster == null)
            {
                return;
            }

            bool synchronized = true;
            foreach (Port currPort in syncMaster.GetPortModulesSorted())
            {
                if (currPort.GetPartnerPorts().Count == 0)
                {
                    // no connected port is no port topology error or problem
                    continue;
                }
                // Each walk starts with synchronized true and the port as its own previous port,
                // so the sync master interface itself is never reported.
                DeepSearch(syncDomainBl, synchronized, currPort, currPort, visitedPort);
            }

            foreach (Interface currInterface in syncDomainBl.AllParticipants)
            {
                bool syncSlaveWithNoTopology = false;
                // An IRT top sync slave is reported if any of its ports was not visited.
                // DeepSearch adds every port of each interface it enters, so an unvisited port
                // means the walk from the sync master never reached that interface.
                List<PclObject> ioConnectors = currInterface.GetIOConnectors();
                if (ioConnectors == null)
                {
                    continue;
                }
                foreach (PclObject connector in ioConnectors)
                {
                    bool isIrtTopController = false;
                    PnIrtSyncRole syncRole = PnAttributeUtility.GetAdjustedSyncRole(connector);
                    if (syncRole == PnIrtSyncRole.SyncSlave)
                    {
                        // The IRT top test uses the interface's own IO connector rather than the
                        // loop's connector. A master-type connector asks ConfigUtility; otherwise
                        // the test needs an IO system and an RT class of IrtTop from the frame
                        // data list.
                        PclObject iOConnector = currInterface.GetIOConnector();
                        if (iOConnector.AttributeAccess.GetAnyAttribute<bool>("IsMasterType", code.GetNew(), false))
                        {
                            isIrtTopController = ConfigUtility.IsControllerIrtTop(currInterface);
                        }
                        else
                        {
                            IOSystem IOSystemOfIOC = iOConnector.GetInterface().GetIoSystem();
                            if (IOSystemOfIOC != null)
                            {
                                isIrtTopController = currInterface.GetRtClassfromFrameDataList() == PnRtClass.IrtTop;
                            }
                        }

                        if (isIrtTopController)
                        {
                            List<Port> portModules = currInterface.GetPortModules();
                            foreach (Port port in portModules)
                            {
                                if (!visitedPort.Contains(port))
                                {
                                    syncSlaveWithNoTopology = true;
                                }
                            }
                        }
                    }
                }

                // At most one error per interface, naming the sync master and the unreached
                // interface.
                if (syncSlaveWithNoTopology)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl.SyncDomain, "SyncDomainNoConnection",
                        new object[] { AttributeUtilities.GetName(syncMaster), AttributeUtilities.GetName(currInterface) });
                }
            }
        }

        /// <summary>
        /// Recursive depth-first walk across partner ports. The incoming synchronized flag
        /// describes the link just crossed and is used only for the check on this interface; the
        /// variable is then reassigned for each outgoing link.
        /// </summary>
        private static void DeepSearch(SyncDomainBusinessLogic syncDomainBl, bool synchronized, Port currentPort, Port previousPort, ICollection<Port> visitedPort)
        {
            Interface currentInterface = currentPort.GetInterfaceOfPort();
            PclObject syncDomain = currentInterface.SyncDomain;
            // Only interfaces in the checked sync domain can be reported; interfaces of other
            // domains are still walked through.
            if (syncDomain != null && syncDomain.Equals(syncDomainBl.SyncDomain))
            {
                bool isSlave = false;
                List<PclObject> ioConnectors = currentInterface.GetIOConnectors();
                List<IPnFrameData> frameList = new List<IPnFrameData>();
                if (currentInterface.PnIOC != null)
                {
                    frameList = (List<IPnFrameData>)syncDomainBl.GetFramesOfInterface(currentInterface) ?? new List<IPnFrameData>();
                }
                // An interface counts as a slave when any IO connector has adjusted role SyncSlave
                // and can take part in topology. Master-type connectors need at least one frame,
                // and there are none when PnIOC is null; other connectors need an IO system.
                foreach (PclObject iOConnector in ioConnectors)
                {
                    bool isMaster = iOConnector.AttributeAccess.GetAnyAttribute<bool>("IsMasterType", new AttributeAccessCode(), false);
                    bool noTopologyPossible = false;
                    if (isMaster)
                    {
                        if (frameList.Count == 0)
                        {
                            noTopologyPossible = true;
                        }
                    }
                    else
                    {
                        if (iOConnector.GetInterface().GetIoSystem() == null)
                        {
                            noTopologyPossible = true;
                        }
                    }

                    if (iOConnector.GetAdjustedSyncRole() == PnIrtSyncRole.SyncSlave && noTopologyPossible == false)
                    {
                        isSlave = true;
                    }
                }
                // A slave entered over an unsynchronized link is reported, naming the interface of
                // the port it was reached from. The single & evaluates both booleans and gives the
                // same result as &&.
                if (!synchronized & isSlave)
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomainBl.SyncDomain, "SyncDomainNotAllowedPortInterconnection",
                        new object[] { syncDomainBl.DomainName, previousPort.GetInterfaceOfPort().GetSubmoduleNameWithContainer() });
                }
            }
            List<Port> portModules = currentInterface.GetPortModules();
            foreach (Port port in portModules)
            {
                IList<Port> partnerPorts = port.GetPartnerPorts();
                if (visitedPort.Contains(port))
                {
                    continue;
                }
                // Marked before the partner test, so unconnected ports also count as visited; the
                // second phase of CheckConsistencyPortTopology depends on this.
                visitedPort.Add(port);
                if (partnerPorts.Count == 0)
                {
                    continue;
                }
                List<PclObject> iOConnectorsOfPort = port.GetInterface().GetIOConnectors();
                // A link counts as synchronized only if the current interface's IO connector has
                // an IO system, some IO connector of the port's interface has a sync role other
                // than None, and the current interface is in this sync domain. Example: on master,
                // A, B, if A is in another domain, the link from A is unsynchronized, and B, a
                // slave of this domain, is reported naming A.
                synchronized = false;
                foreach (PclObject iOConnector in iOConnectorsOfPort)
                {
                    bool hasCommunication = false;
                    PclObject ioController = currentInterface.GetIOConnector();
                    if (ioController != null)
                    {
                        IOSystem IOSystemOfIOC = ioController.GetInterface().GetIoSystem();
                        if (IOSystemOfIOC != null)
                        {
                            hasCommunication = true;
                        }
                    }
                    if (hasCommunication && iOConnector.GetAdjustedSyncRole() != PnIrtSyncRole.None)
                    {
                        if (syncDomain != null && syncDomain.Equals(syncDomainBl.SyncDomain))
                        {
                            synchronized = true;
                        }
                    }
                }
                // Partners already visited are skipped, which together with marking ports keeps
                // cycles in the port graph from recursing forever.
                foreach (Port partnerPort in partnerPorts)
                {
                    if (visitedPort.Contains(partnerPort))
                    {
                        continue;
                    }
                    DeepSearch(syncDomainBl, synchronized, partnerPort, port, visitedPort);
                }
            }
        }

        public static bool ProcessPNPlannerResult(SyncDomain syncDomain, PnPlannerResult result)
        {
            bool returnValue = true;
            // SystemError only triggers Debug.Fail, which acts in debug builds, and is not logged;
            // algorithm, island and tool changer errors are logged against the sync domain.
            switch (result.ResultType)
            {
                case PnPlannerResultType.SystemError:
                    Debug.Fail(result.Description);
                    break;
                case PnPlannerResultType.AlgorithmError:
                case PnPlannerResultType.MoreThanOneIsland:
                case PnPlannerResultType.ToolChangerError:
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, syncDomain, result.MsgId, result.MessageParameters);
                    break;

                case PnPlannerResultType.Successful:
                case PnPlannerResultType.NoMessagesToSend:
                case PnPlannerResultType.RedundantMessageFound:
                    break;
                case PnPlannerResultType.PackgroupsFound:
                    break;

                // An unknown result type asserts in debug builds and otherwise passes as success.
                default:
                    Debug.Fail("Define what to do for the new PnPlanner result type");
                    break;
            }
            // Only SystemError and AlgorithmError return false; MoreThanOneIsland and
            // ToolChangerError are logged but still return true.
            if (result.ResultType == PnPlannerResultType.SystemError || result.ResultType == PnPlannerResultType.AlgorithmError)
            {
                // Abort when an internal error occurred.
                returnValue = false;
            }
            return returnValue;
        }
    }
}
