using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Enums;
using PnConfigLib.PnPlannerAdapter;
using BandwidthUse = PnConfigLib.ConfigReader.Configuration.BandwidthUse;
using AttributeValues = PnConfigLib.HWCNBL.Constants.AttributeValues;
using Subnet = PnConfigLib.DataModel.PCLObjects.Subnet;

namespace PnConfigLib.HWCNBL.DomainManagement
{
  public class SyncDomainBusinessLogic : DomainBusinessLogic
  {
    /// <summary>
    /// PNPlanner helper collection.
    /// </summary>
    private PnPlannerHelper m_PnPlannerHelper;

    /// <summary>
    /// PNPlanner result.
    /// </summary>
    private PNPlannerResults m_PNPlannerResults = new PNPlannerResults();

    /// <summary>
    /// PNPlanner success flag.
    /// </summary>
    private bool m_IsPNPlannerSuccessful;

    /// <summary>
    /// The factor for RES_SYN_CYCLIC bandwidth computation.
    /// </summary>
    private const long s_ResSyncCyclicRatioDefault = 30;

    private const int s_SendClockGetFactor = 31250;

    //// Parameters for top island calculation

    /// <summary>
    /// Threshold for low class SendClock limit. 
    /// A high performance configuration for which special arrangements must be
    /// made to the network.
    /// </summary>
    private const int s_SendClockLowClassLimit = 250000;

    /// <summary>
    /// Value to indicate that SendClock factor was not successfully calculated and contains an invalid value.
    /// </summary>
    private const long s_SendClockFactorErrorValue = -1;

    /// <summary>
    /// The sendclock default value is used if no IO-Controller exists.
    /// </summary>
    private const long s_SendClockDefaultValue = 1000000;

    private const int s_DefaultMaxCyclicBandwidth = 500000;

    /// <summary>
    /// RSI begin value used for frame transactions.
    /// Unit: ns
    /// </summary>
    private const uint s_ReservedIntervalBegin = 0;

    /// <summary>
    /// RSI end value used for frame transactions.
    /// Unit: ns
    /// </summary>
    private const uint s_ReservedIntervalEnd = 0;


    /// <summary>
    /// Refere to Prm_protection.doc: 1000 [Ticks]
    /// </summary>
    private const uint s_PllWindow = 1000;

    /// <summary>
    /// 1/SyncSendFactor equals the time where the Synch Master generates a
    /// frame with sync info, e.g. with SyncSendFactor = 960 the Sync Master
    /// sends a frame every 960'th SendClock.
    /// </summary>
    private const uint s_SyncSendFactor = 960;

    /// <summary>
    /// Default value for GetPtcp_Timeout_factor() and GetPtcp_Takeover_timeout_factor():
    /// The Master shall pause the PTCP between two announce frames for (factor * announce cycle factor) * 125usec
    /// Refere: PrmBRTSIConvert.c: #define CLK_SYN_PTCP_TIMEOUT_DEFAULT 6
    /// </summary>
    private const int s_PtcpTimeoutFactor = 6;

    [DllImport("PnPlanner.dll", CallingConvention = CallingConvention.Cdecl,
      EntryPoint = "schedulePNData")]
    private static extern int schedulePNData(IntPtr inputXml,
      int inputLen, ref IntPtr ppOutputXml, ref uint ppOutputLen,
      ref IntPtr errorXml, ref uint errorLen);

    [DllImport("PnPlanner.dll", EntryPoint = "Cleanup")]
    private static extern int Cleanup();

    /// <summary>
    /// Gets the possible send clock factors per interface.
    /// </summary>
    public Dictionary<Interface, List<long>> PossibleSendClockFactors { get; } = new Dictionary<Interface, List<long>>();

    /// <summary>
    /// The frame data of all controller interfaces of the sync domain.
    /// </summary>
    internal InterfaceFrameDataList m_InterfaceFrameDataList = new InterfaceFrameDataList(new Dictionary<Interface, List<IPnFrameData>>());

    public SyncDomainBusinessLogic(SyncDomain syncDomain)
    {
      if (syncDomain == null)
      {
        throw new System.ArgumentNullException("syncDomain");
      }
      PCLObject = syncDomain;
      // The back-reference is set before InitBL and consistency registration, so any code that
      // later reaches this object through the domain finds it.
      syncDomain.SyncDomainBusinessLogic = this;

      m_PnPlannerHelper = new PnPlannerHelper(this);

      InitBL();
      //Register for consistency check
      ConsistencyManager.RegisterConsistencyCheck(PCLObject, CheckSyncDomainConsistency);
    }

    #region All attributes with public class
    
    /// <summary>
    /// Gets a collection which contains all participants of the sync domain.
    /// </summary>
    public IList<Interface> AllParticipants
    {
      get
      {
        SyncDomain syncDomain = PCLObject as SyncDomain;
        if (syncDomain != null)
        {
          return syncDomain.GetInterfaces();
        }
        return null;
      }
    }

    /// <summary>
    /// Gets a value indicating whether Advanced Startup Mode is active or not.
    /// <remarks>As described in lastenheft DYNAMIC_PNIO_RECONFIGURATION_30_32_14.docx.</remarks>
    /// </summary>
    public bool IsAdvancedStartupModeActive
    {
      get { return m_PnPlannerHelper.StartupMode == AttributeValues.PnIrtArStartupMode.Advanced.ToString(); }
    }

    /// <summary>
    /// Gets a value indicating whether the Sendclock is fast enough to support Fast Forwarding or not.
    /// </summary>
    public bool IsFFWActive
    {
      get { return m_PnPlannerHelper.FastForwarding; }
    }

    /// <summary>
    /// Gets a value indicating whether the fragmentation mode is allowed or not.
    /// </summary>
    public bool IsFragmentationActive
    {
      // Fragmentation requires the non-cyclic part of the cycle to be under 125000 ns, half the
      // low-class limit. E.g. send clock 250000 with cyclic 200000 leaves 50000, which qualifies.
      get { return SendClock - MaxBandwidthForCyclic < s_SendClockLowClassLimit / 2
                  && IsFragmentationPossible; }
    }

