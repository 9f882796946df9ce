/*
 * Validates isochronous (clock-synchronized) PROFINET settings and logs a consistency error for
 * each problem found; it also gathers an IO device's Ti/To timing values. Each public check reads
 * attributes from an interface, its submodules, its IO controller and its IO system. Private
 * Get…Blp helpers each read one attribute and convert it to milliseconds. Send clock factors are
 * multiplied by 0.03125 ms, and nanosecond attributes are divided by 1,000,000. Validate…Blp
 * helpers turn those values into an enum result, and the public check maps that result to a
 * ConsistencyLogger message. Apart from constants, nothing is kept between calls, so the checks
 * can run in any order.
 */
namespace PnConfigLib.HWCNBL.Isochrone
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Consistency;
    using DataModel.AttributeUtilities;
    using DataModel.PCLObjects;
    using HWCNBL.Common;
    using HWCNBL.Constants;
    using LogMessageCodes = PnConfigLib.HWCNBL.Constants.ConsistencyConstants;
    using HWCNBL.Constants.AttributeValues;
    using HWCNBL.PNInterface;
    using HWCNBL.Utilities;
    using PnPlannerAdapter;

    /// <summary>
    /// Calculations for attributes
    /// </summary>
    internal static class PnIsochronUtilities
    {
        #region private fields

        /// <summary>
        /// Prefix joined to each isochronous OB name in GetIsochronousObPipSettings to form the
        /// attribute that holds the master system id that OB is coupled to.
        /// </summary>
        private const string s_DpMasterSystemId = "DPMasterSystemId";
        /// <summary>
        /// Prefix joined to each isochronous OB name to form the attribute that holds that OB's
        /// partial process image list, such as "1-3,7".
        /// </summary>
        private const string s_PartialProcessImageOb = "PartialProcessImage";
        /// <summary>
        /// Send clock time base in microseconds; a send clock factor of 32 gives 32 × 31.25 = 1000
        /// µs.
        /// </summary>
        private const float s_PnTimeBase = 31.25f;
        /// <summary>
        /// Integer form of the millisecond-to-nanosecond factor: 1 ms = 1,000,000 ns.
        /// </summary>
        public const int MillisecToNanosecInt = 1000000;
        /// <summary>
        /// The time base in milliseconds, 0.03125 ms, kept as decimal so factor × base stays exact;
        /// for example, 32 × 0.03125 gives exactly 1 ms.
        /// </summary>
        private static readonly decimal PnTimeBase = (decimal)s_PnTimeBase / 1000;   // ms
        /// <summary>
        /// Decimal divisor that turns nanosecond attributes into milliseconds; for example, 125000
        /// ns becomes exactly 0.125 ms.
        /// </summary>
        private static readonly decimal MillisecToNanosec = 1000000;

        #endregion

        #region public methods

        #region Ioxml Mastersystems

        /// <summary>
        /// Checks if partial process images of the mastersystem are also assigned to other mastersystems.
        /// </summary>
        /// <param name="mastersystem">The mastersystem.</param>
        public static void CheckPiPsOfDifferentMastersystems(IOSystem mastersystem)
        {
            // A null master system, or one without an IO controller, ends the check silently and
            // logs nothing.
            if (mastersystem == null)
            {
                return;
            }

            AttributeAccessCode attrAccessCode = new AttributeAccessCode();
            var pnioc = mastersystem.PnIoc;
            if (pnioc == null)
            {
                return;
            }

            // Maps each master system id that an isochronous OB of the controller is coupled to
            // onto the partial process image numbers of that OB.
            Dictionary<int, List<int>> obsAndPips = GetIsochronousObPipSettings(pnioc);
            // The master system's own position number is compared with the map keys; it defaults
            // to 0 when the attribute is missing.
            int posNumber = mastersystem.AttributeAccess.GetAnyAttribute<int>(IOXML.s_PositionNumber, attrAccessCode.GetNew(), 0);
            List<int> pips = GetAssignedPiPs(mastersystem);
            foreach (KeyValuePair<int, List<int>> obPips in obsAndPips)
            {
                // Entries for OBs coupled to this master system itself are skipped, so only OBs of
                // other master systems can cause a conflict.
                if (obPips.Key == posNumber)
                {
                    continue;
                }

                foreach (int pip in obPips.Value)
                {
                    // Each PIP of a foreign OB that is also assigned to this master system logs
                    // one error on the controller; a PIP shared with two foreign OBs is therefore
                    // logged twice.
                    if (pips.Contains(pip))
                    {
                        ConsistencyLogger.Log(
                            ConsistencyType.PN,
                            LogSeverity.Error,
                            pnioc,
                            LogMessageCodes.IsochronPIPHasModulesFromDifferentMastersystems,
                            pip,
                            mastersystem.AttributeAccess.GetAnyAttribute<string>(S7GpattrID.s_Name, attrAccessCode.GetNew(), string.Empty));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the assigned PIP numbers of a master system as a list; a missing attribute gives
        /// an empty list rather than null, so callers can use Contains directly.
        /// </summary>
        private static List<int> GetAssignedPiPs(PclObject mastersystem)
        {
            Dictionary<int, uint> assignedPips = mastersystem.AttributeAccess.GetAnyAttribute<Dictionary<int, uint>>(IOStaGUIAttr.s_AssignedPipNumbers, new AttributeAccessCode(), null);
            List<int> centricTA = new List<int>();
            if (assignedPips == null)
            {
                return centricTA;
            }

            // Probes the integer keys 0 through Count inclusive and keeps the values found; with
            // keys 0 and 1 holding 3 and 5, keys 0, 1 and 2 are probed and [3, 5] is returned.
            for (int i = 0; i <= assignedPips.Count; i++)
            {
                uint pip;
                if (assignedPips.TryGetValue(i, out pip))
                {
                    // The stored uint PIP number is converted to int so it can be compared with
                    // the int lists built by SplitNumberList.
                    centricTA.Add(Convert.ToInt32(pip, CultureInfo.InvariantCulture));
                }
            }

            return centricTA;
        }

        #endregion

        #region Clocksync

        #region checks

        /// <summary>
        /// Checks the isochron submodules in the io device.
        /// </summary>
        /// <param name="ifSubmodule">The IF submodule where the check starts.</param>
        /// <returns>
        /// True if the isochron submodules in the IO device are equal to the ioc interface settings else False.
        /// </returns>
        public static bool CheckIsochronSubmodulesInIoDevice(Interface ifSubmodule)
        {
            // Unlike CheckPiPsOfDifferentMastersystems, a null interface here throws instead of
            // returning.
            if (ifSubmodule == null)
            {
                throw new ArgumentNullException("ifSubmodule");
            }

            var attrAccessCode = new AttributeAccessCode();
            // Set to false on every error, but the method keeps going, so all problems of the
            // device are logged in one pass.
            bool isConsistent = true;

            // Detect if isochron interface activation is set at all
            bool isochronActivated = ifSubmodule.AttributeAccess.GetAnyAttribute<bool>(
                                     PnConstants.AttributeNamePnIsochron,
                                     attrAccessCode,
                                     false);

            // Index for all submodules that are marked as isochron
            var headmodule = NavigationUtilities.GetHeadmodule(ifSubmodule);
            // When the head module supports shared device, only submodules whose shared access is
            // None count as isochronous; submodules shared with another controller are not
            // counted.
            var isIoSharedDeviceSupported = false;
            if (headmodule != null)
            {
                isIoSharedDeviceSupported = headmodule.AttributeAccess.GetAnyAttribute<bool>(
                                            "PnIoSharedDeviceSupported",
                                            new AttributeAccessCode(),
                                            false);
            }

            // Counts the clock-synchronized submodules that count for this interface; after the
            // loop, this count is compared with the interface's isochronous flag.
            int markAsIsochronCounter = 0;

            // The modules are materialized once and filtered to Module entries twice, once for
            // direct and once for virtual submodules.
            var modules = PnNavigationUtility.GetModulesFromInterfaceSubmodule(ifSubmodule)
                                             .ToList();

            // direct Submodules
            List<Submodule> submodules = modules
                                         .Where(m => m is Module)
                                         .SelectMany(m => m.GetSubmodules())
                                         .ToList();

            // virtual Submodules
            List<Submodule> virtualSubmodules = modules
                                                .Where(m => m is Module)
                                                .SelectMany(m => m.GetVirtualSubmodules())
                                                .ToList();

            // Virtual submodules are appended so that they go through exactly the same checks as
            // real ones.
            submodules.AddRange(virtualSubmodules);

            foreach (var submodule in submodules)
            {
                // Get Submodule ClockSyncMode
                bool isochronSubmodule = submodule.AttributeAccess.GetAnyAttribute<bool>(
                                            PnConstants.AttributeName_ClockSyncMode,
                                            attrAccessCode.GetNew(),
                                            false);

                // Get Submodule isochronous activation
                bool submoduleIsochronActivated = submodule.AttributeAccess.GetAnyAttribute<bool>(
                                            PnConstants.AttributeName_isIsochroneModeRequired,
                                            attrAccessCode.GetNew(),
                                            false);

                // Get isochron supported
                bool isIsochronSupported = true;
                if (isIoSharedDeviceSupported)
                {
                    // GetSharedAccess is only consulted when the device supports shared device;
                    // otherwise every clock-synchronized submodule counts.
                    isIsochronSupported = submodule.GetSharedAccess() == SharedIoAssignment.None;
                }

                // Check if Submodule is marked Isochron, but the ClockSyncMode is disabled
                if (submoduleIsochronActivated && !isochronSubmodule)
                {
                    // A submodule that needs isochronous mode but has ClockSyncMode off is an
                    // error, whatever the interface setting.
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        submodule,
                        LogMessageCodes.ISOCHRONOUS_REQUIRED_AT_SUBMODUL);
                    isConsistent = false;
                }

                // The counter only grows for submodules that are clock-synchronized and not
                // shared, so a device with only shared clock-synced submodules is treated as
                // having none.
                if (isochronSubmodule && isIsochronSupported)
                {
                    markAsIsochronCounter++;
                }

                // The Blp check only reports problems for submodules with clock sync on and
                // without the required flag; every other case returns Valid and falls through this
                // switch.
                switch (ValidateIsochronActivatedBlp(ifSubmodule, submodule, GetClockSyncModeBlp(submodule)))
                {
                    case PNIsochronIFDecentralBL.ClockSyncModeBlpCheck.SharedModule:
                        ConsistencyLogger.Log(
                            ConsistencyType.PN,
                            LogSeverity.Error,
                            submodule,
                            LogMessageCodes.SharedDevice_IsoNotPossibleWithSharedModule,
                            submodule.GetName());
                        isConsistent = false;
                        break;
                    case PNIsochronIFDecentralBL.ClockSyncModeBlpCheck.SharedIsochronousInterface:
                        // The head module is read again here only to name the device in the
                        // message.
                        DecentralDevice iodevice = NavigationUtilities.GetHeadmodule(ifSubmodule);
                        ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        submodule,
                        LogMessageCodes.SharedDevice_IsoModuleNotPossibleWithSharedIF,
                        submodule.GetName(),
                        iodevice.GetName(),
                        ifSubmodule.GetName());
                        isConsistent = false;
                        break;
                }
            }

            // Submodules are clock-synchronized, but the interface itself has isochronous mode
            // off.
            if (!isochronActivated && markAsIsochronCounter > 0)
            {
                // Isochron activation isn't set but there is at least on submodule that is marked as isochron
                ConsistencyLogger.Log(
                    ConsistencyType.PN,
                    LogSeverity.Error,
                    ifSubmodule,
                    LogMessageCodes.ISOCHRONOUS_DISABLED_AT_INTERFACE);
                isConsistent = false;
            }

            // The interface has isochronous mode on, but no counted submodule is
            // clock-synchronized; the message names the interface's container.
            if (isochronActivated && markAsIsochronCounter == 0)
            {
                // Isochron activation is set but there are no submodules that are marked as isochron
                string ioDevice = NavigationUtilities.GetContainer(ifSubmodule).GetName();

                ConsistencyLogger.Log(
                    ConsistencyType.PN,
                    LogSeverity.Error,
                    ifSubmodule,
                    LogMessageCodes.ISOCHRONOUS_SUBMODUL_NOT_EXISTS_AT_ISOCHRONOUS_DEVICE,
                    ioDevice);
                isConsistent = false;
            }

            // Only a device that is both activated and has isochronous submodules is checked for
            // OB coupling.
            if (isochronActivated && markAsIsochronCounter > 0)
            {
                // Check OB is different coupled
                var ioc = NavigationUtilities.GetControllerInterfaceOfDeviceInterface(ifSubmodule);
                // A missing controller interface, IO controller or IO system ends the OB check
                // without an error and returns the result so far.
                if (ioc == null)
                {
                    return isConsistent;
                }

                var pnioc = ioc.PnIOC;
                if (pnioc == null)
                {
                    return isConsistent;
                }

                var masterSystem = NavigationUtilities.GetIoSystem(ifSubmodule);
                if (masterSystem == null)
                {
                    return isConsistent;
                }

                // The position number is matched against the master system ids stored on the
                // controller's OB attributes.
                int posNumber = masterSystem.GetPositionNumber();
                // Eight attribute names: OB61 to OB64, each in a DPMasterSystemId form and a
                // CoupledDistributedIo form.
                var obAttrs = new[] { "DPMasterSystemIdOB61", "DPMasterSystemIdOB62", "DPMasterSystemIdOB63", "DPMasterSystemIdOB64", "CoupledDistributedIoOB61", "CoupledDistributedIoOB62", "CoupledDistributedIoOB63", "CoupledDistributedIoOB64", };
                var centricOB = false;
                var decentricOB = false;

                foreach (string obAttr in obAttrs)
                {
                    // GetNew resets the access code, so IsOkay afterwards tells whether this
                    // attribute exists on the controller.
                    uint masterSystemIdOB = pnioc.AttributeAccess.GetAnyAttribute<uint>(obAttr, attrAccessCode.GetNew(), 0);
                    if (attrAccessCode.IsOkay)
                    {
                        // The mere presence of any of these attributes marks that some OB coupling
                        // is configured.
                        decentricOB = true;
                    }

                    // The uint id and the int position number are compared after numeric
                    // promotion; a match means an OB is coupled to this IO system.
                    if (attrAccessCode.IsOkay && masterSystemIdOB == posNumber)
                    {
                        centricOB = true;
                    }
                }

                // An error is logged only when couplings exist but none of them names this IO
                // system; with no coupling attributes at all, nothing is logged.
                if (decentricOB && !centricOB)
                {
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        ifSubmodule,
                        LogMessageCodes.Clocksync_IOSystemIsNotAssignedToOB6x,
                        masterSystem.GetName());
                    isConsistent = false;
                }
            }

            return isConsistent;
        }

        /// <summary>
        /// Pass-through to GetClockSyncMode, giving the value in the form
        /// ValidateIsochronActivatedBlp takes.
        /// </summary>
        private static bool GetClockSyncModeBlp(PclObject submodule)
        {
            return GetClockSyncMode(submodule);
        }

        /// <summary>
        /// Reads ClockSyncMode with a fresh access code; a missing attribute counts as off.
        /// </summary>
        private static bool GetClockSyncMode(PclObject submodule)
        {
            bool clockSyncMode = submodule.AttributeAccess.GetAnyAttribute<bool>(
                                         PnConstants.AttributeName_ClockSyncMode,
                                         new AttributeAccessCode(),
                                         false);
            return clockSyncMode;
        }

        /// <summary>
        /// Pass-through to GetIsochronousModeRequired.
        /// </summary>
        private static bool GetIsochronousModeRequiredBlp(PclObject submodule)
        {
            return GetIsochronousModeRequired(submodule);
        }

        /// <summary>
        /// A missing isIsochroneModeRequired attribute counts as not required.
        /// </summary>
        private static bool GetIsochronousModeRequired(PclObject submodule)
        {
            return submodule.AttributeAccess.GetAnyAttribute<bool>(
                                       PnConstants.AttributeName_isIsochroneModeRequired,
                                       new AttributeAccessCode(),
                                       false);
        }

        /// <summary>
        /// Checks run in a fixed order: clock sync off or isochronous required gives Valid;
        /// otherwise an unassigned submodule gives SharedModule, and then an unassigned interface
        /// gives SharedIsochronousInterface.
        /// </summary>
        private static PNIsochronIFDecentralBL.ClockSyncModeBlpCheck ValidateIsochronActivatedBlp(PclObject ifSubmodule, PclObject submodule, bool value)
        {
            if (!value)
            {
                // if clock sync mode is not active -> no further check needed
                return PNIsochronIFDecentralBL.ClockSyncModeBlpCheck.Valid;
            }

            bool isochronRequired = GetIsochronousModeRequiredBlp(submodule);
            if (isochronRequired)
            {
                // if isochron activation is set back to "Required", no checks are needed anymore
                return PNIsochronIFDecentralBL.ClockSyncModeBlpCheck.Valid;
            }

            // Get shareddevice access of submodule
            SharedIoAssignment sharedaccess = submodule.GetSharedAccess();
            // The submodule is checked before the interface, so a submodule that is unassigned is
            // reported as a module problem even when the interface is unassigned too.
            if (sharedaccess == SharedIoAssignment.NotAssigned)
            {
                // submodule shareddevice flag is present but unassigned =>
                // isochron can't be activated if submodule is unassigned
                return PNIsochronIFDecentralBL.ClockSyncModeBlpCheck.SharedModule;
            }

            // Check if shared access is possible on interface
            sharedaccess = ifSubmodule.GetSharedAccess();
            if (sharedaccess == SharedIoAssignment.NotAssigned)
            {
                // interface shareddevice flag is present but unassigned =>
                // isochron can't be activated if interface is unassigned
                return PNIsochronIFDecentralBL.ClockSyncModeBlpCheck.SharedIsochronousInterface;
            }

            // Any shared access other than NotAssigned on both objects passes.
            return PNIsochronIFDecentralBL.ClockSyncModeBlpCheck.Valid;
        }

        #endregion

        #endregion

        #region Isochronous Application

        /// <summary>
        /// Checks if IsoCoupling is supported, if isochronous activation is enabled.
        /// </summary>
        /// <param name="ifSubmodule">The isochronous interface.</param>
        /// <returns>
        /// False if the IsoCoupling is not supported, else true.
        /// </returns>
        public static bool CheckIfIsoCouplingSupported(Interface ifSubmodule)
        {
            // Reads the interface's isochronous flag; when it is off, the method returns true
            // without any further reads.
            bool isochronActivated = GetIsochronActivatedBlp(ifSubmodule);
            bool success = true;

            if (!isochronActivated)
            {
                return success;
            }

            // Calls the two-argument overload; since the flag is true here, that overload's first
            // early return is never taken.
            var result = ValidateIsochronActivatedBlp(ifSubmodule, isochronActivated);
            switch (result)
            {
                // Only the coupling-not-supported result is logged; SharedIsochronousInterface and
                // Valid leave success true.
                case PNIsochronIFDecentralBL.IsochronActivatedBlpCheck.IsochronousCouplingNotSupported:
                    string ifname = ifSubmodule.GetName();
                    // PnIOC is not null in this case, because the overload returns Valid when it
                    // is null.
                    string iocname = ifSubmodule.PnIOC.GetName();

                    // Isochronous coupling is not supported on IO-System since Shared Device is activated
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        ifSubmodule,
                        LogMessageCodes.IsoCouplingNotSupported,
                        ifname,
                        iocname);
                    success = false;
                    break;
            }
            return success;
        }

        /// <summary>
        /// Decides in order: not activated gives Valid, no IO controller gives Valid, an unassigned
        /// interface gives SharedIsochronousInterface, and a controller without decentral
        /// isochronous support gives IsochronousCouplingNotSupported.
        /// </summary>
        private static PNIsochronIFDecentralBL.IsochronActivatedBlpCheck ValidateIsochronActivatedBlp(Interface pnSubmodule, bool value)
        {
            if (!value)
            {
                // if isochronous application is not activeted -> no further check needed
                return PNIsochronIFDecentralBL.IsochronActivatedBlpCheck.Valid;
            }

            // With no IO controller assigned there is nothing to couple to, so the interface
            // passes.
            var pnioc = pnSubmodule.PnIOC;
            if (pnioc == null)
            {
                // pndev has no further IOController assigned (default behaviour in PCT)
                return PNIsochronIFDecentralBL.IsochronActivatedBlpCheck.Valid;
            }

            // Get shareddevice access of configured interface
            SharedIoAssignment sharedAccessInterface = pnSubmodule.GetSharedAccess();
            // The shared-access check comes before the controller lookup, so an unassigned
            // interface is reported as such even if its controller lacks decentral support.
            if (sharedAccessInterface == SharedIoAssignment.NotAssigned)
            {
                // interface shareddevice flag is present but unassigned =>
                // isochron can't be activated if interface is unassigned
                return PNIsochronIFDecentralBL.IsochronActivatedBlpCheck.SharedIsochronousInterface;
            }

            // check IOController, if isochronous, decentralized is set or not
            Interface ioController = NavigationUtilities.GetControllerInterfaceOfDeviceInterface(pnSubmodule);
            // Reads IsoModeDecentralSupported from the controller interface found through
            // navigation; a missing attribute counts as not supported.
            bool decentralisochronous = ioController.AttributeAccess.GetAnyAttribute<bool>(
                                        PnConstants.AttributeName_IsoModeDecentralSupported,
                                        new AttributeAccessCode(),
                                        false);
            // When decentral isochronous mode is not supported, isochronous coupling is rejected.
            if (!decentralisochronous)
            {
                return PNIsochronIFDecentralBL.IsochronActivatedBlpCheck.IsochronousCouplingNotSupported;
            }

            return PNIsochronIFDecentralBL.IsochronActivatedBlpCheck.Valid;
        }

        #endregion

        #region IO-Controller re/planning

        /// <summary>
        /// Checks if update time is greater than Ti-to base value.
        /// </summary>
        /// <param name="pnInterface">The PNInterface-Object.</param>
        /// <returns>True if updatetime is equal or greater than Tito, else False.</returns>
        public static bool CheckUpdateTimeGreaterThanTiToValue(Interface pnInterface)
        {
            // A null interface throws; a failed PnPlanner run returns false below without logging
            // a message here.
            if (pnInterface == null)
            {
                throw new ArgumentNullException("pnInterface");
            }

            bool success = true;

            // Ti/To limits are only meaningful after a successful PnPlanner run, so the check
            // stops early otherwise.
            if (!PnPlannerUtility.IsPNPlannerSuccess(pnInterface))
            {
                return false;
            }

            // The send clock in ms, taken from the controller of the device; it is 0 when no
            // controller is found.
            decimal sendClock = GetSendclockBlp(pnInterface);
            bool result = ValidateSendclockBlp(pnInterface, sendClock);
            if (!result)
            {
                // The message shows the send clock with three decimals; for example, a factor of
                // 32 is shown as "1.000".
                ConsistencyLogger.Log(
                    ConsistencyType.PN,
                    LogSeverity.Error,
                    pnInterface,
                    LogMessageCodes.TiToCannotBeCalculated,
                    pnInterface.GetName(),
                    sendClock.ToString("0.000", CultureInfo.InvariantCulture));
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Turns the controller's send clock factor into milliseconds; for example, a factor of 32
        /// gives 32 × 0.03125 = 1 ms, and a missing controller gives 0.
        /// </summary>
        private static decimal GetSendclockBlp(Interface pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();

            // Get send clock time (in ms)
            int cacf;
            decimal sendClock = default(decimal);
            var ioc = NavigationUtilities.GetControllerOfDevice(pnInterface);
            if (ioc != null)
            {
                // The attribute is read as long and narrowed to int before it is multiplied by the
                // decimal time base.
                cacf = (int)ioc.AttributeAccess.GetAnyAttribute<long>(
                            PnConstants.PropertyNamePnIoSendClockFactor,
                            attrAccessCode,
                            0);

                // convert send clock factor to send clock time (in ms)
                sendClock = cacf * PnTimeBase;
            }

            return sendClock;
        }

        /// <summary>
        /// Converts the Ti/To time base from nanoseconds to milliseconds; for example, 125000 ns
        /// gives 0.125 ms.
        /// </summary>
        private static decimal GetTiToBaseBlp(Interface pnInterface)
        {
            // get Ti-Tobase it is in nanosec
            long tiToBase = GeneralUtilities.GetTiToTimeBase(pnInterface);

            // convert ns to ms
            return tiToBase / MillisecToNanosec;
        }

        /// <summary>
        /// Minimum data cycle in ms = DC base × DC min × 0.03125; for example, base 32 and min 1
        /// give 1 ms. Missing attributes default to 1, which gives 0.03125 ms.
        /// </summary>
        private static decimal GetTDcMinBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();

            long iso_t_dc_base = pnInterface.AttributeAccess.GetAnyAttribute<long>(PnConstants.ISO_T_DC_BASE_ATTRIBUTE_NAME, attrAccessCode, 1);
            long t_dc_min = pnInterface.AttributeAccess.GetAnyAttribute<long>(PnConstants.ISO_T_DC_MIN_ATTRIBUTE_NAME, attrAccessCode, 1);

            // DC-base and DC-min-max are unsigned 2 bytes
            return (decimal)iso_t_dc_base * t_dc_min * PnTimeBase;
        }

        /// <summary>
        /// Maximum data cycle in ms = DC base × DC max × 0.03125; for example, base 32 and max 16
        /// give 16 ms.
        /// </summary>
        private static decimal GetTDcMaxBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();

            long iso_t_dc_base = pnInterface.AttributeAccess.GetAnyAttribute<long>(PnConstants.ISO_T_DC_BASE_ATTRIBUTE_NAME, attrAccessCode, 1);
            long t_dc_max = pnInterface.AttributeAccess.GetAnyAttribute<long>(PnConstants.ISO_T_DC_MAX_ATTRIBUTE_NAME, attrAccessCode, 1);

            // DC-base and DC-min-max are unsigned 2 bytes
            return (decimal)iso_t_dc_base * t_dc_max * PnTimeBase;
        }

        /// <summary>
        /// Reads the Ti/To calculation mode; a missing attribute gives 0, which GetTiBlp and
        /// GetToBlp treat like the not-yet-planned mode.
        /// </summary>
        private static uint GetTiToModeBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();

            return pnInterface.AttributeAccess.GetAnyAttribute<uint>(PnConstants.AttributeNameTiToCalcMode, attrAccessCode, 0);
        }

        /// <summary>
        /// Reads the interface's isochronous flag with a fresh access code; a missing attribute
        /// counts as off.
        /// </summary>
        private static bool GetIsochronActivatedBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();
            bool isochronActivated = pnInterface.AttributeAccess.GetAnyAttribute<bool>(
                                     PnConstants.AttributeNamePnIsochron,
                                     attrAccessCode,
                                     false);
            return isochronActivated;
        }

        /// <summary>
        /// Returns the interface's Ti in ms: TiMin when the mode is 0, otherwise the stored Ti
        /// value in nanoseconds divided by 1,000,000.
        /// </summary>
        private static decimal GetTiBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();
            uint mode = GetTiToModeBlp(pnInterface);
            decimal tiValue;

            if (mode == 0)
            {
                // PnPlanner has not been started yet => TiMin has to be used
                tiValue = GetTiMinBlp(pnInterface);
            }
            else
            {
                // A missing Ti attribute reads as 0 ns, which becomes 0 ms.
                long tiTo = pnInterface.AttributeAccess.GetAnyAttribute<long>(
                                        PnConstants.AttributeNamePnIsochroneTi,
                                        attrAccessCode,
                                        0);

                // result of this calculation is always less than one millisecond
                // conversion ns to ms
                tiValue = Convert.ToDecimal(tiTo, CultureInfo.InvariantCulture) / MillisecToNanosec;
            }

            return tiValue;
        }

        /// <summary>
        /// Same as GetTiBlp but for To: ToMin in mode 0, otherwise the stored To value converted
        /// from ns to ms.
        /// </summary>
        private static decimal GetToBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();
            uint mode = GetTiToModeBlp(pnInterface);
            decimal toValue;

            if (mode == 0)
            {
                // PnPlanner has not been started yet => ToMin has to be used
                toValue = GetToMinBlp(pnInterface);
            }
            else
            {
                long tiTo = pnInterface.AttributeAccess.GetAnyAttribute<long>(
                                        PnConstants.AttributeNamePnIsochroneTo,
                                        attrAccessCode,
                                        0);

                // result of this calculation is always less than one millisecond
                // conversion ns to ms
                toValue = Convert.ToDecimal(tiTo, CultureInfo.InvariantCulture) / MillisecToNanosec;
            }

            return toValue;
        }

        /// <summary>
        /// The Ti and To of an IO device's interface, with their limits and raster, in ms.
        /// </summary>
        internal static PnProjectManager.PNTiToValue GetTiToValue(Interface pnInterface)
        {
            // Collects Ti, To, their limits and the time base in one object; each getter reads its
            // own attribute independently, and every value is in ms.
            return new PnProjectManager.PNTiToValue
            {
                Ti = GetTiBlp(pnInterface),
                To = GetToBlp(pnInterface),
                TiMin = GetTiMinBlp(pnInterface),
                TiMax = GetTiMaxBlp(pnInterface),
                ToMin = GetToMinBlp(pnInterface),
                ToMax = GetToMaxBlp(pnInterface),
                TiToBase = GetTiToBaseBlp(pnInterface)
            };
        }

        /// <summary>
        /// TiMin comes from the calculated-minimum attribute in ns; a missing attribute gives 0 ms.
        /// </summary>
        private static decimal GetTiMinBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();
            long tiMin = pnInterface.AttributeAccess.GetAnyAttribute<long>(
                                     PnConstants.AttributeNameTiToMinCal,
                                     attrAccessCode,
                                     0);

            // result of this calculation is always less than one millisecond
            // conversion ns to ms
            return Convert.ToDecimal(tiMin, CultureInfo.InvariantCulture) / MillisecToNanosec;
        }

        /// <summary>
        /// ToMin comes from its own calculated-minimum attribute, read the same way as TiMin.
        /// </summary>
        private static decimal GetToMinBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();
            long tiMin = pnInterface.AttributeAccess.GetAnyAttribute<long>(
                                     PnConstants.AttributeNameToMinCal,
                                     attrAccessCode,
                                     0);

            // result of this calculation is always less than one millisecond
            // conversion ns to ms
            return Convert.ToDecimal(tiMin, CultureInfo.InvariantCulture) / MillisecToNanosec;
        }

        /// <summary>
        /// TiMax comes from the Ti/To range attribute in ns, divided by 1,000,000.
        /// </summary>
        private static decimal GetTiMaxBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();
            long tiMax = pnInterface.AttributeAccess.GetAnyAttribute<long>(
                                     PnConstants.AttributeNameTiToRange,
                                     attrAccessCode,
                                     0);

            // result of this calculation is always less than one millisecond
            // conversion ns to ms
            return Convert.ToDecimal(tiMax, CultureInfo.InvariantCulture) / MillisecToNanosec;
        }

        /// <summary>
        /// ToMax comes from the To range attribute in ns, divided by 1,000,000.
        /// </summary>
        private static decimal GetToMaxBlp(PclObject pnInterface)
        {
            var attrAccessCode = new AttributeAccessCode();
            long tiMax = pnInterface.AttributeAccess.GetAnyAttribute<long>(
                                     PnConstants.AttributeNameToRange,
                                     attrAccessCode,
                                     0);

            // result of this calculation is always less than one millisecond
            // conversion ns to ms
            return Convert.ToDecimal(tiMax, CultureInfo.InvariantCulture) / MillisecToNanosec;
        }

        /// <summary>
        /// Passes non-isochronous interfaces at once; otherwise the Ti/To limits must fit within
        /// the send clock, and the data cycle range must contain it.
        /// </summary>
        private static bool ValidateSendclockBlp(PclObject pnInterface, decimal sendClock)
        {
            // Check if pn is isochron
            if (!GetIsochronActivatedBlp(pnInterface))
            {
                return true;
            }

            // Get needed stuff from pnmodule
            decimal tiMin = GetTiMinBlp(pnInterface);
            // All four limits are in ms, like the send clock passed in.
            decimal tiMax = GetTiMaxBlp(pnInterface);
            decimal toMin = GetToMinBlp(pnInterface);
            decimal toMax = GetToMaxBlp(pnInterface);

            // Get data cycle limits from pnmodule
            decimal dcMin = GetTDcMinBlp(pnInterface);
            // The data cycle bounds also come from the interface, so the send clock must lie
            // between DC min and DC max.
            decimal dcMax = GetTDcMaxBlp(pnInterface);

            // Do checks
            if (tiMax > sendClock
               || toMax > sendClock
               || tiMin > tiMax
               || toMin > toMax
               || dcMin > sendClock
               || dcMax < decimal.Zero
               || dcMax < sendClock)
            {
                // Fails if any bound is broken; for example, with a send clock of 1 ms, TiMax 0.5,
                // ToMax 0.5, DC min 1 and DC max 16 pass, while TiMax 1.25 fails.
                return false;
            }

            return true;
        }

        #endregion

        #region WinCC

        /// <summary>
        /// Checks if TiTo is in multiple of basic time.
        /// </summary>
        /// <param name="pnInterface">The pnInterface.</param>
        public static void CheckIsochronTiToValueRange(Interface pnInterface)
        {
            // Check for Ti value
            if (pnInterface == null)
            {
                throw new ArgumentNullException("pnInterface");
            }

            // Ti is either the planned value or TiMin, depending on the calculation mode; the base
            // is only used to format the raster message.
            decimal tiValue = GetTiBlp(pnInterface);
            decimal tiBase = GetTiToBaseBlp(pnInterface);
            // ValidateTiBlp returns Valid for a non-isochronous interface, so nothing is logged in
            // that case.
            var result = ValidateTiBlp(pnInterface, tiValue);
            switch (result)
            {
                // Both out-of-range results give the same invalid-Ti message; the app cycle case
                // also gets the common message further down.
                case PNIsochronIFDecentralBL.TiBlpCheck.InvalidTi:
                case PNIsochronIFDecentralBL.TiBlpCheck.TitoGreaterThanAppCycle:
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        pnInterface,
                        LogMessageCodes.ValidationErrorInvalidTi);
                    break;
                // The raster message shows Ti and its base with three decimals, for example
                // "0.400" and "0.125".
                case PNIsochronIFDecentralBL.TiBlpCheck.NotInRaster:
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        pnInterface,
                        LogMessageCodes.ValidationErrorTiNotMultiplesOfRaster,
                        tiValue.ToString("0.000", CultureInfo.InvariantCulture),
                        tiBase.ToString("0.000", CultureInfo.InvariantCulture));
                    break;
            }

            // Check for To value
            decimal toValue = GetToBlp(pnInterface);
            // To uses the same Ti/To time base as Ti.
            decimal toBase = GetTiToBaseBlp(pnInterface);
            // To is validated independently of the Ti result, so both can be reported in one call.
            var result2 = ValidateToBlp(pnInterface, toValue);
            switch (result2)
            {
                case PNIsochronIFDecentralBL.ToBlpCheck.InvalidTo:
                case PNIsochronIFDecentralBL.ToBlpCheck.TitoGreaterThanAppCycle:
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        pnInterface,
                        LogMessageCodes.ValidationErrorInvalidTo);
                    break;
                case PNIsochronIFDecentralBL.ToBlpCheck.NotInRaster:
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        pnInterface,
                        LogMessageCodes.ValidationErrorToNotMultiplesOfRaster,
                        toValue.ToString("0.000", CultureInfo.InvariantCulture),
                        toBase.ToString("0.000", CultureInfo.InvariantCulture));
                    break;
            }

            // The common app cycle message is logged once even when both Ti and To exceed the app
            // cycle.
            if (result == PNIsochronIFDecentralBL.TiBlpCheck.TitoGreaterThanAppCycle
                || result2 == PNIsochronIFDecentralBL.ToBlpCheck.TitoGreaterThanAppCycle)
            {
                // If Ti or To is greater than AppCycle a common message can be used because reason is logged before
                ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        pnInterface,
                        LogMessageCodes.TiToGreaterThanAppCycle);
            }
        }

        /// <summary>
        /// Checks in order: not isochronous gives Valid, an inverted TiMin/TiMax range gives
        /// TiToCannotBeCalculated, an out-of-range Ti gives TitoGreaterThanAppCycle or InvalidTi,
        /// and a Ti off the time base raster gives NotInRaster.
        /// </summary>
        private static PNIsochronIFDecentralBL.TiBlpCheck ValidateTiBlp(Interface pnInterface, decimal value)
        {
            // Check if pn is isochron
            if (!GetIsochronActivatedBlp(pnInterface))
            {
                return PNIsochronIFDecentralBL.TiBlpCheck.Valid;
            }

            // Get needed stuff from pnmodule
            decimal tiMin = GetTiMinBlp(pnInterface);
            decimal tiMax = GetTiMaxBlp(pnInterface);
            float appCycle = GetAppCycleFromDeviceInterface(pnInterface);
            // An inverted range returns before Ti is compared, so no range or raster result is
            // produced in that case.
            if (tiMax < tiMin)
            {
                return PNIsochronIFDecentralBL.TiBlpCheck.TiToCannotBeCalculated;
            }

            // Check if it is multiple of base
            bool result = value >= tiMin && value <= tiMax;

            // Only an out-of-range Ti is compared with the app cycle, so the app cycle decides
            // which kind of out-of-range result is returned.
            if (!result)
            {
                // A Ti above the app cycle is reported separately; for example, with an app cycle
                // of 1 ms, an out-of-range Ti of 1.5 ms gives TitoGreaterThanAppCycle, while 0.01
                // ms gives InvalidTi.
                if ((decimal)appCycle < value)
                {
                    return PNIsochronIFDecentralBL.TiBlpCheck.TitoGreaterThanAppCycle;
                }

                return PNIsochronIFDecentralBL.TiBlpCheck.InvalidTi;
            }

            // The raster base is read only after the range check passes.
            decimal tiBase = GetTiToBaseBlp(pnInterface);

            // convert to ns
            var valueNS = (long)(value * MillisecToNanosec);       // convert back to ns
            var tiBaseNS = (long)(tiBase * MillisecToNanosec);     // convert back to ns
            // Values are compared as whole nanoseconds; for example, 0.375 ms is 375000 ns and
            // 375000 % 125000 = 0, which is Valid, while 0.4 ms gives 400000 % 125000 = 25000,
            // which is NotInRaster.
            if (valueNS % tiBaseNS != 0)
            {
                return PNIsochronIFDecentralBL.TiBlpCheck.NotInRaster;
            }

            return PNIsochronIFDecentralBL.TiBlpCheck.Valid;
        }

        /// <summary>
        /// Follows the same order as ValidateTiBlp but uses the To limits; the isochronous flag is
        /// read inline instead of through GetIsochronActivatedBlp.
        /// </summary>
        private static PNIsochronIFDecentralBL.ToBlpCheck ValidateToBlp(Interface pnInterface, decimal value)
        {
            // Check for isochron activeted
            var attrAccessCode = new AttributeAccessCode();
            var isochronActivated = pnInterface.AttributeAccess.GetAnyAttribute<bool>(
                                        PnConstants.AttributeNamePnIsochron,
                                        attrAccessCode.GetNew(),
                                        false);
            if (!isochronActivated)
            {
                return PNIsochronIFDecentralBL.ToBlpCheck.Valid;
            }

            // Get needed stuff from pnmodule
            decimal toMin = GetToMinBlp(pnInterface);
            decimal toMax = GetToMaxBlp(pnInterface);
            float appCycle = GetAppCycleFromDeviceInterface(pnInterface);
            // An inverted ToMin/ToMax range returns before any comparison of To.
            if (toMax < toMin)
            {
                return PNIsochronIFDecentralBL.ToBlpCheck.TiToCannotBeCalculated;
            }

            // Check if it is multiple of base
            bool result = value >= toMin && value <= toMax;

            if (!result)
            {
                // Same app cycle split as for Ti: an out-of-range To above the app cycle gets its
                // own result.
                if ((decimal)appCycle < value)
                {
                    return PNIsochronIFDecentralBL.ToBlpCheck.TitoGreaterThanAppCycle;
                }

                return PNIsochronIFDecentralBL.ToBlpCheck.InvalidTo;
            }

            decimal toBase = GetTiToBaseBlp(pnInterface);

            // convert ms to ns
            var valueNS = (long)(value * MillisecToNanosec);
            var toBaseNS = (long)(toBase * MillisecToNanosec);
            // Same nanosecond raster test as for Ti; for example, 0.25 ms on a 0.125 ms base
            // leaves remainder 0.
            if (valueNS % toBaseNS != 0)
            {
                return PNIsochronIFDecentralBL.ToBlpCheck.NotInRaster;
            }

            return PNIsochronIFDecentralBL.ToBlpCheck.Valid;
        }

        /// <summary>
        /// Application cycle in ms = controller send clock factor × the IO system's PnIsoCacf ×
        /// 0.03125, computed in float.
        /// </summary>
        private static float GetAppCycleFromDeviceInterface(Interface deviceInterface)
        {
            if (deviceInterface == null)
            {
                throw new ArgumentNullException("deviceInterface");
            }

            var attrAccessCode = new AttributeAccessCode();
            int cacf = 0;
            // PnIsoCacf defaults to 1, so a missing IO system leaves the send clock factor
            // unscaled.
            int cat1 = 1;

            // Get Sendfactor from IO controller
            Interface ioController = NavigationUtilities.GetControllerInterfaceOfDeviceInterface(deviceInterface);
            // Without a controller interface, the factor stays 0, so the app cycle is 0 and any
            // positive out-of-range Ti or To counts as greater than the app cycle.
            if (ioController != null)
            {
                cacf = (int)ioController.AttributeAccess.GetAnyAttribute<long>(
                            PnConstants.PropertyNamePnIoSendClockFactor,
                            attrAccessCode,
                            0);
            }

            var system = NavigationUtilities.GetIoSystem(deviceInterface);
            // GetNew resets the access code that was already used for the controller read.
            if (system != null)
            {
                // Get Cat1 from masterSystem
                cat1 = system.AttributeAccess.GetAnyAttribute<int>(
                            "PnIsoCacf",
                            attrAccessCode.GetNew(),
                            1);
            }

            // For example, a factor of 32 and PnIsoCacf 2 give 32 × 2 × 0.03125 = 2 ms.
            float appCycle = cacf * cat1 * (s_PnTimeBase / 1000);
            return appCycle;
        }

        #endregion

        #region Task 1663337

        /// <summary>
        /// Checks the PN interface has IRT & Isochronous mode.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns> return false, if the PN interface has IRT & Isochronous mode</returns>
        public static bool CheckIRTtopAndIsochronMode(Interface device)
        {
            // Requires RT class IrtTop whenever isochronous mode is selected; a non-isochronous
            // interface always passes.
            var attrAccessCode = new AttributeAccessCode();

            bool isconsistent = true;
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // A missing isochronous attribute counts as not selected, so no RT class is read.
            bool isochronousSelected = device.AttributeAccess.GetAnyAttribute<bool>(
                                                PnConstants.AttributeNamePnIsochron,
                                                attrAccessCode,
                                                false);
            if (isochronousSelected)
            {
                // The RT class is derived from the interface's frame data list.
                var rtClass = ConfigUtility.GetRtClassfromFrameDataList(device);
                // Any RT class other than IrtTop, including lower real-time classes, logs the
                // error with the device name.
                if (!(rtClass == PnRtClass.IrtTop))
                {
                    isconsistent = false;
                    var deviceName = device.GetName();
                    ConsistencyLogger.Log(
                        ConsistencyType.PN,
                        LogSeverity.Error,
                        device,
                        LogMessageCodes.DEVICE_ISOCHRONOUS_MODE_ACTIVATED_IRT_NOT_SET,
                        deviceName);
                }
            }

            return isconsistent;
        }

        #endregion

        /// <summary>
        /// The Maximum value of (Cat1 * factor of CACF*31.25 microseconds) should be limited to 32 000 µs.
        /// </summary>
        /// <param name="ioSystem">The masterSystem PNIOC.</param>
        /// <param name="cacf">The factor of CACF (IoSendClockMode).</param>
        /// <param name="obNumberStr">The Ob Number in String format.</param>
        /// <returns>Returns false, if the (Cat1 * factor of CACF * 31.25 microseconds) not in Maximum value of controller application time</returns>
        public static bool CheckMaxControllerAppTime(
            IOSystem ioSystem,
            long cacf,
            string obNumberStr)
        {
            // A null IO system, IO controller or parent interface returns true and logs nothing.
            if (ioSystem == null)
            {
                return true;
            }

            var pnioc = ioSystem.PnIoc;
            if (pnioc == null)
            {
                return true;
            }

            // The IO controller's parent object is cast to Interface, and the send clock factor is
            // read from that interface.
            var pnIoController = (Interface)pnioc.ParentObject;
            if (pnIoController == null)
            {
                return true;
            }

            // A missing send clock factor reads as 0, which makes the product 0 and lets the check
            // pass.
            long cat1 = pnIoController.AttributeAccess.GetAnyAttribute<long>(
                PnConstants.PropertyNamePnIoSendClockFactor,
                new AttributeAccessCode(),
                0);

            // The product is in µs; for example, a cacf of 32 and a send clock factor of 32 give
            // 32 × 32 × 31.25 = 32000 µs, which is still accepted.
            double controllerAppTime = cacf * cat1 * s_PnTimeBase;
            // Only values strictly above 32000 µs fail; the message includes the OB number and the
            // computed time.
            if (controllerAppTime > 32000d)
            {
                ConsistencyLogger.Log(
                    ConsistencyType.PN,
                    LogSeverity.Error,
                    pnIoController,
                    LogMessageCodes.ObControllerAppCycleTooHigh,
                    obNumberStr,
                    controllerAppTime);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the OB-to-PIP map used by CheckPiPsOfDifferentMastersystems; a null CPU gives an
        /// empty map.
        /// </summary>
        private static Dictionary<int, List<int>> GetIsochronousObPipSettings(PclObject cpu)
        {
            var attributeAccess = new AttributeAccessCode();
            var dps = new Dictionary<int, List<int>>();

            if (cpu == null)
            {
                return dps;
            }

            foreach (string ob in PnConstants.IsochronousOBs)
            {
                // The attribute name is the prefix followed by the OB name from
                // PnConstants.IsochronousOBs; a missing attribute reads as 0.
                uint masterSystemId = cpu.AttributeAccess.GetAnyAttribute<uint>(
                                    string.Format(CultureInfo.InvariantCulture, "{0}{1}", s_DpMasterSystemId, ob),
                                    attributeAccess.GetNew(),
                                    0);

                // OBs whose master system id is 0, including those without the attribute, are left
                // out of the map.
                if (masterSystemId != 0)
                {
                    string pips = cpu.AttributeAccess.GetAnyAttribute<string>(
                                    string.Format(CultureInfo.InvariantCulture, "{0}{1}", s_PartialProcessImageOb, ob),
                                    attributeAccess.GetNew(),
                                    string.Empty);

                    List<int> numbers = SplitNumberList(pips);
                    // Keyed by master system id, so when two OBs point to the same id, the later
                    // OB's list replaces the earlier one.
                    dps[(int)masterSystemId] = numbers;
                }
            }

            return dps;
        }

        /// <summary>
        /// Expands a PIP list string into numbers; for example, "1-3,7" gives [1, 2, 3, 7], and
        /// null, empty or malformed text gives an empty list.
        /// </summary>
        private static List<int> SplitNumberList(string pip)
        {
            var result = new List<int>();
            if (string.IsNullOrEmpty(pip))
            {
                return result;
            }

            // Accepts one- or two-digit numbers or ranges separated by commas, with no spaces;
            // "1-3,7" matches, while "1, 2" and "100" do not.
            string sequenceExpr = "^\\d\\d?(-\\d\\d?)?(,\\d\\d?(-\\d\\d?)?)*$";
            if (!System.Text.RegularExpressions.Regex.IsMatch(pip, sequenceExpr))
            {
                return result;
            }

            // After the regex match, every comma-separated part is a single number or a from-to
            // pair.
            var sequences = pip.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var sequence in sequences)
            {
                // Splitting "4-6" gives ["4", "6"], and "7" gives ["7"], so the single-number case
                // sets the upper bound equal to the lower bound.
                var numbers = sequence.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);

                int from = 0;
                int to = 0;

                if (numbers.Length > 0)
                {
                    if (!int.TryParse(numbers[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out from))
                    {
                        return result;
                    }

                    to = from;
                }

                // An upper bound is parsed only for a range part.
                if (numbers.Length > 1
                    && !int.TryParse(numbers[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out to))
                {
                    return result;
                }

                // Adds every number from the lower to the upper bound inclusive; a reversed range
                // such as "5-2" adds nothing, and numbers repeated across parts are kept twice.
                for (int i = from; i <= to; i++)
                {
                    result.Add(i);
                }
            }

            return result;
        }

        #endregion
    }
}