    /// <summary>
    /// Gets a value indicating whether all participants support the fragmentation mode or not.
    /// </summary>
    public bool IsFragmentationPossible
    {
      get
      {
        // With no synchronized participants the property is false, even though no participant
        // rejects fragmentation.
        bool atleastOneIrtParticipant = false;

        foreach (Interface synchronizedInterface in SynchronizedParticipants)
        {
          atleastOneIrtParticipant = true;
          if (AttributeUtilities.IsIDevice(synchronizedInterface))
          {
            // is proxy for IO device
            bool isDecentral = AttributeUtilities.IsDecentralPDEV(synchronizedInterface);
            if (CheckFragmentationSupport(synchronizedInterface, isDecentral) == false)
            {
              return false;
            }
          }
          else if (Utility.IsProfinetDeviceInterfaceSubmodule(synchronizedInterface))
          {
            // For R1.2, we do not distinguish between IRT port and internal IRT port.
            // Parameter are stored at standard PnIrt port container in both cases.

            if (CheckFragmentationSupport(synchronizedInterface, true) == false) //PDEV
            {
              return false;
            }
          }
          else if (Utility.IsProfinetControllerInterfaceSubmodule(synchronizedInterface))
          {
            if (CheckFragmentationSupport(synchronizedInterface, false) == false)
            {
              return false;
            }
          }
        }
        return atleastOneIrtParticipant;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the PNPlanner was executed successfully or not.
    /// </summary>
    public bool IsPnPlannerSuccessful
    {
      get { return m_IsPNPlannerSuccessful; }
    }

    /// <summary>
    /// Gets the maximal bandwidth in bytes available for cyclic communication. 
    /// Note: This is not the bandwidth used for cyclic communication, because some parts of the cycle are always reserved for other purposes
    /// (station transitions, safety gaps).
    /// </summary>
    public long MaxBandwidthForCyclic
    {
      get
      {
        int sendClockFactorToUse = SendClockFactor;
        // Without a factor from the controller, the master's own attribute is used, defaulting to
        // 32.
        if (sendClockFactorToUse <= 0 && SyncMaster != null)
        {
          sendClockFactorToUse = (int)SyncMaster.AttributeAccess.GetAnyAttribute(AttributeNames.PN_IO_SEND_CLOCK_FACTOR, new AttributeAccessCode(), 32L);
        }

        return Utility.GetMaxIoCyclicBandwidth(sendClockFactorToUse, this);
      }
    }

    /// <summary>
    /// Gets the maximal frame start time of all interfaces in the sync domain.
    /// If there are no participants, the default value will be returned.
    /// The default start time is 1600 ns for IRT (refer PNCORE-6223).
    /// If there is only one device with it set to zero, the default time must also be used.
    /// </summary>
    public uint MaxFrameStartTime
    {
      get
      {
        return FindMaxAttribute<uint>(AllParticipants, AttributeNames.PN_IO_MAX_FRAME_START_TIME,
          1600u, 1600u);
      }
    }

    /// <summary>  
    /// <remarks>The yellow time depends on the source of the SendClock. If the Port of 
    /// an IO-Controller, module or device generates the SendClock then the minimum
    /// yellow time is 9.5us. If an input port receives the SendClock from an external source,
    /// than the yellow time at least must be 130.5us.</remarks>
    /// Gets the maximal minimum yellow time of all synchronized interfaces of the sync domain.
    /// If no interfaces are found, the default value will be returned. In this case
    /// an IRT synchronization is not possible, because the default value is too high.
    /// </summary>
    public uint MaxMinYellowTime
    {
      get
      {
        return FindMaxAttribute<uint>(SynchronizedParticipants, AttributeNames.PN_IRT_MIN_YELLOW_TIME,
          9600u, 125000u);
      }
    }

    /// <summary>
    /// Gets the maximal yellow safety margin of all synchronized interfaces of the sync domain.
    /// <remarks>The yellow safety margin must be zero for an interface, which sends the sync frame or an
    /// appropriate down shift threshold must be observed otherwise.
    /// The other synchronized interfaces of the sync domain must be handled with the maximal yellow safety
    /// margin, available.</remarks>
    /// </summary>
    public uint MaxYellowSafetyMargin
    {
      get
      {
        return FindMaxAttribute<uint>(SynchronizedParticipants, AttributeNames.PN_IRT_YELLOW_SAFETY_MARGIN,
          160u, 160u);
      }
    }
    
    /// <summary>
    /// Gets the value for the PLL window.
    /// Refere: Prm_protection.doc
    /// The PLL WIndowsize if expressed in SendClocks.
    /// </summary>
    public uint PllWindow
    {
      get { return s_PllWindow; }
    }

    internal PNPlannerResults PNPlannerResults
    {
      get { return m_PNPlannerResults; }
    }

    /// <summary>
    /// Gets the abbreviated term gAP_PTCP_Timeout_Factor.
    /// </summary>
    public int PtcpTimeoutFactor
    {
      get { return s_PtcpTimeoutFactor; }
    }

    /// <summary>
    /// Gets the begin of the reserved sync interval.
    /// </summary>
    public uint ReservedIntervalBegin
    {
      get { return s_ReservedIntervalBegin; }
    }

    /// <summary>
    /// Gets the end of the reserved sync interval.
    /// </summary>
    public uint ReservedIntervalEnd
    {
      get { return s_ReservedIntervalEnd; }
    }

    /// <summary>
    /// Gets the reserved IRT bandwidth to support user data of IRT ports.
    /// </summary>
    public long ReservedIrtBandwidth
    {
      get
      {
        long bw = PCLObject.AttributeAccess.GetAnyAttribute<long>(
        AttributeNames.PN_RES_SYNC_CYCLIC_BANDWIDTH, new AttributeAccessCode(), s_DefaultMaxCyclicBandwidth);

        return bw;
      }
    }

    /// <summary>
    /// Gets the reserved IRT bandwidth ratio to support user data of IRT ports.
    /// The ratio is used to calculate the bandwidth together with the SendClock.
    /// </summary>
    public long ReservedIrtBandwidthRatio
    {
      get
      {
        // IRT top always reports 100 percent, ignoring the configured ratio, whose default is 30.
        if (HasDevicesUsingIrtTop)
        {
          // In case of IRT-Top, the bandwidth should not change based on the value of 
          // PnResSyncCyclicRatio, because it is not necessary to reserved extra 
          // bandwidth anymore regarding ON-RUN IRT-Top.
          // Therefore we always send in 100% in this case.
          return 100;
        }
        
        long ratio = PCLObject.AttributeAccess.GetAnyAttribute(
          AttributeNames.PN_RES_SYNC_CYCLIC_RATIO, new AttributeAccessCode(), s_ResSyncCyclicRatioDefault);
        return ratio;
      }
    }

    /// <summary>
    /// Gets the interface of the secondary sync master in the sync domain.
    /// </summary>
    public Interface SecondarySyncMaster
    {
      get
      {
        foreach (Interface participant in AllParticipants)
        {
          PclObject ioConnector = participant.GetIOConnector();
          if (ioConnector == null) { continue; }

          PnIrtSyncRole role = PnAttributeUtility.GetAdjustedSyncRole(ioConnector);
          if (role != PnIrtSyncRole.SecondarySyncMaster) { continue; }

          return participant;
        }

        return null;
      }
    }

    /// <summary>
    /// Gets the sendclock to be used for the sync domain in nano seconds.
    /// </summary>
    public long SendClock
    {
      get
      {
        if (SendClockFactor == s_SendClockFactorErrorValue)
        {
          return s_SendClockDefaultValue;
        }
        // A valid factor is scaled by 31250 ns per unit, e.g. factor 32 gives 1000000 ns and
        // factor 8 gives 250000 ns. The -1 error value is checked first, but the factor read here
        // is 0 without a sync master, which yields a send clock of 0 rather than the 1000000 ns
        // default.
        return SendClockFactor * s_SendClockGetFactor;
      }
    }

    /// <summary>
    /// Gets the factor of the send clock based on the sync master.
    /// </summary>
    public int SendClockFactor
    {
      get
      {
        long sendClockFactorToBeUsed;
        TryGetSelectedSendClockfactor(out sendClockFactorToBeUsed);

        return (int)sendClockFactorToBeUsed;
      }
    }

    /// <summary>
    /// Gets the wrapping sync domain of the business logic data.
    /// </summary>
    public SyncDomain SyncDomain
    {
      get { return PCLObject as SyncDomain; }
    }

    /// <summary>
    /// Gets the interface of the sync master in the sync domain.
    /// </summary>
    public Interface SyncMaster
    {
      get
      {
        // Find first default PrimarySyncMaster
        foreach (Interface participant in AllParticipants)
        {
          PclObject ioConnector = participant.GetIOConnector();
          // Participants without an IO connector are passed on without the null check done in
          // SecondarySyncMaster; the first SyncMaster or PrimarySyncMaster in participant order
          // wins.
          PnIrtSyncRole role = PnAttributeUtility.GetAdjustedSyncRole(ioConnector);
          if (role == PnIrtSyncRole.SyncMaster ||
              role == PnIrtSyncRole.PrimarySyncMaster)
          {
            return participant;
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Gets <see cref="s_SyncSendFactor"/>.
    /// </summary>
    public uint SyncSendFactor
    {
      get { return s_SyncSendFactor; }
    }

    #endregion

    #region All protected/private/internal methods and attributes

    /// <summary>
    /// Gets a value indicating whether there is at least one control unit with IRT TOP or not.
    /// <remarks>If there is a controlunit with IRT top than the only possible configuration is 
    /// SendClockFactor=32(31.25us). Also the "Fast Ffw" mechanism for first sync frame cannot be active.</remarks>
    /// </summary>
    internal bool HasDevicesUsingIrtTop
    {
      get
      {
        foreach (Interface ioDeviceInterface in IODeviceInterfaces)
        {
          PclObject ioDeviceProtocol = ioDeviceInterface.GetIOConnector();
          if (ioDeviceProtocol == null)
          {
            continue;
          }

          // Workaround for NET-7168: Use PN-IO information to determine the used frame class
          if (!(ioDeviceProtocol is PnIod))
          {
            continue;
          }
          PnIoFrameClass frameClass = (PnIoFrameClass)(int)ioDeviceProtocol.AttributeAccess
            .GetAnyAttribute(AttributeNames.PN_IO_FRAME_CLASS, new AttributeAccessCode(), (long)PnIoFrameClass.Class1Frame);
          // Consider devices that send RT_CLASS_3 : take gaps into account.
          if (frameClass == PnIoFrameClass.Class3Frame)
          {
            return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether there is at least one control unit with IRT Flex Class 2 or not.
    /// </summary>
    /// <remarks>
    /// If activated, the topisland calculation format has to be changed, to take the Class2 regions
    /// into account. 
    /// </remarks>
    internal bool HasDevicesUsingIrtFlex
    {
      get
      {
        foreach (Interface ioDeviceInterface in IODeviceInterfaces)
        {
          PclObject ioDeviceProtocol = ioDeviceInterface.PnIOD;
          if (ioDeviceProtocol == null) 
          { 
            continue;
          }

          // Unsynchronized devices are ignored, so a Class 2 frame counts only on a synchronized
          // device.
          PnIrtSyncRole role = PnAttributeUtility.GetAdjustedSyncRole(ioDeviceProtocol);
          if (role == PnIrtSyncRole.NotSynchronized)
          {
            continue;
          }

          PnIoFrameClass frameClass = (PnIoFrameClass)(int)ioDeviceProtocol.AttributeAccess
            .GetAnyAttribute(AttributeNames.PN_IO_FRAME_CLASS, new AttributeAccessCode(), 0L);

          if (frameClass == PnIoFrameClass.Class2Frame)
          {
            return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether there is a secondary sync master device using IRT Flex Class 2.
    /// </summary>
    internal bool HasDevicesUsingIrtFlexWithSecondarySyncMaster
    {
      get
      {
        foreach (Interface ioDeviceInterface in IODeviceInterfaces)
        {
          PclObject ioDeviceProtocol = ioDeviceInterface.PnIOD;
          if (ioDeviceProtocol == null) { continue; }

          PnIrtSyncRole role = PnAttributeUtility.GetAdjustedSyncRole(ioDeviceProtocol);
          
          if (role != PnIrtSyncRole.SecondarySyncMaster)
          {
            continue;
          }

          PnIoFrameClass frameClass = (PnIoFrameClass)(int)ioDeviceProtocol.AttributeAccess
            .GetAnyAttribute(AttributeNames.PN_IO_FRAME_CLASS, new AttributeAccessCode(), 0L);

          if (frameClass == PnIoFrameClass.Class2Frame)
          {
            return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether Fast I/O is usable based on all synchronized
    /// participants.
    /// </summary>
    internal bool IsFastIoSupported
    {
      get
      {
        if (null == SyncMaster)
        {
          return false;
        }
        if (SendClock > s_SendClockLowClassLimit)
        {
          return false;
        }

        // Check that all IO-Controller support a SendClockFactor of 8.
        foreach (Interface ioController in IOControllerInterfaces)
        {
          // Every controller must allow a factor of at most 8, i.e. 250000 ns, matching the
          // low-class send clock limit.
          if (AttributeUtilities.GetTransientPnSendClockFactor(ioController) > 8)
          {
            return false;
          }
        }

        // Check that all IO-Devices support Fast I/O.
        foreach (Interface ioDevice in IODeviceInterfaces)
        {
          bool isFastIoSupported = ioDevice.AttributeAccess.GetAnyAttribute(
            AttributeNames.PN_FAST_IO_SUPPORTED,
            new AttributeAccessCode(),
            false);

          if (!isFastIoSupported)
          {
            return false;
          }
        }

        return true;
      }
    }

    /// <summary>
    /// Gets the maximal bandwith in bytes available for cyclic communication in case frames using IRT top
    /// are configured. The value contains the foreseen reserved bandwidth for use as transparent channel.
    /// </summary>
    internal long MaxPossibleBandwidthForCyclic
    {
      get
      {
        // If this sync domain does not contain any devices using IRT Top (and the expert mode is not active), then the result is simply MaxBandwidthForCyclic.
        // If the expert mode is active, then an exception is allowed: In this case, the result is the minimal value of MaxRedPeriodLength and SendClock minus s_PllWindow as the upper limit.
        if (!HasDevicesUsingIrtTop)
        {
          return MaxBandwidthForCyclic;
        }

        // Special value due to advanced startup mode.
        if (IsAdvancedStartupModeActive)
        {
          // Advanced startup mode allows 90% of the send clock, e.g. 900000 of 1000000 ns.
          return (long) (SendClock*0.9);
        }

        AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
        bool isExpertModeActive = PCLObject.AttributeAccess.GetAnyAttribute(
          AttributeNames.PN_IRT_SYNCDOMAIN_EXPERT_MODE, attributeAccessCode.GetNew(), false);

        if (isExpertModeActive)
        {
          // Expert mode subtracts the PLL window of 1000 ticks at 125 ns, i.e. 125000 ns; e.g.
          // 1000000 - 125000 gives 875000, capped by MaxRedPeriodLength.
          return Math.Min(SendClock - s_PllWindow * 125, MaxRedPeriodLength);
        }

        return MaxBandwidthForCyclic;
      }
    }

    /// <summary>
    /// Gets the maximal possible red period length of the sync domain.
    /// </summary>
    internal long MaxRedPeriodLength
    {
      get
      {
        AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
        // Starts at uint.MaxValue so the first participant sets the minimum; with no synchronized
        // participants the product below overflows in uint arithmetic.
        uint accumulatedValue = uint.MaxValue;

        foreach (Interface synchronizedInterface in SynchronizedParticipants)
        {
          // Participants without the attribute count as 3875, which scaled by 1000 gives 3875000.
          uint maxRedPeriodLength = synchronizedInterface.AttributeAccess.GetAnyAttribute(AttributeNames.PN_IRT_MAX_RED_PERIOD_LENGTH, attributeAccessCode.GetNew(), 3875u);
          accumulatedValue = Math.Min(accumulatedValue, maxRedPeriodLength);
        }

        // The MaxRedPeriodLength must be calculated in ticks, because later it is compared to a SendClock in bytes.
        return accumulatedValue * s_PllWindow;
      }
    }

    /// <summary>
    /// Gets a collection of all interfaces which are physically synchronized.
    /// </summary>
    internal IEnumerable<Interface> SynchronizedParticipants
    {
      get
      {
        foreach (Interface participant in AllParticipants)
        {
          PclObject ioConnector = participant.GetIOConnector();
          if (ioConnector == null) { continue; }

          if (PnAttributeUtility.GetAdjustedSyncRole(ioConnector) != PnIrtSyncRole.NotSynchronized)
          {
            yield return participant;
          }
        }
      }
    }

    /// <summary>
    /// Checks the consistency of the active SyncDomain and depending on this result, updates the corresponding attribute.
    /// Besides that, this method executes the PN-Planner for the actual project.
    /// </summary>
    public void CheckSyncDomainConsistency()
    {
      Subnet subnet = null;
      // Subnet is taken from the first participant; the name check runs only when participants
      // exist and that one is attached to a subnet.
      if (AllParticipants.Count != 0)
      {
        subnet = AllParticipants[0].Node.Subnet;
      }

      if (subnet != null)
      {
        SyncDomainConsistencyChecker.CheckConsistencySyncDomainName(this);
      }

      // The planner runs even when the name check reports problems, and the follow-up checks read
      // its success flag, so this order must stay.
      m_IsPNPlannerSuccessful = ExecutePnPlanner();

      SyncDomainConsistencyChecker.CheckConsistencyAfterPNPlanner1(this);
      SyncDomainConsistencyChecker.CheckConsistencyAfterPNPlanner2(this);
      SyncDomainConsistencyChecker.CheckIfFastForwardingPermitted(this);
    }

    /// <summary>
    /// Assigns the given candidate to the synchronization master role.
    /// It checks whether it supports synchronization math or not, and if the candidate supports sync master roles or not.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">If the interface passed as parameter is not valid.</exception>
    /// <param name="candidate">Interface to which the sync master role will be assigned.</param>
    /// <param name="interfaceType">Whether the candidate is an IO-Controller or an IO-Device.</param>
    /// <returns>Whether the candidate was assigned as SyncMaster or not.</returns>
    internal bool AssignAsSyncMaster(PclObject candidate, PnInterfaceType interfaceType)
    {
      if (candidate == null)
        throw new System.ArgumentNullException("candidate");

      List<PclObject> interfaceSubmodule = NavigationUtilities.GetIOConnectors(candidate.GetInterface());
      if (interfaceSubmodule == null) { return false; }

      bool atLeastOneSyncMasterActivated = false;

      foreach (PclObject ioDeviceProtocol in interfaceSubmodule)
      {
        // Controllers must be master type and devices slave type before a sync role is considered.
        string isMasterTypeOrSlaveType = interfaceType == PnInterfaceType.IOController ? "IsMasterType" : "IsSlaveType";

        bool isMasterSlaveType = ioDeviceProtocol.AttributeAccess.GetAnyAttribute(isMasterTypeOrSlaveType, new AttributeAccessCode(), false);
        if (!isMasterSlaveType)
        {
          continue;
        }

        // If the interface has one or more of the role sync master or primary sync master, activate the first one, if not nothing is done.
        List<PnIrtSyncRole> supportedSyncRoles = GetSupportedSyncRoles(candidate.GetInterface());

        bool hasRoleSyncMaster = supportedSyncRoles.Contains(PnIrtSyncRole.SyncMaster);
        bool hasRolePrimarySyncMaster = supportedSyncRoles.Contains(PnIrtSyncRole.PrimarySyncMaster);

        if (!hasRoleSyncMaster && !hasRolePrimarySyncMaster)
        {
          continue;
        }

        // SyncMaster takes precedence over PrimarySyncMaster when both are supported; only the
        // first qualifying connector is changed, then the loop stops.
        PnIrtSyncRole roleToAssign = hasRoleSyncMaster
                                         ? PnIrtSyncRole.SyncMaster
                                         : PnIrtSyncRole.PrimarySyncMaster;

        ioDeviceProtocol.AttributeAccess.SetAnyAttribute(AttributeNames.PN_IRT_SYNC_ROLE, (byte)roleToAssign);
        atLeastOneSyncMasterActivated = true;
        break;
      }

      return atLeastOneSyncMasterActivated;
    }

    /// <summary>
    /// Gets all supported sync roles of the sync master candidate.
    /// </summary>
    /// <param name="interfaceSubmodule">The interface submodule that will be checked.</param>
    /// <returns>The list of all supported sync roles of the interface submodule. Null if something went wrong.</returns>
    private List<PnIrtSyncRole> GetSupportedSyncRoles(PclObject interfaceSubmodule)
    {
      // Find (all) possible SyncRoles of the candidate
      List<PnIrtSyncRole> possibleEntries = new List<PnIrtSyncRole>();
      AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

      var supportedSyncProtocols = interfaceSubmodule.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PN_IRT_SUPPORTED_SYNC_PROTOCOLS, attributeAccessCode, null);

      // A missing protocol list makes the candidate unsynchronized, so the caller finds no master
      // role.
      if (!attributeAccessCode.IsOkay)
      {
        possibleEntries.Add(PnIrtSyncRole.NotSynchronized);
        return possibleEntries;
      }

      // Check if all devices support RT_SYNC.
      bool isRtSyncSupported = false;
      foreach (PnIrtSupportedSyncProtocols supportedSyncProtocol in supportedSyncProtocols.List)
      {
        if (supportedSyncProtocol == PnIrtSupportedSyncProtocols.RTSync)
        {
          isRtSyncSupported = true;
          break;
        }
      }

      if (!isRtSyncSupported)
      {
        possibleEntries.Add(PnIrtSyncRole.NotSynchronized);
        return possibleEntries;
      }

      // The same access code is reused, so IsOkay reflects this second read only.
      var supSyncRoles = interfaceSubmodule.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PN_IRT_SYNC_ROLE_SUPP, attributeAccessCode, null); 
      if (!attributeAccessCode.IsOkay)
      {
        possibleEntries.Add(PnIrtSyncRole.NotSynchronized);
        return possibleEntries;
      }

      foreach (PnIrtSyncRole syncRole in supSyncRoles.List)
      {
        possibleEntries.Add(syncRole);
      }

      return possibleEntries;
    }

    /// <summary>
    /// Configures the sync domain settings based on xml.
    /// </summary>
    /// <param name="xmlSyncDomain">The sync domain to deserialize from xml.</param>
    public void Configure(SyncDomainType xmlSyncDomain)
    {
      if (xmlSyncDomain == null)
      {
        throw new System.ArgumentNullException("xmlSyncDomain");
      }

      if (string.IsNullOrEmpty(xmlSyncDomain.SyncDomainName))
      {
        // The domain ID serves as name when no name is given.
        SyncDomain.AttributeAccess.SetAnyAttribute(AttributeConstants.Name, xmlSyncDomain.SyncDomainID);
      }
      else
      {
        SyncDomain.AttributeAccess.SetAnyAttribute(AttributeConstants.Name, xmlSyncDomain.SyncDomainName);
      }

      SyncDomain.AttributeAccess.SetAnyAttribute(AttributeNames.PN_IRT_SYNCDOMAIN_EXPERT_MODE, xmlSyncDomain.ActivateHighPerformance);
      
      // The fast forwarding permit is written only in high performance mode; otherwise the
      // attribute keeps its earlier value.
      if (xmlSyncDomain.ActivateHighPerformance)
      {
        SyncDomain.AttributeAccess.SetAnyAttribute(AttributeNames.PN_IRT_SYNCDOMAIN_FFW, xmlSyncDomain.PermitUsageOfFastForwarding);
      }

      BandwidthUse bandwidthUse = xmlSyncDomain.Details.BandwidthUse;
      PnBandwidthUse bandwidthLevel = AttributeUtilities.MapBandwidthUse(bandwidthUse);
      SyncDomain.AttributeAccess.SetAnyAttribute(AttributeNames.PN_IRT_BANDWIDTH_LEVEL, (byte)bandwidthLevel);
    }

    /// <summary>
    /// Execute the PNPlanner to configure the topography. 
    /// The PNPlanner returns which ports should be configured for routing 
    /// and too which amount the routing delay should be in case if Top-Island
    /// and dynamic reconfiguration is not used, e.g. the PNPlanner
    /// calculate also the start time for the packet frames for each port.
    /// This routing is only supported in 101.005 and higher.
    /// </summary>
    /// <returns>True, if success, false otherwise.</returns>
    public bool ExecutePnPlanner()
    {
      if (m_PnPlannerHelper == null)
      {
        m_PnPlannerHelper = new PnPlannerHelper(this);
      }

      IList<Interface> ioCs = IOControllerInterfaces;
      MethodData checkData = new MethodData();
      Dictionary<Interface, List<IPnFrameData>> iocFrames = CreateFrames(checkData, ioCs);

      // Frames must receive planner ids before the top island is created, since the helper and the
      // planner input refer to them.
      m_InterfaceFrameDataList.SetAllPnFrames(new InterfaceFrameDataList(iocFrames));
      GenerateTemporaryPnPlannerFrameIds(m_InterfaceFrameDataList);

      // Helper settings are reset on every run, so FFW and startup mode always begin from legacy
      // without fast forwarding here.
      m_PnPlannerHelper.StartTime = 5000u;
      m_PnPlannerHelper.FramePreamble = 8u;
      m_PnPlannerHelper.StartupMode = AttributeValues.PnIoArStartupMode.Legacy.ToString();
      m_PnPlannerHelper.FastForwarding = false;

      InterfaceFrameDataList createdFrames;
      PnPlannerResult resultTopIsland = m_PnPlannerHelper.CreateTopIsland(out createdFrames, m_InterfaceFrameDataList);

      // With IRT top devices, the top island must pass its own check before the general planner
      // result is examined.
      if (HasDevicesUsingIrtTop && !SyncDomainConsistencyChecker.CheckIrtTopIsland(resultTopIsland, createdFrames, SyncDomain.SyncDomainBusinessLogic))
      {
        return false;
      }


      // A non-OK top island result ends the run here; the consistency checker reports it and
      // decides the return value.
      if (resultTopIsland != null && resultTopIsland.ResultType != PnPlannerResult.Type.OK)
      {
        return SyncDomainConsistencyChecker.ProcessPNPlannerResult(SyncDomain, resultTopIsland);
      }
      
      //Execute PNPlanner
      PnPlannerInputWriter pnPlannerInputWriter = new PnPlannerInputWriter(this);
      Dictionary<string, Interface> fullNamesToPclInterfaceMatching = new Dictionary<string, Interface>();
      byte[] inputData;

      PnPlannerResult resultInput = pnPlannerInputWriter.CreatePnPlannerInput(
        createdFrames, fullNamesToPclInterfaceMatching, out inputData);

      if (resultInput != null && resultInput.ResultType != PnPlannerResult.Type.OK)
      {
        return SyncDomainConsistencyChecker.ProcessPNPlannerResult(SyncDomain, resultInput);
      }

      // A null input means the writer decided no scheduling is needed; the native planner is
      // skipped and the run counts as successful.
      if (inputData == null) // pnplanner not needed at all
      {
        return true;
      }

      // Unmanaged copy of the planner input; the native call reads from this buffer and the length
      // is passed separately.
      IntPtr ptrInput = Marshal.AllocHGlobal(Marshal.SizeOf(inputData[0]) * inputData.Length);
      Marshal.Copy(inputData, 0, ptrInput, inputData.Length);
      uint outputLength = 0;
      uint errorLength = 0;
      IntPtr ptrError = IntPtr.Zero;
      IntPtr ptrOutput = IntPtr.Zero;
      // The return code is not examined; success is decided from the error XML that the planner
      // writes back.
      schedulePNData(ptrInput, inputData.Length, ref ptrOutput, ref outputLength, ref ptrError, ref errorLength);

      PnPlannerOutputReader pnPlannerOutputReader = new PnPlannerOutputReader(this, m_PnPlannerHelper);
      byte[] errorData = new byte[errorLength];
      // The error buffer is read before the output so that a failing planner run stops here and
      // never parses output.
      Marshal.Copy(ptrError, errorData, 0, (int)errorLength);

      if (!pnPlannerOutputReader.ReadPnPlannerErrorXml(errorData, (int)errorLength))
      {
        // Cleanup must run on both exit paths after the native call so the planner's own buffers
        // are released.
        Cleanup();
        return false;
      }

      byte[] outputData = new byte[outputLength];
      Marshal.Copy(ptrOutput, outputData, 0, (int)outputLength);
      pnPlannerOutputReader.Read(outputData, (int)outputLength, createdFrames, fullNamesToPclInterfaceMatching);

      if (HasDevicesUsingIrtTop)
      {
        // The RTC1/2 maximum frame length is recorded only when IRT top devices exist.
        PNPlannerResults.MaxRTC12FrameLength = m_PnPlannerHelper.GetMaxRTC12FrameLength(m_InterfaceFrameDataList);
      }
     
      SyncDomain.AttributeAccess.SetAnyAttribute(
        AttributeNames.PN_ISO_TCA_VALID, PNPlannerResults.CalculatedPartIrt);

      // Only interfaces with an IO device connector are asked to recompute isochronous parameters,
      // and only after planner results are stored.
      IEnumerable<Interface> interfaces = SyncDomain.GetInterfaces().Where(i => i.PnIOD != null);
      foreach (Interface i in interfaces)
      {
        MethodData md = new MethodData { Name = "CalculateIsochronParametersForGSDML" };
        i.BaseActions.CallMethod(md);
      }

      // Stored frames are replaced by the planner's frames, so later GetFramesOf queries see the
      // scheduled data.
      m_InterfaceFrameDataList.SetAllPnFrames(new InterfaceFrameDataList(createdFrames.AllPnFrames));

      Cleanup();
      return true;
    }

    /// <summary>
    /// Gets a list with the bandwidths for all phases on the given controller interface submodule.
    /// </summary>
    /// <param name="controllerInterfaceSubmodule">The controller interface submodule.</param>
    /// <returns>A list with bandwidths for all phases.</returns>
    public IList<IPnPlannerOutputBandwidthsForPhases> GetBandwidthsForPhases(Interface controllerInterfaceSubmodule)
    {
      List<IPnPlannerOutputBandwidthsForPhases> bandwidthPn = null;

      if (controllerInterfaceSubmodule != null)
      {
        string submoduleName = AttributeUtilities.GetSubmoduleNameWithContainerAndStation(controllerInterfaceSubmodule);
        if (PNPlannerResults.BandwidthsForPhases.ContainsKey(submoduleName))
        {
          bandwidthPn = PNPlannerResults.BandwidthsForPhases[submoduleName];
        }
      }

      return bandwidthPn;
    }

    /// <summary>
    /// Gets a list of the frames for the given controller interface submodule.
    /// </summary>
    /// <param name="controllerInterfaceSubmodule">The controller interface submodule.</param>
    /// <returns>A list with the sendclock frames.</returns>
    public IList<IPnFrameData> GetFramesOfController(Interface controllerInterfaceSubmodule)
    {
      if (m_InterfaceFrameDataList.AllPnFrames.ContainsKey(controllerInterfaceSubmodule))
      {
        return m_InterfaceFrameDataList.AllPnFrames[controllerInterfaceSubmodule];
      }

      return null;
    }

    /// <summary>
    /// Gets a list of the frames for the given interface submodule.
    /// </summary>
    /// <param name="interfaceSubmodule">The interface submodule.</param>
    /// <returns>A list with the frames for the requested controller.</returns>
    public IList<IPnFrameData> GetFramesOfInterface(Interface interfaceSubmodule)
    {
      // Only interfaces under a central device are controllers; the ternary's device branch is
      // never taken because isController is already true there.
      bool isController = interfaceSubmodule != null && interfaceSubmodule.ParentObject is CentralDevice;

      if (isController)
      {
        Interface controllerInterface = isController
          ? interfaceSubmodule
          : NavigationUtilities.GetControllerOfDevice(interfaceSubmodule);
        return GetFramesOfController(controllerInterface);
      }

      // Get all atomic frames of all IO-Controllers
      List<IPnFrameData> allAtomicFrames = new List<IPnFrameData>();
      foreach (KeyValuePair<Interface, List<IPnFrameData>> ioController in m_InterfaceFrameDataList.AllPnFrames)
      {
        if (ioController.Value != null)
        {
          allAtomicFrames.AddRange(ioController.Value);
        }
      }

      // Collect frames of the corresponding IO-Device interface
      List<IPnFrameData> framesOfInterface = new List<IPnFrameData>();
      foreach (IPnFrameData atomicFrame in allAtomicFrames)
      {
        // Device frames are matched by the hash code of the device connector that the frame lists
        // among its core ids.
        if (interfaceSubmodule != null && atomicFrame.CoreIds.Contains(interfaceSubmodule.PnIOD.GetHashCode()))
        {
          framesOfInterface.Add(atomicFrame);
        }
      }

      // Null, not an empty list, signals that no frames were found.
      return (framesOfInterface.Count > 0) ? framesOfInterface : null;
    }

    /// <summary>
    /// Gets all IOControllerBeiginEndAssignment instances for the composition of the datastream by the IO-Devices for the given interface submodule and port number.
    /// </summary>
    /// <param name="interfaceSubmodule">The interface submodule.</param>
    /// <param name="portNumber">The port number.</param>
    /// <returns>A list of the assignment blocks for the requested port.</returns>
    public IList<IPnPlannerOutputBeginEndAssignment> GetConfig2008BeginEndAssignmentBlocks(Interface interfaceSubmodule, int portNumber)
    {
      List<IPnPlannerOutputBeginEndAssignment> assignmentBlocks = null;
      if (interfaceSubmodule == null)
      {
        return null;
      }

      string submoduleName = AttributeUtilities.GetSubmoduleNameWithContainerAndStation(interfaceSubmodule);
      if (PNPlannerResults.Config2008BeginEndAssigmentBlocks.ContainsKey(submoduleName))
      {
        if (PNPlannerResults.Config2008BeginEndAssigmentBlocks[submoduleName].ContainsKey(portNumber))
        {
          assignmentBlocks = PNPlannerResults.Config2008BeginEndAssigmentBlocks[submoduleName][portNumber];
        }
      }

      return assignmentBlocks;
    }

    /// <summary>
    /// Gets all IOControllerFrames.
    /// </summary>
    /// <param name="interfaceSubmodule">The interface submodule.</param>
    /// <returns>A list with all frames for the given controller submodule.</returns>
    public IList<IPnPlannerOutputFrame> GetConfig2008FrameBlocks(Interface interfaceSubmodule)
    {
      List<IPnPlannerOutputFrame> frameBlocks = new List<IPnPlannerOutputFrame>();
      if (interfaceSubmodule != null)
      {
        string submoduleName = AttributeUtilities.GetSubmoduleNameWithContainerAndStation(interfaceSubmodule);
        if (PNPlannerResults.Config2008FramesBlocks.ContainsKey(submoduleName))
        {
          frameBlocks = PNPlannerResults.Config2008FramesBlocks[submoduleName];
        }
      }

      return frameBlocks;
    }

    /// <summary>
    /// Gets the maximum line rx delay calculated by the pn planner.
    /// </summary>
    /// <param name="interfaceSubmodule">The interface submodule.</param>
    /// <param name="portNumber">The port number.</param>
    /// <returns>The max line rx delay.</returns>
    public int GetConfig2008MaxLineRxDelays(Interface interfaceSubmodule, int portNumber)
    {
      if (interfaceSubmodule != null)
      {
        string submoduleName = AttributeUtilities.GetSubmoduleNameWithContainerAndStation(interfaceSubmodule);
        if (PNPlannerResults.Config2008MaxLineRxDelays.ContainsKey(submoduleName)
            && PNPlannerResults.Config2008MaxLineRxDelays[submoduleName].ContainsKey(portNumber))
        {
          return PNPlannerResults.Config2008MaxLineRxDelays[submoduleName][portNumber];
        }
      }
      return 0;
    }

    /// <summary>
    /// Gets all phase assignment blocks for the given controller.
    /// </summary>
    /// <param name="interfaceSubmodule">The interface submodule.</param>
    /// <param name="portNumber">The port number.</param>
    /// <returns>A list with all phase assignments blocks for the given controller submodule.</returns>
    public IList<IPnPlannerOutputPhaseAssignment> GetConfig2008PhaseAssignmentBlocks(Interface interfaceSubmodule, int portNumber)
    {
      List<IPnPlannerOutputPhaseAssignment> assignmentBlocks = null;
      if (interfaceSubmodule == null)
      {
        return null;
      }

      string submoduleName = AttributeUtilities.GetSubmoduleNameWithContainerAndStation(interfaceSubmodule);
      if (PNPlannerResults.Config2008PhaseAssigmentBlocks.ContainsKey(submoduleName))
      {
        if (PNPlannerResults.Config2008PhaseAssigmentBlocks[submoduleName].ContainsKey(portNumber))
        {
          assignmentBlocks = PNPlannerResults.Config2008PhaseAssigmentBlocks[submoduleName][portNumber];
        }
      }

      return assignmentBlocks;
    }

    /// <summary>
    /// Gets the UUID for the sync domain.
    /// </summary>
    /// <returns>16 byte array with the sync domain uuid.</returns>
    public byte[] GetSyncDomainUuid()
    {
      // Hash input concatenates fixed parameters, the send clock factor and the domain name, so
      // changing any of them changes the UUID. With no sync master the factor part is 0.
      string md5Value = 0.ToString(CultureInfo.InvariantCulture);
      long sendClock = SendClock;

      md5Value += 0;
      md5Value += s_PllWindow.ToString(CultureInfo.InvariantCulture);
      md5Value += s_SyncSendFactor.ToString(CultureInfo.InvariantCulture);
      md5Value += Convert.ToString((sendClock / s_SendClockGetFactor), CultureInfo.InvariantCulture);
      md5Value += s_PtcpTimeoutFactor.ToString(CultureInfo.InvariantCulture);
      md5Value += DomainName;

      byte[] uuid;
      // When hashing fails, a fixed 16-byte value is used so a UUID is always returned.
      if (!MD5Encryptor.Encrypt(md5Value, out uuid))
      {
        uuid = new byte[16] { 0x10, 0x1E, 0x98, 0xAB, 0x07, 0x85, 0x6D, 0xB7, 0x96, 0x7D, 0x14, 0xD4, 0x1F, 0x53, 0x12, 0xC0 };
      }

      return uuid;
    }

    /// <summary>
    /// Initializes the business layer.
    /// </summary>
    private void InitBL()
    {
      InitAttributes();
    }

    /// <summary>
    /// Checks whether the specified port of the submodule is an IRT-TOP-Port or not.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">PCLObject cannot be null.</exception>
    /// <param name="interfaceSubmodule">The Interface (submodule) on which the port is located.</param>
    /// <param name="portNo">The port number of the port to check.</param>
    /// <returns>True, if IRT-Top is configured on the port, false else.</returns>
    public bool IsIrtTopPort(Interface interfaceSubmodule, int portNo)
    {
      if (interfaceSubmodule == null)
      {
        throw new ArgumentNullException("interfaceSubmodule");
      }

      HashSet<PortElement> portList;
      // Ports are keyed by the interface's hash code, so lookups depend on the same object
      // instance used when the results were stored.
      if (!PNPlannerResults.AllIrtTopPorts.TryGetValue(interfaceSubmodule.GetHashCode(), out portList))
      {
        return false;
      }
      return portList != null && portList.Any(port => port.Nr == portNo);
    }

    /// <summary>
    /// Checks whether the port uses Short Preamble.
    ///  Methode is not working if no config was loaded
    /// </summary> 
    /// <exception cref="System.ArgumentNullException">PCLObject cannot be null.</exception>
    /// <param name="interfaceSubmodule">The Interface (submodule) on which the port is located.</param>
    /// <param name="portNo">The port number of the port to check.</param>
    /// <returns>True, if Short Preamble is configured on the port, false else.</returns>
    public bool IsPortUsingShortPreamble(Interface interfaceSubmodule, int portNo)
    {
      if (interfaceSubmodule == null)
      {
        throw new ArgumentNullException("interfaceSubmodule");
      }

      HashSet<PortElement> portList;
      if (!PNPlannerResults.AllIrtTopPorts.TryGetValue(interfaceSubmodule.GetHashCode(), out portList))
      {
        return false;
      }
      // An unknown port number makes FirstOrDefault return the default element; if PortElement is
      // a class this dereferences null.
      return portList != null
        && portList.FirstOrDefault(port => port.Nr == portNo).UsingShortPreamble;
    }

    /// <summary>
    /// Searches in the same sync domain for the controller with the lowest bandwidth level and then sets 
    /// the value for the PnIrtBandwidthLevel.
    /// </summary>
    /// <param name="expertModeFree">True means that any sync domain is taken. False means to consider MaximumIO mode.</param>
    /// <returns>The bandwidth level based on all IO-Controllers.</returns>
    internal PnIrtBandwidthLevel GetMaxAvailableBandwidthLevel(bool expertModeFree = false)
    {
      PnIrtBandwidthLevel maxAvailableBandwidthLevel = PnIrtBandwidthLevel.MaximumIO;

      AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
      if (!expertModeFree)
      {
        // Expert mode starts the level at MaximumIO; otherwise it starts at MaximumPerformance.
        // With expertModeFree it stays at MaximumIO.
        maxAvailableBandwidthLevel = PCLObject.AttributeAccess.GetAnyAttribute(AttributeNames.PN_IRT_SYNCDOMAIN_EXPERT_MODE, attributeAccessCode.GetNew(), false) ? PnIrtBandwidthLevel.MaximumIO : PnIrtBandwidthLevel.MaximumPerformance;
      }

      foreach (Interface ioController in IOControllerInterfaces)
      {
        PnIrtBandwidthLevel maxSupportedBandwidthLevel = (PnIrtBandwidthLevel)ioController.AttributeAccess.GetAnyAttribute(AttributeNames.PN_IRT_MAX_SUPP_BW_LEVEL, attributeAccessCode.GetNew(), (uint)PnIrtBandwidthLevel.MaximumPerformance);
        // The lowest level supported by any controller wins; controllers without the attribute
        // count as MaximumPerformance.
        if (maxSupportedBandwidthLevel < maxAvailableBandwidthLevel)
        {
          maxAvailableBandwidthLevel = maxSupportedBandwidthLevel;
        }
      }

      return maxAvailableBandwidthLevel;
    }

    /// <summary>
    /// Recalculates the SendClockFactor. Thereby, wrong entries will be overwritten.
    /// </summary>
    /// <param name="sendClockFactor">The recalculation will affect this variable.</param>
    /// <returns>False when no bandwidth could be calculated, else true.</returns>
    private bool TryGetSelectedSendClockfactor(out long sendClockFactor)
    {
      // Zero is the out value whenever no sync master exists, so SendClockFactor reports 0 in that
      // case, not the error value -1.
      sendClockFactor = 0;
      if (SyncMaster == null) // No SyncMaster in syncdomain -> no SendClockFactor available('freiwillige Synchronisation').
      {
        return false;
      }

      AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
      Interface master = SyncMaster;

      // Use decentral master or IO-Device class instead of central master. 
      uint decentral = master.AttributeAccess.GetAnyAttribute(AttributeNames.PN_PDEV_PARAMETRIZATION_DECENTRAL, attributeAccessCode, 0u);

      // A device that is sync master takes its send clock from its controller when the decentral
      // flag could not be read or is nonzero; otherwise the master interface itself supplies the
      // factor.
      Interface controllerInterface = (Utility.IsProfinetDeviceInterfaceSubmodule(master) && (attributeAccessCode.IsOkay == false || decentral != 0))
                                        ? NavigationUtilities.GetControllerOfDevice(master)
                                        : master;

      // Falls back to factor 32 when no controller can be resolved; the caller still receives 32
      // although false is returned.
      sendClockFactor = (controllerInterface == null) ? 32L : AttributeUtilities.GetTransientPnSendClockFactor(controllerInterface, 32L);

      if (controllerInterface == null) 
      {
        return false;        
      }

      return true;
    }

    /// <summary>
    /// Gets the maximum value of a given attribute with the given name, for all interfaces within the list given as parameter.
    /// </summary>
    /// <typeparam name="T">The type of the attribute.</typeparam>
    /// <param name="objectCollection">The collection of LSApplication objects including all interesting objects.</param>
    /// <param name="attributeName">The name of the attribute.</param>
    /// <param name="defaultValue">The default value of the attribute.</param>
    /// <param name="defaultValueCollectionEmpty">The default value that will be used if collection is empty.</param>
    /// <remarks>The attributes used as parameter, must support the "IComparable" interface.</remarks>
    /// <returns>The maximal value of all interfaces.</returns>
    private static T FindMaxAttribute<T>(IEnumerable<PclObject> objectCollection, string attributeName, T defaultValue, T defaultValueCollectionEmpty) where T : IComparable<T>
    {
      // An empty or null collection returns the dedicated empty default, e.g. 125000 for
      // MaxMinYellowTime, which is high enough to rule out IRT synchronization.
      if ((objectCollection == null) || (!objectCollection.Any()))
      {
        return defaultValueCollectionEmpty;
      }

      bool useMinYellowTime = attributeName == AttributeNames.PN_IRT_MIN_YELLOW_TIME;

      // T needs to be the same as in AttributeNames.PnIrtMinYellowTime
      T maxValue = default(T);
      AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

      foreach (PclObject pclObject in objectCollection)
      {
        T value;

          // For the min yellow time, controller interfaces are read from a separate
          // controller-specific attribute; all other participants use the requested attribute
          // name.
          if (useMinYellowTime &&
            Utility.IsProfinetControllerInterfaceSubmodule(pclObject as Interface))
          {
            value = pclObject.AttributeAccess.GetAnyAttribute(AttributeNames.PN_IRT_MIN_YELLOW_TIME_IOC, attributeAccessCode, defaultValue);
          }
          else
          {
          value = pclObject.AttributeAccess.GetAnyAttribute(attributeName, attributeAccessCode, defaultValue);
          }
        
        // The access code is reused across iterations, so each read must overwrite its status;
        // values from failed reads are ignored even though a default was supplied.
        if (attributeAccessCode.IsOkay && value.CompareTo(maxValue) > 0)
        {
          maxValue = value;
        }
      }

      // A maximum equal to default(T), for example every participant reading 0 or every read
      // failing, is replaced by defaultValue. A single device set to zero therefore yields the
      // default, as the property comments require.
      return ( !maxValue.Equals(default(T)) ) ? maxValue : defaultValue;
    }

    /// <summary>
    /// PN_Planner expects the frame ids to be unique for all interfaces. Each frame gets two consecutive ids,
    /// one for itself and one for its redundant frame.
    /// </summary>
    /// <param name="interfaceFrameDataList">The interface frame data list.</param>
    private static void GenerateTemporaryPnPlannerFrameIds(InterfaceFrameDataList interfaceFrameDataList)
    {
      // IRT and RT frames are numbered from separate ranges so the ids stay unique across all
      // controllers. Each frame consumes two ids, e.g. the first IRT frame gets 1792 and its
      // redundant frame 1793, and the next one starts at 1794.
      int currentIrtFrameId = 1792;
      int currentRtFrameId = 32768;
      foreach (List<IPnFrameData> atomicFramesPerCtrl in interfaceFrameDataList.AllPnFrames.Values)
      {
        foreach (IPnFrameData atomicFrame in atomicFramesPerCtrl)
        {
          if (atomicFrame.FrameClass == (int)PnIoFrameClass.Class3Frame)
          {
            // The numbering is temporary and only serves the planner input; the counters restart
            // for every call.
            atomicFrame.FrameID = currentIrtFrameId++;
            atomicFrame.RedundantFrameID = currentIrtFrameId++;

            // Consider double density IRT frames
            atomicFrame.FrameMultiplier *= 2;
          }
          else
          {
            atomicFrame.FrameID = currentRtFrameId++;
            atomicFrame.RedundantFrameID = currentRtFrameId++;
          }
        }
      }
    }

    /// <summary>
    /// Checks whether the given interface supports fragmentation or not.
    /// </summary>
    /// <param name="interfaceSubmodule">The interface to check.</param>
    /// <param name="isIODevice">True if the submodule is an IO-Device submodule, false otherwise.</param>
    /// <returns>True if the interface supports fragmentation, false otherwise.</returns>
    private bool CheckFragmentationSupport(PclObject interfaceSubmodule, bool isIODevice)
    {
      AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
      bool isFragmentTypeNone;

      if (isIODevice)
      {
        // IO Devices
        var enumerated = interfaceSubmodule.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PN_IRT_FRAGMENTATION_TYPE, attributeAccessCode.GetNew(), null);
        var fragmentationType = enumerated == null
                                  ? PnIrtFragmentationType.None
                                  : (PnIrtFragmentationType)(byte)enumerated.DefaultValue;
        isFragmentTypeNone = fragmentationType == PnIrtFragmentationType.None;
      }
      else
      {
        // IO Controller Device Access Point (DAP)
        uint fragmentationTypeAsUint = interfaceSubmodule.AttributeAccess.GetAnyAttribute(AttributeNames.PN_IRT_FRAGMENTATION_MODE, attributeAccessCode.GetNew(), 0u);
        PnIrtFragmentationMode fragmentationMode = (PnIrtFragmentationMode)(byte)fragmentationTypeAsUint;
        isFragmentTypeNone = fragmentationMode == PnIrtFragmentationMode.None;
      }

      return (isFragmentTypeNone) ? false : true;
    }

    /// <summary>
    /// Builds the frames for all IPnFrameData instances of the controller submodules.
    /// The processed bytes are stored in the variable allFrames.
    /// </summary>
    /// <param name="checkData">Method data for any calls to the controller.</param>
    /// <param name="controllerInterfaceSubmodules">The controller interface submodule to create the frames for.</param>
    /// <returns>Returns all IPnFrameData instances per controller.</returns>
    private Dictionary<Interface, List<IPnFrameData>> CreateFrames(IMethodData checkData, IList<Interface> controllerInterfaceSubmodules)
    {
      Dictionary<Interface, List<IPnFrameData>> allFrames = new Dictionary<Interface, List<IPnFrameData>>();
      foreach (Interface ioC in controllerInterfaceSubmodules)
      {
        MethodData md = new MethodData();
        md.Name = "PrepareForPnPlanner";
        // Since ExecutePnPlanner always passes non-null check data, the controllers are always
        // told that this is a compile run.
        md.Arguments["IsCompile"] = checkData != null;
        ioC.BaseActions.CallMethod(md);

        // Only the first controller's frame length collection is kept.
        if (checkData != null && checkData.Arguments["FrameLengthColl"] == null)
        {
          checkData.Arguments["FrameLengthColl"] = md.Arguments["FrameLengthColl"];
        }

        var result = (List<IPnFrameData>)md.Arguments["PnFrameDataList"];

        // Controllers that return no frame list are left out, so later lookups for them return
        // null.
        if (result != null)
        {
          allFrames.Add(ioC, result);
        }
      }

      return allFrames;
    }

    /// <summary>
    /// Initializes all Attributes for this interface controller business class.
    /// Use also old constant for UUID(old code was: SYNC_UUIDLEN 16): No need to change to INITIAL_UUID,
    /// because old UUID is not used anymore (era PSM).
    /// </summary>
    private void InitAttributes()
    {
      // Registers attributes with defaults, so reads elsewhere find them even when no
      // configuration sets them.
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_RES_SYNC_CYCLIC_BANDWIDTH, 0L, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_MAX_IO_CYCLIC_BANDWIDTH, 0, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_SYNC_DOMAIN_CONFIGURATION, (byte)0, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_CONTAINS_SYNCHRONIZED_ITEMS, false, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_PNPLANNER_MIN_FRAME_LENGTH, 0, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_IO_SEND_CLOCK_FACTOR, 0L, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_ISO_TCA_VALID, 0L, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_SYNC_DOMAIN_UUID, string.Empty, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_RES_SYNC_CYCLIC_RATIO, s_ResSyncCyclicRatioDefault, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_IRT_MRPD_DIAGNOSIS, false, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_IRT_SYNCDOMAIN_EXPERT_MODE, false, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_IRT_SYNCDOMAIN_FFW, false, null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_IRT_BANDWIDTH_LEVEL, (byte)0, null);

      // PNPlanner Input Parameters
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_PNPLANNER_MIN_INTER_LSDU_GAP, "1120", null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_PNPLANNER_BYTE_LENGTH_FACTOR, "80", null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_PNPLANNER_START_ALIGNED_BORDER, "true", null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_PNPLANNER_ADDITIONAL_LINK_DELAY, "1000", null);
      PCLObject.AttributeAccess.AddAnyAttribute(AttributeNames.PN_PNPLANNER_MAX_FRAME_LENGTH, 1440u, null);
    }

    #endregion
  }
}
