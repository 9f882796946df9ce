namespace PnConfigLib.HWCNBL.Constants
{
   /// <summary>
   /// Holds name of the consistency constants.
   /// </summary>
   internal static class ConsistencyConstants
   {
      /* GlobalErrors */
      internal const string NodeIpRouterOtherThanIpAddress = "NodeIpRouterOtherThanIpAddress";
      /// <summary>
      /// Each value here is a lookup key for an error or warning text. Apart from the entry that
      /// carries an extra underscore, every value repeats its constant name letter for letter. A
      /// value must stay identical to the key in the text table, so renaming a constant is harmless
      /// but editing its string breaks the lookup.
      /// </summary>
      internal const string IPAddressRestrictedSubnet = "IPAddressRestrictedSubnet";
      internal const string IPUnrestrictedSubnetMaskNotSupported = "IPUnrestrictedSubnetMaskNotSupported";
      internal const string IPMultipleAddress = "IPMultipleAddress";
      /// <summary>
      /// The value is spelled exactly as the constant name, including the lower-case "address".
      /// Keep both together so the text lookup still finds this key.
      /// </summary>
      internal const string IPTooLongaddress = "IPTooLongaddress";
      internal const string IPBroadcastAddress = "IPBroadcastAddress";
      internal const string IPDefaultRouteAddress = "IPDefaultRouteAddress";
      internal const string IPEmptyAddress = "IPEmptyAddress";
      internal const string IPHostAddressNull = "IPHostAddressNull";
      internal const string IPLoopbackAddress = "IPLoopbackAddress";
      internal const string IPWrongAddress = "IPWrongAddress";
      internal const string IPRouterAddressClassInvalid = "IPRouterAddressClassInvalid";
      internal const string IPRouterAddressTooLong = "IPRouterAddressTooLong";
      internal const string IPRouterBroadcastAddress = "IPRouterBroadcastAddress";
      internal const string IPRouterDefaultRouteAddress = "IPRouterDefaultRouteAddress";
      internal const string IPRouterEmptyAddress = "IPRouterEmptyAddress";
      internal const string IPRouterWrongAddress = "IPRouterWrongAddress";
      internal const string IPRouterLoopbackAddress = "IPRouterLoopbackAddress";
      /// <summary>
      /// This is one of the few keys in this block that carries an "ErrorIE_" prefix. The prefix is
      /// part of the key and must be kept.
      /// </summary>
      internal const string ErrorIE_IPRouteAddressDifferent = "ErrorIE_IPRouteAddressDifferent";
      /// <summary>
      /// The "XML_" prefix is part of the key itself and is not added at lookup time.
      /// </summary>
      internal const string XML_WrongDefaultRouterSettingInIOD = "XML_WrongDefaultRouterSettingInIOD";
      /// <summary>
      /// The "XML_" prefix is part of the key itself and is not added at lookup time.
      /// </summary>
      internal const string XML_DefaultIOSystemForMultipleIOC = "XML_DefaultIOSystemForMultipleIOC";
      internal const string IPAddressDifferentSubnet = "IPAddressDifferentSubnet";
      internal const string IPWrongSubnetMask = "IPWrongSubnetMask";
      internal const string RouterIpDifferentFromIeIp = "RouterIpDifferentFromIeIp";
      internal const string SubnetMaskDifferenceInIOSystem = "SubnetMaskDifferenceInIOSystem";
      internal const string ErrorTooManySubmodules = "ErrorTooManySubmodules";
      internal const string AllPortsDeactivated = "AllPortsDeactivated";
      internal const string CalculatedBandwidthExceededMaximum = "CalculatedBandwidthExceededMaximum";
      internal const string CalculatedTotalBandwidthExceededMaximum = "CalculatedTotalBandwidthExceededMaximum";
      internal const string DeviceExchangeWithoutMMC = "DeviceExchangeWithoutMMC";
      internal const string DifferentSlotModels = "DifferentSlotModels";
      internal const string FastStartupDeviceWithoutIOSystem = "FastStartupDeviceWithoutIOSystem";
      internal const string NoCommonStartupFound = "NoCommonStartupFound";
      internal const string FastStartupMaxCountExceeded = "FastStartupMaxCountExceeded";
      internal const string IDeviceSendclockNotValid = "IDeviceSendclockNotValid";
      internal const string InputGrossFrameLengthExceeded = "InputGrossFrameLengthExceeded";
      internal const string InputNetFrameLengthExceeded = "InputNetFrameLengthExceeded";
      internal const string InterconnectedPortDeactivated = "InterconnectedPortDeactivated";
      internal const string PortDeactivationNotValid = "PortDeactivationNotValid";
      internal const string InterfaceSubmodulePortsDeactivated = "InterfaceSubmodulePortsDeactivated";
      internal const string InvalidIOSystemNumber = "InvalidIOSystemNumber";
      internal const string InvalidWatchdogFactor = "InvalidWatchdogFactor";
      internal const string IoAddressScheduleIsNotPossible = "IoAddressScheduleIsNotPossible";
      internal const string IOControllerDoesNotSupportIODevice = "IOControllerDoesNotSupportIODevice";
      internal const string IoSystemPnIpConfigIPAddressViaOtherPath = "IoSystemPnIpConfigIPAddressViaOtherPath";
      internal const string MaxStationNumberExceeded = "MaxStationNumberExceeded";
      internal const string MaxWatchdog = "MaxWatchdog";
      internal const string ModuleWithoutSubmodule = "ModuleWithoutSubmodule";
      internal const string NodeIeNoProtocol = "NodeIeNoProtocol";
      internal const string NodePnNoSInvalid = "NodePnNoSInvalid";
      internal const string NodePnNoSNotUnique = "NodePnNoSNotUnique";
      internal const string NoSActiveButIPSuiteNotActive = "NoSActiveButIPSuiteNotActive";
      internal const string NoUpdateTime = "NoUpdateTime";
      internal const string OutputGrossFrameLengthExceeded = "OutputGrossFrameLengthExceeded";
      internal const string OutputNetFrameLengthExceeded = "OutputNetFrameLengthExceeded";
      /// <summary>
      /// This key and the next one form an error and warning pair for the same condition. Both
      /// values must stay distinct, because each one selects its own text.
      /// </summary>
      internal const string PNDriverPrioStartupNotAllowedError = "PNDriverPrioStartupNotAllowedError";
      /// <summary>
      /// This is the warning counterpart of the key above. It only differs from it by the "Warning"
      /// suffix.
      /// </summary>
      internal const string PNDriverPrioStartupNotAllowedWarning = "PNDriverPrioStartupNotAllowedWarning";
      internal const string PortDifferentAutoNegotiation = "PortDifferentAutoNegotiation";
      internal const string PortMauNotSetOrAutonegotiationActivated = "PortMauNotSetOrAutonegotiationActivated";
      internal const string PortMediumDifferent = "PortMediumDifferent";
      /// <summary>
      /// This key has a warning variant two lines below. The two must stay distinct keys, because
      /// each one selects its own text.
      /// </summary>
      internal const string PortTransferRateIsDifferent = "PortTransferRateIsDifferent";
      internal const string PortTransferRateNotSupported = "PortTransferRateNotSupported";
      /// <summary>
      /// This is the warning counterpart of PortTransferRateIsDifferent.
      /// </summary>
      internal const string PortTransferRateIsDifferentWarning = "PortTransferRateIsDifferentWarning";
      internal const string PortWrongValueForAutoNegotiation = "PortWrongValueForAutoNegotiation";
      internal const string SendclockNotValid = "SendclockNotValid";
      /// <summary>
      /// The "Msg_" prefix is part of the key and differs from the neighbouring keys, so keep it in
      /// the value.
      /// </summary>
      internal const string Msg_NoPortForInterface = "Msg_NoPortForInterface";
      internal const string SyncDomainEmptyName = "SyncDomainEmptyName";
      internal const string SyncDomainNameTooLong = "SyncDomainNameTooLong";
      internal const string SyncDomainNameNotUnique = "SyncDomainNameNotUnique";
      internal const string TotalGrossFrameLengthExceeded = "TotalGrossFrameLengthExceeded";
      internal const string TotalNetFrameLengthExceeded = "TotalNetFrameLengthExceeded";
      internal const string UpdateTimeNotApplicable = "UpdateTimeNotApplicable";
      /// <summary>
      /// This key and the next one describe the same duplication. The second one adds the case
      /// where no free position is available, so each needs its own text.
      /// </summary>
      internal const string StationNumberDuplication = "StationNumberDuplication";
      internal const string StationNumberDuplicationAndNotAvailablePosition = "StationNumberDuplicationAndNotAvailablePosition";
      internal const string StationNumberDownLimit = "StationNumberDownLimit";
      internal const string IoDNotAssignedToController = "IoDNotAssignedToController";
      internal const string IOAddressDataExceeded = "IOAddressDataExceeded";
      internal const string XML_PortWithGivenSubslotNumberDoesNotExist = "XML_PortWithGivenSubslotNumberDoesNotExist";

      /* Task 2704, new in V2.5 */
      internal const string XML_NotValid = "XML_NotValid";
      /// <summary>
      /// The "XML_" keys in this block belong to checks on the XML input files. The prefix is only
      /// a naming convention inside the value and carries no behaviour here.
      /// </summary>
      internal const string XML_NonExistingInterfaceRefIDInTopology = "XML_NonExistingInterfaceRefIDInTopology";
      internal const string XML_UnmatchedInterfaceRefIDInTopology = "XML_UnmatchedInterfaceRefIDInTopology";
      internal const string XML_ModuleIdUsedMoreThanOnce = "XML_ModuleIdUsedMoreThanOnce";
      internal const string XML_NonExistingDeviceRefIDInTopology = "XML_NonExistingDeviceRefIDInTopology";
      internal const string XML_NoPartnerPortAndItIsNotSetByUserProgram = "XML_NoPartnerPortAndItIsNotSetByUserProgram";
      internal const string XML_GSDMLPathUniqueness = "XML_GSDMLPathUniqueness";
      internal const string XML_SlotIsNotAvailableForRemovingModule = "XML_SlotIsNotAvailableForRemovingModule";

      // irt, sendclock in V3.0
      internal const string XML_SubModuleRefIDWithoutSubModuleUnderSharedDevice = "XML_SubModuleRefIDWithoutSubModuleUnderSharedDevice";
      /// <summary>
      /// This key and the shared-device key above are separate keys for the same missing-submodule
      /// condition. They are kept apart because they differ only in the parent element.
      /// </summary>
      internal const string XML_SubModuleRefIDWithoutSubModuleUnderIsochronousModule = "XML_SubModuleRefIDWithoutSubModuleUnderIsochronousModule";
      internal const string XML_SubmoduleIdUsedMoreThanOnce = "XML_SubmoduleIdUsedMoreThanOnce";
      /// <summary>
      /// This key and the next one mirror the two submodule keys above, but at module level.
      /// </summary>
      internal const string XML_ModuleRefIDWithoutModuleUnderIsochronousModule = "XML_ModuleRefIDWithoutModuleUnderIsochronousModule";
      internal const string XML_ModuleRefIDWithoutModuleUnderSharedDevice = "XML_ModuleRefIDWithoutModuleUnderSharedDevice";

      // task 2695 - sync domain validation in V3.0
      internal const string XML_SendClockNotSet = "XML_SendClockNotSet";
      /// <summary>
      /// This key and the following sync-domain keys all share the "XML_SendClock" prefix. Each
      /// value is still a separate lookup key.
      /// </summary>
      internal const string XML_SendClockMustBeUnderSyncDomain = "XML_SendClockMustBeUnderSyncDomain";
      internal const string XML_SendClockOfRtDeviceWrongLocation = "XML_SendClockOfRtDeviceWrongLocation";
      internal const string XML_SendClockAlreadySetInDevice = "XML_SendClockAlreadySetInDevice";
      internal const string XML_SendClockRtAndIrtInSameSyncDomain = "XML_SendClockRtAndIrtInSameSyncDomain";
      internal const string XML_TypeOfIOAddressNotExist = "XML_TypeOfIOAddressNotExist";
      internal const string XML_InvalidCentralDevicePortCount = "XML_InvalidCentralDevicePortCount";
      internal const string XML_AddressTailoringActivatedButNotSupported = "XML_AddressTailoringActivatedButNotSupported";
      internal const string XML_IpSetDirectlyAtTheDeviceNotSupported = "XML_IpSetDirectlyAtTheDeviceNotSupported";
      /// <summary>
      /// From this line on, the keys in this block drop the "XML_" prefix, even though they sit in
      /// the same group.
      /// </summary>
      internal const string SendclockNotApplicable = "SendclockNotApplicable";
      internal const string ControllerNotSynchronized = "ControllerNotSynchronized";
      internal const string NoSViaOtherPathActiveWithIRTTop = "NoSViaOtherPathActiveWithIRTTop";
      internal const string MaxNoIrFrameDataExceeded = "MaxNoIrFrameDataExceeded";
      internal const string PortIrtLineLengthNotSpecified = "PortIrtLineLengthNotSpecified";
      internal const string PortMayNotBeBoundaryError = "PortMayNotBeBoundaryError";
      internal const string SyncDomainSyncMasterCount = "SyncDomainSyncMasterCount";
      internal const string SyncDomainSyncMasterIsNotComprised = "SyncDomainSyncMasterIsNotComprised";
      internal const string SyncDomainSecondarySyncMasterCount = "SyncDomainSecondarySyncMasterCount";
      internal const string SyncDomainNoCommonStartupMode = "SyncDomainNoCommonStartupMode";
      internal const string SyncMasterInvalidDistance = "SyncMasterInvalidDistance";
      internal const string SyncDomainBwLevelExceeded = "SyncDomainBwLevelExceeded";
      /// <summary>
      /// "SC" is kept exactly as written in the key.
      /// </summary>
      internal const string IncorrectReductionRatioWithSmallSC = "IncorrectReductionRatioWithSmallSC";
      internal const string SyncDomainMaxRedBwExceeded = "SyncDomainMaxRedBwExceeded";
      internal const string MaxRangeIRFrameIDOutOfRange = "MaxRangeIRFrameIDOutOfRange";
      internal const string SendclockInvalidInSyncDomain = "SendclockInvalidInSyncDomain";
      internal const string SyncDomainSmallSendClocksNotSupported = "SyncDomainSmallSendClocksNotSupported";
      internal const string SignalDelayTimeLessThanMinValue = "SignalDelayTimeLessThanMinValue";
      internal const string SignalDelayTimeMoreThanMaxValue = "SignalDelayTimeMoreThanMaxValue";
      internal const string SyncDomainNoRtcyFragModeWithRtcyDeviceExists = "SyncDomainNoRtcyFragModeWithRtcyDeviceExists";
      internal const string SyncDomainNoSyncMaster = "SyncDomainNoSyncMaster";
      internal const string SyncDomainNoSecSyncMasterWithIrtFlex = "SyncDomainNoSecSyncMasterWithIrtFlex";
      internal const string SyncDomainOnePortFragModeWithMultiplePortsActive = "SyncDomainOnePortFragModeWithMultiplePortsActive";
      internal const string ValidationExpertModeSupportedBwLevel = "ValidationExpertModeSupportedBwLevel";
      internal const string ValidationExpertModeSupportedSC = "ValidationExpertModeSupportedSC";
      /// <summary>
      /// This value mixes underscores and camel case. It must be kept exactly as written, because
      /// the lookup compares the whole string.
      /// </summary>
      internal const string MixedOperation_IRTTop_IRTFlex_at_SyncDomain = "MixedOperation_IRTTop_IRTFlex_at_SyncDomain";
      internal const string SyncDomainResBandwidthExceeded = "SyncDomainResBandwidthExceeded";
      /// <summary>
      /// Underscores are part of this key's value, so keep them as written.
      /// </summary>
      internal const string Irt_With_Deactivated_Port = "Irt_With_Deactivated_Port";
      internal const string SyncDomainNoConnection = "SyncDomainNoConnection";
      internal const string SyncDomainNotAllowedPortInterconnection = "SyncDomainNotAllowedPortInterconnection";

      /* planner */
      internal const string PnPlannerMultipleIslands = "PnPlannerMultipleIslands";
      // TAB error
      internal const string PnPlannerToolChangerError = "PnPlannerToolChangerError";

      // task 2708 - 2710
      // submodule count, data length of Controller
      /// <summary>
      /// [GCF]Maximum number of submodules (boundary and range check): ___ supports maximally ___ submodules per ___.
      /// </summary>
      internal const string ControllerErrorMaxSubmoduleCount = "ControllerErrorMaxSubmoduleCount";

      /// <summary>
      /// [GCF]Maximum I/O data length per station (boundary and range check): ___ supports a maximum of {0} bytes for data per {1} in total, independent of the number of submodules.
      /// </summary>
      internal const string ControllerErrorMaxSubmoduleDataLength = "ControllerErrorMaxSubmoduleDataLength";
      /// <summary>
      /// Maximum number of connecteded devices that supports the controller;____ supports maximally and per ____.
      /// </summary>
      internal const string PNCONTROLLER_ERROR_MAX_DEVICES = "PNCONTROLLER_ERROR_MAX_DEVICES";
      /// <summary>
      /// [GCF]SyncSlaves at Isochronous Opeation (boundary and range check): ___ supports a maximum of ___ SyncSlaves at Isochronous Operation.
      /// </summary>
      internal const string Max_SyncSlaveNumber_Overstepped = "Max_SyncSlaveNumber_Overstepped";

      #region LSF Device support for PcsNet ES V9.2
      /// <summary>
      /// This region groups keys that were added together. The region markers do not affect the
      /// values.
      /// </summary>
      internal const string ExpertModeRequiredForFastForwarding = "ExpertModeRequiredForFastForwarding";
      internal const string FastForwardingWithIpv6NotSupported = "FastForwardingWithIpv6NotSupported";
      internal const string DelayTimeOutOfRange = "DelayTimeOutOfRange";
      internal const string InputPipSizeAgainstController = "InputPipSizeAgainstController";
      internal const string OutputPipSizeAgainstController = "OutputPipSizeAgainstController";
      internal const string TdcAgainstTdcminCheck = "TdcAgainstTdcminCheck";
      internal const string IsoCacfNotValid = "IsoCacfNotValid";
      internal const string ObControllerAppCycleTooHigh = "ObControllerAppCycleTooHigh";
      internal const string IsochronPIPRequiresIsochronSubmodule = "IsochronPIPRequiresIsochronSubmodule";
      #endregion

      /////////////////////////////////////////////////////////////////////////////
      //Begin: TASK 2712 - Error messages of isochronous task validation specified 
      //in FS_ISO_Station_levelCheck_v1.0.10
      internal const string UpdateTimeNotEqualSendClock = "UpdateTimeNotEqualSendClock";
      /// <summary>
      /// This key and the next keys cover the isochronous station-level checks.
      /// </summary>
      internal const string TiToCannotBeCalculated = "TiToCannotBeCalculated";
      internal const string ValidationErrorTiNotMultiplesOfRaster = "ValidationErrorTiNotMultiplesOfRaster";
      internal const string ValidationErrorToNotMultiplesOfRaster = "ValidationErrorToNotMultiplesOfRaster";
      internal const string ValidationErrorInvalidTi = "ValidationErrorInvalidTi";
      internal const string ValidationErrorInvalidTo = "ValidationErrorInvalidTo";
      internal const string TiToGreaterThanAppCycle = "TiToGreaterThanAppCycle";
      // Requirement ID is not defined
      internal const string DEVICE_ISOCHRONOUS_MODE_ACTIVATED_IRT_NOT_SET = "DEVICE_ISOCHRONOUS_MODE_ACTIVATED_IRT_NOT_SET";
      internal const string IsoCouplingNotSupported = "IsoCouplingNotSupported";
      //Requirement ID is not defined
      internal const string ISOCHRONOUS_REQUIRED_AT_SUBMODUL = "ISOCHRONOUS_REQUIRED_AT_SUBMODUL";
      /// <summary>
      /// This key and the next one use an underscore after "SharedDevice".
      /// SharedDeviceIsoNotPossibleWithSharedIF further down has no underscore, so the two are
      /// different keys.
      /// </summary>
      internal const string SharedDevice_IsoNotPossibleWithSharedModule = "SharedDevice_IsoNotPossibleWithSharedModule";
      /// <summary>
      /// This key is distinct from SharedDeviceIsoNotPossibleWithSharedIF further down, because the
      /// values differ by the underscore.
      /// </summary>
      internal const string SharedDevice_IsoModuleNotPossibleWithSharedIF = "SharedDevice_IsoModuleNotPossibleWithSharedIF";
      //Requirement ID is not defined
      internal const string ISOCHRONOUS_DISABLED_AT_INTERFACE = "ISOCHRONOUS_DISABLED_AT_INTERFACE";
      //Requirement ID is not defined
      internal const string ISOCHRONOUS_SUBMODUL_NOT_EXISTS_AT_ISOCHRONOUS_DEVICE = "ISOCHRONOUS_SUBMODUL_NOT_EXISTS_AT_ISOCHRONOUS_DEVICE";
      /// <summary>
      /// "OB6x" is part of the key and is kept as written.
      /// </summary>
      internal const string Clocksync_IOSystemIsNotAssignedToOB6x = "Clocksync_IOSystemIsNotAssignedToOB6x";

      //Isochronous PIP (2184562/2727468, V6.0 SP2)
      internal const string IsochronPIPHasModulesFromDifferentMastersystems = "IsochronPIPHasModulesFromDifferentMastersystems";

      /* create new OMC controller topology, the historicity of the topology, V10.0 SP2 UC3.0 */
      internal const string ControllerErrorMaxIAddressWithinAString = "ControllerErrorMaxIAddressWithinAString";
      /// <summary>
      /// This key is the output counterpart of the input key above. The two differ only in "I"
      /// versus "O".
      /// </summary>
      internal const string ControllerErrorMaxOAddressWithinAString = "ControllerErrorMaxOAddressWithinAString";
      // V10.0 - Multicast Peer
      internal const string XML_InvalidSyncRole = "XML_InvalidSyncRole";
      /// <summary>
      /// Several unrelated XML checks share this group. Each value is still an independent key.
      /// </summary>
      internal const string XML_GSDMLExistence = "XML_GSDMLExistence";
      internal const string XML_InvalidNamePort = "XML_InvalidNamePort";
      internal const string XML_InvalidNameIpFormat = "XML_InvalidNameIpFormat";
      internal const string XML_EndOfTopologyDiscoveryIsNotValid = "XML_EndOfTopologyDiscoveryIsNotValid";
      internal const string XML_EndOfDetectionOfAccessibleDevicesIsNotValid = "XML_EndOfDetectionOfAccessibleDevicesIsNotValid";
      internal const string XML_EndOfTheSyncDomainIsNotValid = "XML_EndOfTheSyncDomainIsNotValid";
      internal const string XML_PortBoundariesSetForNonPDEVInterface = "XML_PortBoundariesSetForNonPDEVInterface";
      internal const string XML_InvalidPortSettingsForDeactivatedPort = "XML_InvalidPortSettingsForDeactivatedPort";
      /// <summary>
      /// The key text carries an underscore before "InterfaceOptions" that the constant name lacks.
      /// Lookups go by the string value, not by the identifier, so keep this value exactly as it is
      /// even if the name is changed.
      /// </summary>
      internal const string XML_ParameterizationDisallowedInterfaceOptions = "XML_ParameterizationDisallowed_InterfaceOptions";
      internal const string XML_InterfaceNotSupported_InterfaceOptions = "XML_InterfaceNotSupported_InterfaceOptions";
      internal const string XML_InterfaceNotSupported_SyncRole = "XML_InterfaceNotSupported_SyncRole";
      internal const string XML_InterfaceNotSupported_MediaRedundancy = "XML_InterfaceNotSupported_MediaRedundancy";
      internal const string XML_ParameterizationDisallowed_SyncRole = "XML_ParameterizationDisallowed_SyncRole";
      internal const string XML_SharedDeviceWrongSyncRole = "XML_SharedDeviceWrongSyncRole";
      internal const string XML_PDEVOwnerNotExistButSyncRoleDefined = "XML_PDEVOwnerNotExistButSyncRoleDefined";
      internal const string XML_ParameterizationDisallowed_MediaRedundancy = "XML_ParameterizationDisallowed_MediaRedundancy";
      /* New in V11.0 */
      internal const string XML_ParameterRecordDataRefIDNotExist = "XML_ParameterRecordDataRefIDNotExist";
      /// <summary>
      /// The note after this line is part of the source and has no effect on the value.
      /// </summary>
      internal const string XML_IoIpConfigMode = "XML_IoIpConfigMode"; // V12 IOT
      /// <summary>
      /// This key is separate from the RefID-without-subnet keys below.
      /// </summary>
      internal const string XML_WithoutSubnet = "XML_WithoutSubnet";
      internal const string XML_EmptyProject = "XML_EmptyProject"; // V13

      /* XML_SyncDomainRefIDWithoutSubnet, XML_IOSystemRefIDWithoutSubnet in V9.0.1. */
      internal const string XML_SyncDomainRefIDWithoutSubnet = "XML_SyncDomainRefIDWithoutSubnet";
      // new in V15
      internal const string XML_SyncDomainOfPDEV = "XML_SyncDomainOfPDEV";
      /// <summary>
      /// This key matches XML_SyncDomainRefIDWithoutSubnet above for IO systems. The two stay
      /// separate keys.
      /// </summary>
      internal const string XML_IOSystemRefIDWithoutSubnet = "XML_IOSystemRefIDWithoutSubnet";

      /* new error messages for validation of GSDML XML (software restriction V8.1 (AP01381093), latest compared to V11.0) */
      /// <summary>
      /// Null or empty string attribaute in the configuration XML file.
      /// </summary>
      internal const string XML_NullOrEmptyConfigXML = "XML_NullOrEmptyConfigXML";
      /// <summary>
      /// Noe exist of the configuration XML file in the specified path.
      /// </summary>
      internal const string XML_NotExistConfigXML = "XML_NotExistConfigXML";
      /// <summary>
      /// Noe exist of the topology XML file in the specified path.
      /// </summary>
      internal const string XML_NotExistTopologyXML = "XML_NotExistTopologyXML";
      /// <summary>
      /// Null of empty list of nodes XML file.
      /// </summary>
      internal const string XML_NullOrEmptyListOfNodesXML = "XML_NullOrEmptyListOfNodesXML";
      /// <summary>
      /// Number of ports of device exceeded.
      /// </summary>
      internal const string XML_NumberOfPortsExceeded = "XML_NumberOfPortsExceeded";
      /// <summary>
      /// Noe exist of the list of nodes XML file in the specified path.
      /// </summary>
      internal const string XML_NotExistListOfNodesXML = "XML_NotExistListOfNodesXML";
      /// <summary>
      /// Validation of the XML file is failed.
      /// </summary>
      internal const string XSD_ValidationError = "XSD_ValidationError";
      /// <summary>
      /// Namespace of the XML file is not supported.
      /// </summary>
      internal const string XSD_NamespaceNotValid = "XSD_NamespaceNotValid";
      /// <summary>
      /// Incorrect GSD reference ID in device node of the XML file.
      /// </summary>
      internal const string XML_IncorrectGSDRefIDDevice = "XML_IncorrectGSDRefIDDevice";
      /// <summary>
      /// Incorrect GSD reference ID in port node of the XML file.
      /// </summary>
      internal const string XML_IncorrectGSDRefIDPort = "XML_IncorrectGSDRefIDPort";
      /// <summary>
      /// Incorrect GSD reference ID in module node of the XML file.
      /// </summary>
      internal const string XML_IncorrectGSDRefIDModule = "XML_IncorrectGSDRefIDModule";
      /// <summary>
      /// Incorrect GSD reference ID in submodule node of the XML file.
      /// </summary>
      internal const string XML_IncorrectGSDRefIDSubmodule = "XML_IncorrectGSDRefIDSubmodule";
      /// <summary>
      /// Incorrect list of nodes reference ID in config XML
      /// </summary>
      internal const string XML_IncorrectListOfNodesRefIDInConfig = "XML_IncorrectListOfNodesRefIDInConfig";
      /// <summary>
      /// Incorrect topology reference ID in config XML
      /// </summary>
      internal const string XML_IncorrectTopologyRefIDInConfig = "XML_IncorrectTopologyRefIDInConfig";
      /// <summary>
      /// TopologyRefID without topology
      /// </summary>
      internal const string XML_TopologyRefIDWithoutTopology = "XML_TopologyRefIDWithoutTopology";
      /// <summary>
      /// DeviceRefID  without central device
      /// </summary>
      internal const string XML_DeviceRefIDWithoutCentralDevice = "XML_DeviceRefIDWithoutCentralDevice";

      // new in V8.1
      /// <summary>
      /// The InterfaceRefID in the topology XML file have does not mach with the InterfaceRefID of the the central device.
      /// </summary>
      internal const string XML_UnmatchedInterfaceRefIDForCentralDevice = "XML_UnmatchedInterfaceRefIDForCentralDevice";
      /// <summary>
      /// IO-Controller dose not connected to subnet (neither IO-System nor SyncDomain) in XML configuration file.
      /// </summary>
      internal const string XML_IOCNotConnectedToSubnetButToIOSystemAndSyncDomain = "XML_IOCNotConnectedToSubnetButToIOSystemAndSyncDomain";

      /* new error codes for validation of XML (software restriction V9.1 (AP01381093), latest compared to V11.0) */
      /// <summary>
      /// IO-Controller dose not connected to subnet but to IO-System in XML configuration file.
      /// </summary>
      internal const string XML_IOCNotConnectedToSubnetButToIOSystem = "XML_IOCNotConnectedToSubnetButToIOSystem";
      /// <summary>
      /// IO-Controller dose not connected to subnet but to SyncDomain in XML configuration file.
      /// </summary>
      internal const string XML_IOCNotConnectedToSubnetButToSyncDomain = "XML_IOCNotConnectedToSubnetButToSyncDomain";
      /// <summary>
      /// Subnet for IO-Controller can not be found in XML configuration file.
      /// </summary>
      internal const string XML_SubnetNotFounfForIOC = "XML_SubnetNotFounfForIOC";
      /// <summary>
      /// IOSystem can not be found for IO-Controller in XML configuration file.
      /// </summary>
      internal const string XML_IoSystemNotFounfForIOC = "XML_IoSystemNotFounfForIOC";
      /// <summary>
      /// IO-System does not support multiple controllers.
      /// </summary>
      internal const string XML_MultipleIOControllersInIOSystem = "XML_MultipleIOControllersInIOSystem";
      /// <summary>
      /// Specified SyncDomain cannot be found in XML configuration file.
      /// </summary>
      internal const string XML_SpecifiedSyncDomainNotFound = "XML_SpecifiedSyncDomainNotFound";
      /// <summary>
      /// SyncDomain for IO-Controller can not be found in XML configuration file.
      /// </summary>
      internal const string XML_SyncDomainNotFounfForIOC = "XML_SyncDomainNotFounfForIOC";
      /// <summary>
      /// Means no IO-Device is Used in Configuration
      /// </summary>
      internal const string XML_DeviceRefIDWithoutDecentralDevice = "XML_DeviceRefIDWithoutDecentralDevice";

      /// <summary>
      /// This is the decentral counterpart of XML_UnmatchedInterfaceRefIDForCentralDevice.
      /// </summary>
      internal const string XML_UnmatchedInterfaceRefIDForDecentralDevice = "XML_UnmatchedInterfaceRefIDForDecentralDevice";


      /* new error codes for validation of XML (software restriction V9.1 (AP01381093), latest compared to V11.0) */
      /// <summary>
      /// Index reference of the parameter record data not exist in the GSDML XML.
      /// </summary>
      internal const string XML_ParameterRecordDataIndexNotExist = "XML_ParameterRecordDataIndexNotExist";
      /// <summary>
      /// Parameter record data items already exist with the specified index in XML configuration file.
      /// </summary>
      internal const string XML_ParameterRecordDataItemIndexNotUnique = "XML_ParameterRecordDataItemIndexNotUnique";
      /// <summary>
      /// Parameter record data value is not allowed for the specified type in XML configuration file.
      /// </summary>
      internal const string XML_ParameterRecordDataNotAllowedValue = "XML_ParameterRecordDataNotAllowedValue";
      /// <summary>
      /// Specified parameter record data length is out of limit.
      /// Allowed range for parameter record data length is [1...64].
      /// Channel diagnosis record data is [...63].
      /// </summary>
      internal const string XML_ParameterRecordLengthIsOutOfLimit = "XML_ParameterRecordLengthIsOutOfLimit";
      /// <summary>
      /// IO-Device dose not connected to subnet (neither IO-System nor SyncDomain) in XML configuration file.
      /// </summary>
      internal const string XML_IODNotConnectedToSubnetButToIOSystemAndSyncDomain = "XML_IODNotConnectedToSubnetButToIOSystemAndSyncDomain";
      /// <summary>
      /// IO-Device dose not connected to subnet but to IO-System in XML configuration file.
      /// </summary>
      internal const string XML_IODNotConnectedToSubnetButToIOSystem = "XML_IODNotConnectedToSubnetButToIOSystem";
      /// <summary>
      /// IO-Device dose not connected to subnet but to SyncDomain in XML configuration file.
      /// </summary>
      internal const string XML_IODNotConnectedToSubnetButToSyncDomain = "XML_IODNotConnectedToSubnetButToSyncDomain";
      /// <summary>
      /// Subnet for IO-Device can not be found in XML configuration file.
      /// </summary>
      internal const string XML_SubnetNotFounfForIOD = "XML_SubnetNotFounfForIOD";
      /// <summary>
      /// IOSystem can not be found for IO-Device in XML configuration file.
      /// </summary>
      internal const string XML_IoSystemNotFounfForIOD = "XML_IoSystemNotFounfForIOD";
      /// <summary>
      /// SyncDomain can not be found for IO-Device in XML configuration file.
      /// </summary>
      internal const string XML_SyncDomainNotFounfForIOD = "XML_SyncDomainNotFounfForIOD";
      /// <summary>
      /// Number of IO system is bigger than maximum number for the IO controller in XML configuration file.
      /// </summary>
      internal const string XML_MaxIOSystemNumber = "XML_MaxIOSystemNumber";
      /// <summary>
      /// There is no controllder for the IO system in XML configuration file.
      /// </summary>
      internal const string XML_IoSystemWithoutIOC = "XML_IoSystemWithoutIOC";
      /// <summary>
      /// More than one IO systems have the same number in XML configuration file.
      /// </summary>
      internal const string XML_MultipleUseOfIOSystemNumber = "XML_MultipleUseOfIOSystemNumber";


      /* new error codes for validation of topology XML (software restriction V9.1 (AP01381093), latest compared to V11.0) */
      /// <summary>
      /// IRT project without topology in topology XML file.
      /// </summary>
      internal const string XML_IRTProjectWithoutTopology = "XML_IRTProjectWithoutTopology";
      /// <summary>
      /// List of nodes reference ID does not mach in topology XML file.
      /// </summary>
      internal const string XML_IncorrectListOfNodesRefIDInTopology = "XML_IncorrectListOfNodesRefIDInTopology";
      /// <summary>
      /// The InterfaceRefID in the topology XML file is not valid interface of the device.
      /// </summary>
      internal const string XML_IncorrectInterfaceRefID = "XML_IncorrectInterfaceRefID";

      /* new error messages for validation of XML (software restriction V8.1 (AP01381093), latest compared to V11.0) */
      /// <summary>
      /// Module with the specified moduleIdentNumber is not able to plug to the device.
      /// </summary>
      internal const string XML_ModuleIsNotPluggableForDevice = "XML_ModuleIsNotPluggableForDevice";
      /// <summary>
      /// Slot number is used by more than one module in XML configuration file.
      /// </summary>
      internal const string XML_SlotNumberIsUsedByMoreThanOneModule = "XML_SlotNumberIsUsedByMoreThanOneModule";
      /// <summary>
      /// Specified slot is not available for module.
      /// </summary>
      internal const string XML_SlotIsNotAvailableForModule = "XML_SlotIsNotAvailableForModule";
      /// <summary>
      /// Shortage of IO address data capacity of the module in configuration XML file.
      /// </summary>
      internal const string XML_CollisionInIOAddress = "XML_CollisionInIOAddress";
      /// <summary>
      /// Value of the iOAdress out of range in configuration XML file.
      /// </summary>
      internal const string XML_IOAddressRangeExceeded = "XML_IOAddressRangeExceeded";
      /// <summary>
      /// IOAdresses not exist for the module in configuration XML file.
      /// </summary>
      internal const string XML_IOAddressTypeConsistency = "XML_IOAddressTypeConsistency";
      /// <summary>
      /// Not IO address typed modulein configuration XML file.
      /// </summary>
      internal const string XML_NotIOAddressTypedModule = "XML_NotIOAddressTypedModule";
      /// <summary>
      /// The moduleReferenceRefID has no corresponding module definition in the XML file.
      /// Message Parameters: DeviceReferenceRefID of the device and slot number of the module.
      /// </summary>
      internal const string XML_IOModuleNotExist = "XML_IOModuleNotExist";
      /// <summary>
      /// IO address list of VirtualSubmodule not exist for the module in configuration XML file.
      /// </summary>
      internal const string XML_IOAddressOfVsmNotExist = "XML_IOAddressOfVsmNotExist";
      /// <summary>
      /// Definition of virtual submodule have iOAddress list for both incoming and outgoing addresses in configuration XML file.
      /// </summary>
      internal const string XML_VsmIOAddressesDefinedTwice = "XML_VsmIOAddressesDefinedTwice";
      /// <summary>
      /// More than one virtual submodule definition have iOAddress list in configuration XML file.
      /// </summary>
      internal const string XML_IOAddressesDefinitionOfMultipleVsm = "XML_IOAddressesDefinitionOfMultipleVsm";
      /// <summary>
      /// The submoduleReferenceRefID has no corresponding submodule definition in the XML file.
      /// Message Parameters: DeviceReferenceRefID of the device, the slot number of the module and the subslot number of the submodule.
      /// </summary>
      internal const string XML_SubslotIsNotAvailableForModule = "XML_SubslotIsNotAvailableForModule";
      /// <summary>
      /// Wrong subslot number for virtual submodule.
      /// </summary>
      internal const string XML_WrongSubslotNumberForVsm = "XML_WrongSubslotNumberForVsm";
      /// <summary>
      /// The subslot number is used by more than one submodule in configuration XML file.
      /// </summary>
      internal const string XML_SubslotNumberIsUsedByMoreThanOneModule = "XML_SubslotNumberIsUsedByMoreThanOneModule";

      /* new error codes for validation of topology XML (software restriction V8.1 (AP01381093), latest compared to V11.0) */
      /// <summary>
      /// Port is used more than once in topology XML file.
      /// </summary>
      internal const string XML_PortIsUsedMoreThanOneInTopology = "XML_PortIsUsedMoreThanOneInTopology";
      /// <summary>
      /// Port with the deviceRefID in the topology XML file have not corresponding device in the deviceDescription XML file.
      /// </summary>
      internal const string XML_PortDeviceRefIdDoesNotExist = "XML_PortDeviceRefIdDoesNotExist";
      /// <summary>
      /// Port with the interfaceRefID in the topology XML file have not corresponding interface in the central device in the deviceDescription XML file.
      /// </summary>
      internal const string XML_PortInterfaceRefIdDoesNotExist = "XML_PortInterfaceRefIdDoesNotExist";
      /// <summary>
      /// subModuleRefID and interfaceSubmoduleRefID are not specified at the same time for a port in the topology XML file.
      /// </summary>
      internal const string XML_PortSubmoduleNotHavePhysicalSubslot = "XML_PortSubmoduleNotHavePhysicalSubslot";
      /// <summary>
      /// There is port with the physical subslot which is used in configuration XML.
      /// </summary>
      internal const string XML_CollisionForPhysicalSubslot = "XML_CollisionForPhysicalSubslot";
      /// <summary>
      /// PortGsdId in topology is not valid
      /// </summary>
      internal const string XML_NotValidPortGsdId = "XML_NotValidPortGsdId";
      /// <summary>
      /// subslotNumber in topology is not valid
      /// </summary>
      internal const string XML_NotValidPortSubslotNumber = "XML_NotValidPortSubslotNumber";

      /// <summary>
      /// subslotNumber in topology is not valid
      /// </summary>
      internal const string XML_SubslotNumberConfigurationIsWrong = "XML_SubslotNumberConfigurationIsWrong";
      /// <summary>
      /// Port with the subslot number defined in topology not exists for the module in configuration
      /// </summary>
      internal const string XML_PortForModuleDoesNotExist = "XML_PortForModuleDoesNotExist";
      /// <summary>
      /// The given subslotNumber is defined for more than one port
      /// </summary>
      internal const string XML_SubslotNumberUsedMultipleTimesForPort = "XML_SubslotNumberUsedMultipleTimesForPort";
      /// <summary>
      /// For module given subslotNumber is not suitable for the port.
      /// </summary>
      internal const string XML_SubslotNumberForPortNotSuitable = "XML_SubslotNumberForPortNotSuitable";
      /// <summary>
      /// The portNumber is used more than once in topology.
      /// </summary>
      internal const string XML_PortNumberUsedMultipleTimes = "XML_PortNumberUsedMultipleTimes";
      /// <summary>
      /// Check the XML file or enable the central device variants support in RegistryAccess.
      /// </summary>
      internal const string XML_CentralDeviceVariantsNotSupported = "XML_CentralDeviceVariantsNotSupported";
      /// <summary>
      /// customInterface path is null in deviceDescription XML.
      /// </summary>
      internal const string XML_CustomInterfacePathNull = "XML_CustomInterfacePathNull";
      /// <summary>
      /// customInterface is not null in deviceDescription XML.
      /// </summary>
      internal const string XML_CustomInterfacePathNotNull = "XML_CustomInterfacePathNotNull";
      /// <summary>
      /// deviceVersion is null in deviceDescription XML.
      /// </summary>
      internal const string XML_DeviceVersionNull = "XML_DeviceVersionNull";
      /// <summary>
      /// Attribute in deviceDescription XML does not obey with the GSDML schema.
      /// </summary>
      internal const string XML_InvalidCentralDeviceAttributeType = "XML_InvalidCentralDeviceAttributeType";
      /// <summary>
      /// Custom interface file in the path in the deviceDescription XML is not exist.
      /// </summary>
      internal const string XML_CustomInterfaceFileNotExist = "XML_CustomInterfaceFileNotExist";

      /* new error codes for validation of configuration XML (software restriction V11.0 (AP01381093)) */
      /// <summary>
      /// Device is not supporting shared device indirecly
      /// </summary>
      internal const string XML_SharedDeviceIsNotSupportedForDevice = "XML_SharedDeviceIsNotSupportedForDevice";
      /// <summary>
      /// Shared device should have at least one virtual module.
      /// </summary>
      internal const string XML_AtLeastOneVirtualSubmoduleNeedForSharedDevice = "XML_AtLeastOneVirtualSubmoduleNeedForSharedDevice";
      /// <summary>
      /// It is not allowed to assign module to shared device which have none submodules.
      /// </summary>
      internal const string XML_ModuleHasToHaveAtLeastOneSubmoduleForSharedDevice = "XML_ModuleHasToHaveAtLeastOneSubmoduleForSharedDevice";
      /// <summary>
      /// This interface cannot be shared
      /// </summary>
      internal const string XML_InterfaceCannotBeUsedForSharedDevice = "XML_InterfaceCannotBeUsedForSharedDevice";
      /// <summary>
      /// IO data capacity of IO device does not support IO data length of shared module/submodule
      /// </summary>
      internal const string XML_DeviceHasOverCapacityForSharedDevice = "XML_DeviceHasOverCapacityForSharedDevice";
      /// <summary>
      /// IOData shared device should not have send clock
      /// </summary>
      internal const string XML_IODeviceSendClockForSharedIsNotRequired = "XML_IODeviceSendClockForSharedIsNotRequired";
      /// <summary>
      /// Send clock for shared device is not set
      /// </summary>
      internal const string XML_SendClockForSharedDeviceIsNotSet = "XML_SendClockForSharedDeviceIsNotSet";
      /// <summary>
      /// OwnerIOController ref id does not exist
      /// </summary>
      internal const string XML_IOControllerDoesNotExistForSharedDevice = "XML_IOControllerDoesNotExistForSharedDevice";
      /// <summary>
      /// Attached interface ref id does not exist
      /// </summary>
      internal const string XML_InterfaceDoesNotExistForSharedDevice = "XML_InterfaceDoesNotExistForSharedDevice";
      /// <summary>
      /// IO-Device was used which have different send clock than IO-Controller/Controllers
      /// </summary>
      internal const string XML_IOControllersOfIODeviceHasDifferentSendClock = "XML_IOControllersOfIODeviceHasDifferentSendClock";
      /// <summary>
      /// PDEV cannot be used by more than one IO-controller (except, sync masterownership, media redundancy and MRP domain management)
      /// </summary>
      internal const string XML_PDevCannotBeUsedMoreThanOne = "XML_PDevCannotBeUsedMoreThanOne";
      /// <summary>
      /// Head modules cannot be used directly by IO Controller in devive description file
      /// </summary>
      internal const string XML_HeadModuleCannotBeUsedMoreThanOne = "XML_HeadModuleCannotBeUsedMoreThanOne";
      /// <summary>
      /// Module that used to create shared device cannot be used in more than one configuration
      /// </summary>
      internal const string XML_SharedModuleUsedMoreThanOne = "XML_SharedModuleUsedMoreThanOne";
      /// <summary>
      /// Submodule that used to create shared device cannot be used in more than one configuration
      /// </summary>
      internal const string XML_SharedSubmoduleUsedMoreThanOne = "XML_SharedSubmoduleUsedMoreThanOne";
      /// <summary>
      /// Io system and sync domain must be declared
      /// </summary>
      internal const string XML_IOSystemAndSyncDomainNotDeclaredForIod = "XML_IOSystemAndSyncDomainNotDeclaredForIod";
      /// <summary>
      /// Shared device IO system check
      /// </summary>
      internal const string XML_SharedDeviceIOSystemCheck = "XML_SharedDeviceIOSystemCheck";
      /// <summary>
      /// Sync domain of shared device and owner IO-Device should be same.
      /// </summary>
      internal const string XML_SharedDeviceSyncDomainCheck = "XML_SharedDeviceSyncDomainCheck";
      /// <summary>
      /// Shared device should have one IO-Controller
      /// </summary>
      internal const string XML_SharedDeviceAssignedControllerUniqueness = "XML_SharedDeviceAssignedControllerUniqueness";
      /// <summary>
      /// Multiple use IO system should be selected
      /// Invalid EditorContext
      /// </summary>
      internal const string XML_MultipleUseIOSystemIsNotSelected = "XML_MultipleUseIOSystemIsNotSelected";
      /// <summary>
      /// Decentral device is not used in configuration
      /// Element of DeviceDescription is not in the project
      /// </summary>
      internal const string XML_DecentralDeviceIsNotUsedInConfiguration = "XML_DecentralDeviceIsNotUsedInConfiguration";
      /// <summary>
      /// Central device is not used in configuration
      /// Element of DeviceDescription is not in the project
      /// </summary>
      internal const string XML_CentralDeviceIsNotUsedInConfiguration = "XML_CentralDeviceIsNotUsedInConfiguration";

      /* new error codes for validation of topology XML (software restriction V11.0 (AP01381093)) */
      /// <summary>
      /// The remove record received while writing ITF_MANAGEMENT because of overwriting device using different device properties
      /// </summary>
      internal const string XML_PermitOverwritingNotPossibleWithoutSupportDeviceReplacement = "XML_PermitOverwritingNotPossibleWithoutSupportDeviceReplacement";
      /// <summary>
      /// Interlinked InterfaceSubmodule of deleted interface
      /// </summary>
      internal const string XML_InterconnectedPortOwnerDeleted = "XML_InterconnectedPortOwnerDeleted";

      /* new error codes for validation of Solution XML (software restriction V11.0 (AP01381093)) */
      /// <summary>
      /// slotNumber / subslotNumber attribute check for Port/Interface/InterfaceSubmodule/PortSubmodule.
      /// </summary>
      internal const string XML_TopologyDeviceSlotCheck = "XML_TopologyDeviceSlotCheck";
      /// <summary>
      /// portNumber in topology is not valid.
      /// </summary>
      internal const string XML_TopologyInvalidPortNumber = "XML_TopologyInvalidPortNumber";

      ////////////////////////////////////////////////////////////////////////////////////
      // New in V13
      ////////////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// SendClock is already given in the send domain
      /// </summary>
      internal const string XML_SendClockAlreadyGivenInSyncDomain = "XML_SendClockAlreadyGivenInSyncDomain";
      /// <summary>
      /// IRT is not supported for this IO controller interface
      /// </summary>
      internal const string XML_IRTNotSupportedForIOControllerInterface = "XML_IRTNotSupportedForIOControllerInterface";

      /// <summary>
      /// If a module has more than one subModules, it cannot have a directly defined parameterRecord.
      /// </summary>
      internal const string XML_BothModuleAndSubmoduleHasParameterRecord = "XML_BothModuleAndSubmoduleHasParameterRecord";

      /// <summary>
      /// Module has multiple submodule cannot have parameter record directly.
      /// </summary>
      internal const string XML_ModuleHasMultipleVirtualSubmoduleCannotHaveParameterRecord = "XML_ModuleHasMultipleVirtualSubmoduleCannotHaveParameterRecord";
      /// <summary>
      /// IO device has multiple submodule cannot have parameter record directly.
      /// </summary>
      internal const string XML_IODeviceHasMultipleVirtualSubmoduleCannotHaveParameterRecord = "XML_IODeviceHasMultipleVirtualSubmoduleCannotHaveParameterRecord";

      /// <summary>
      /// If an IO device has more than one subModules, it cannot have a directly defined parameterRecord.
      /// </summary>
      internal const string XML_BothIODeviceAndSubmoduleHasParameterRecord = "XML_BothIODeviceAndSubmoduleHasParameterRecord";



      /// <summary>
      /// Attribute check related to the parameter record data and profile.
      /// </summary>
      internal const string XML_ParameterRecordDataIsNotChangeable = "XML_ParameterRecordDataIsNotChangeable";
      /// <summary>
      /// Format of the parameter record data is not valid.
      /// </summary>
      internal const string XML_ParameterRecordFormatIsNotValid = "XML_ParameterRecordFormatIsNotValid";
      /// <summary>
      /// Octection Unisigned format check.
      /// </summary>
      internal const string XML_ParameterRecordOctetUnsignedFormatIsNotValid = "XML_ParameterRecordOctetUnsignedFormatIsNotValid";
      /// <summary>
      /// Date check.
      /// </summary>
      internal const string XML_ParameterRecordDateFormatIsNotValid = "XML_ParameterRecordDateFormatIsNotValid";
      /// <summary>
      /// This key belongs with the parameter record format checks above. It flags an octet string
      /// that is longer than allowed.
      /// </summary>
      internal const string XML_ParameterRecordOctetStringLengthExceeded = "XML_ParameterRecordOctetStringLengthExceeded";
      /// <summary>
      /// The Allow to set topology/connection is only supported in expert mode.
      /// </summary>
      internal const string XML_RestrictedVersionForExpertMode = "XML_RestrictedVersionForExpertMode";

      /// <summary>
      /// Device is not unique in the Editor Context in the configuration XML file.
      /// </summary>
      internal const string XML_DecentralDeviceIsMoreThanOnceInConfiguration = "XML_DecentralDeviceIsMoreThanOnceInConfiguration";

      /// <summary>
      /// CentralDevice is not unique in the Editor Context in the configuration XML file.
      /// </summary>
      internal const string XML_CentralDeviceIsMoreThanOnceInConfiguration = "XML_CentralDeviceIsMoreThanOnceInConfiguration";

      /// <summary>
      /// This key extends the XML_ParameterizationDisallowed_ family. Unlike the InterfaceOptions
      /// entry, its value has the underscore in both the name and the string.
      /// </summary>
      internal const string XML_ParameterizationDisallowed_InterfacePort = "XML_ParameterizationDisallowed_InterfacePort";

      /// <summary>
      /// name size limitation in <IO-Controller, IO-Device>
      /// </summary>
      internal const string XML_DnsConvert_PnDeviceNameLengthExceeded = "XML_DnsConvert_PnDeviceNameLengthExceeded";

      /// <summary>
      /// No.Ring.Manager and No.Instance.Manager Check
      /// </summary>
      internal const string XML_MrpInstanceNumberConsistency = "XML_MrpInstanceNumberConsistency";

      /// <summary>
      /// Instance number uniqueness check
      /// </summary>
      internal const string XML_MrpInstanceNumberUniqueness = "XML_MrpInstanceNumberUniqueness";

      /// <summary>
      /// Number of ring of Device check
      /// </summary>
      internal const string XML_MrpRingCount = "XML_MrpRingCount";

        /// <summary>
        /// Ring instance number check.
        /// </summary>
        internal const string XML_MrpRingInstanceNumberIsSpecified = "XML_MrpRingInstanceNumberIsSpecified";

        /// <summary>
        /// MrpDomain peering check
        /// </summary>
        internal const string XML_MrpDomainRefIdConsistency = "XML_MrpDomainRefIdConsistency";

      /// <summary>
      ///  ERTEC400/200 or NexusII based CP archatecture error
      /// </summary>
      internal const string XML_MrpdNotSupported = "XML_MrpdNotSupported";

      /// <summary>
      /// If the isochronous is activated .... (NullPointerException in XMLHelper.GetDecentralDeviceIOSystemNumber)
      /// </summary>
      internal const string XML_UpdateTimeMustBeSetInManualMode = "XML_UpdateTimeMustBeSetInManualMode";

      /// <summary>
      /// If the isochronous is activated .... (NullPointerException in XMLHelper.GetDecentralDeviceIOSystemNumber)
      /// </summary>
      internal const string XML_UpdateTimeMustNotBeSetInAutomaticMode = "XML_UpdateTimeMustNotBeSetInAutomaticMode";

      /// <summary>
      /// MrpRoleIsNotSupported
      /// </summary>
      internal const string MultipleMrpRoleNotSupported = "MultipleMrpRoleNotSupported";

      /// <summary>
      /// MrpDomainRefIdIsAmbiguous
      /// </summary>
      internal const string MrpDomainUsedInDifferentInstances = "MrpDomainUsedInDifferentInstances";

      /// <summary>
      /// MRP role but no support (V13, V18)
      /// </summary>
      internal const string MrpRoleIsNotSupported = "MrpRoleIsNotSupported";

      /// <summary>
      /// MrpRingPortIsAmbiguous
      /// </summary>
      internal const string MrpRingPortUsedInDifferentInstances = "MrpRingPortUsedInDifferentInstances";

      /// <summary>
      /// There is no network in MRP configuration
      /// </summary>
      internal const string MrpNoNetwork = "MrpNoNetwork";

      /// <summary>
      /// FastStartup flag set to true in MRP for sockets (V13, V18)
      /// MediaRedundancyProperties.FastStartupMRP is set to true for MRP socket while Solution loaded
      /// </summary>
      internal const string MrpFastStartupNotAllowed = "MrpFastStartupNotAllowed";

      /// <summary>
      /// Synchronous or synchronizablility is set to true in MRP manager or automanager socket (V13, V18)
      /// </summary>
      internal const string MrpSyncNotAllowed = "MrpSyncNotAllowed";

      /// <summary>
      /// MRP socket found in port >= 128
      /// </summary>
      internal const string MrpWrongPortNumber = "MrpWrongPortNumber";

      /// <summary>
      /// MRP port interconnection with ports of different subnets
      /// </summary>
      internal const string MrpPortInterconnDifferentSubnet = "MrpPortInterconnDifferentSubnet";

      /// <summary>
      /// MRP port interconnection with non-MRP socket (e.g. singleport device not allowed in MRP)
      /// </summary>
      internal const string MrpPortInterconnNonRingPort = "MrpPortInterconnNonRingPort";

      /// <summary>
      /// TransferRate for MRP socket found in port >= 129
      /// </summary>
      internal const string MrpPortTransferRateNotAllowed = "MrpPortTransferRateNotAllowed";

      /// <summary>
      /// MRP port interconnection with non-reachable ports
      /// </summary>
      internal const string MrpPortEndOfTopologyDiscovery = "MrpPortEndOfTopologyDiscovery";

      /// <summary>
      /// Disabled port is used in MRP (manager/manager_auto/client)
      /// </summary>
      internal const string DisabledPortUsed = "DisabledPortUsed";

      /// <summary>
      /// Port needs to be selected on MRP socket
      /// </summary>
      internal const string MrpPortShouldBeSelected = "MrpPortShouldBeSelected";

      /// <summary>
      /// More than one manager found in MRP ring
      /// </summary>
      internal const string MrpMoreThanOneManager = "MrpMoreThanOneManager";

      /// <summary>
      /// Manager and manager-auto both exists
      /// </summary>
      internal const string MrpManagerAndManagerAuto = "MrpManagerAndManagerAuto";

      /// <summary>
      /// No manager\manager-auto found in ring
      /// </summary>
      internal const string MrpNoManager = "MrpNoManager";

      /// <summary>
      /// MRP maximum size exceeded (50-node for both client and for manager)
      /// </summary>
      internal const string MrpMaxSizeExceeded = "MrpMaxSizeExceeded";

      /// <summary>
      /// More than one ring found in MRP domain
      /// </summary>
      internal const string MrpMoreThanOneRing = "MrpMoreThanOneRing";

      /// <summary>
      /// MRP-role client for ring nodes does not exist in the ring
      /// </summary>
      internal const string MrpRoleOutsideTheRing = "MrpRoleOutsideTheRing";

      /// <summary>
      /// Ring with MrpsupportedProfile as YES is not allowed to have ring nodes of undefined MRP-supported profile
      /// </summary>
      internal const string RingWithUnknownMediaRedundancy = "RingWithUnknownMediaRedundancy";

      /// <summary>
      /// Ring with MrpsupportedProfile as YES is not allowed to have ring nodes without MRP capability
      /// </summary>
      internal const string RingWithoutMediaRedundancy = "RingWithoutMediaRedundancy";

      /// <summary>
      /// Ring is not completely configured with MRP (configuration with some nodes from other redundancy protocol like MRP/MRPD/CombinationModule) 
      /// </summary>
      internal const string RingWithoutActiveMrp = "RingWithoutActiveMrp";

      /// <summary>
      /// MRP selected port mismatch between manager and manager-auto within a ring.
      /// </summary>
      internal const string RingWithMrpSelectedPortMismatch = "RingWithMrpSelectedPortMismatch";

      /// <summary>
      /// Shared device requires all modules/submodules assigned to IO-Controller.
      /// </summary>
      internal const string SharedDeviceAllSubmodulesShared = "SharedDeviceAllSubmodulesShared";

      /// <summary>
      /// Shared device prioritized startup not possible
      /// </summary>
      internal const string SharedDevicePrioritizedStartupNotPossible = "SharedDevicePrioritizedStartupNotPossible";

      /// <summary>
      /// IRT communication for shared device not allowed without fixed interface
      /// </summary>
      internal const string SharedDeviceIRTNotPossibleWhenInterfaceNotAssigned = "SharedDeviceIRTNotPossibleWhenInterfaceNotAssigned";

      /// <summary>
      /// Isochronous not allowed for shared devce without interface
      /// </summary>
      internal const string SharedDeviceIsoNotPossibleWithSharedIF = "SharedDeviceIsoNotPossibleWithSharedIF";

      /// <summary>
      /// Uneven send clock not allowed with non-assigned submodules
      /// </summary>
      internal const string SharedDeviceUnevenSendclockNotPossibleWithNotAssignedSubmodules = "SharedDeviceUnevenSendclockNotPossibleWithNotAssignedSubmodules";

      //PROFINET IO naming rules
      //It is allow to configure "device-name" via request-interface of slot-number '0'.
      //In case the user "does not accepted submodule watching validation".
      internal const string PnIpConfig_DeviceNameUsingDifferentMethod = "PnIpConfig_DeviceNameUsingDifferentMethod";

      /// <summary>
      /// One I-device allows only on IO-System to be Tailored
      /// </summary>
      internal const string CoupledIDeviceOnlyOneIOSystemShouldBeTailored = "CoupledIDeviceOnlyOneIOSystemShouldBeTailored";


      /// <summary>
      /// Management IO-Controller has Members from different IO-Systems in the MRP domain
      /// </summary>
      internal const string DomainManagement_OtherIOSystemMemberInMrpDomain = "DomainManagement_OtherIOSystemMemberInMrpDomain";

      /// <summary>
      /// Management IO-Controller has Members from different IO-Systems in the Sync domain
      /// </summary>
      internal const string DomainManagement_OtherIOSystemMemberInSyncDomain = "DomainManagement_OtherIOSystemMemberInSyncDomain";


      /// <summary>
      /// Device Controller Central Pdev disallowed for selected port
      /// </summary>
      internal const string IDeviceControllerCentralPdevAssigned = "IDeviceControllerCentralPdevAssigned";


      /// <summary>
      /// Device replacement without exchangable medium
      /// </summary>
      internal const string InterfaceOptions_DeviceReplacementWithoutExchangableMedium = "InterfaceOptions_DeviceReplacementWithoutExchangableMedium";
      /// <summary>
      /// Tailored configuration for IOSystem and configured IO-Controller detected
      /// </summary>
      internal const string IOSystem_MachineTailoringEnabled_IOC = "IOSystem_MachineTailoringEnabled_IOC";
      /// <summary>
      /// Non Ring Port is used in media redundancy interconnection
      /// </summary>
      internal const string Mrp_PortInterconn_NonRingPort = "Mrp_PortInterconn_NonRingPort";
      /// <summary>
      /// Multi-deployable IO Devices cannot have shared modules/submodules.
      /// </summary>
      internal const string MultiDeployable_NoSharedDevice = "MultiDeployable_NoSharedDevice";
      /// <summary>
      /// Incompatible MRP role
      /// </summary>
      internal const string Optional_Device_Incompatible_Mrp_Role = "Optional_Device_Incompatible_Mrp_Role";
      /// <summary>
      /// Incompatible Sync Role
      /// </summary>
      internal const string Optional_Device_Incompatible_Sync_Role = "Optional_Device_Incompatible_Sync_Role";
      /// <summary>
      /// Device with tool changer
      /// </summary>
      internal const string Optional_Device_Interconnected_With_Tool_Changer_Port = "Optional_Device_Interconnected_With_Tool_Changer_Port";
      /// <summary>
      /// IOSystem might have only one IO-Device of IDevice type which is assigned to IO-Controller
      /// </summary>
      internal const string Optional_Device_Iod_Pdev_Assigned_Iocontroller = "Optional_Device_Iod_Pdev_Assigned_Iocontroller";
      /// <summary>
      /// Interconnected/connected port with different MAU type
      /// </summary>
      internal const string Optional_Device_Mau_Type_Warning = "Optional_Device_Mau_Type_Warning";
      /// <summary>
      /// Gsd has more fixed peers for port than possible
      /// </summary>
      internal const string Optional_Device_Max_Fixed_Peer_Limit_Exceeded = "Optional_Device_Max_Fixed_Peer_Limit_Exceeded";
      /// <summary>
      /// Sync master port might have only one ring port and other interfaces should be neither sync master nor sync slave 
      /// </summary>
      internal const string Optional_Device_Mrp_Ring_Port_Error = "Optional_Device_Mrp_Ring_Port_Error";
      /// <summary>
      /// Boundaries supported check for Non PDEV
      /// </summary>
      internal const string Optional_Device_With_Set_Boundaries = "Optional_Device_With_Set_Boundaries";
      /// <summary>
      /// Optional device contains port with tool changer support
      /// </summary>
      internal const string Optional_Device_With_Tool_Changer_Port = "Optional_Device_With_Tool_Changer_Port";
      /// <summary>
      /// Optional Device connected with no superordinated device
      /// </summary>
      internal const string Optional_IDevice_With_No_SuperOrdinate = "Optional_IDevice_With_No_SuperOrdinate";

      /// <summary>
      /// Overwrite profinetdevicename warning
      /// </summary>
      internal const string OverwriteProfinetDeviceName = "OverwriteProfinetDeviceName";

      /// <summary>
      /// Pdev assigned to controller
      /// </summary>
      internal const string PdevAssignedToController = "PdevAssignedToController";
      /// <summary>
      /// IPAddress configuration method changed
      /// </summary>
      internal const string PnIpConfig_IPAddressUsingDifferentMethod = "PnIpConfig_IPAddressUsingDifferentMethod";

      /// <summary>
      /// Programmable Peer port is not in MRP ring
      /// </summary>
      internal const string Port_ProgrammablePeer_Not_In_Ring = "Port_ProgrammablePeer_Not_In_Ring";

      /// <summary>
      /// Programmable peer interconnected to pdev
      /// </summary>
      internal const string Port_ProgrammablePeer_PdevAssignedToController = "Port_ProgrammablePeer_PdevAssignedToController";

      /// <summary>
      /// No connection in IO-System
      /// </summary>
      internal const string PortInterconnection_PartnerPortFromSameIoSystem = "PortInterconnection_PartnerPortFromSameIoSystem";

      /// <summary>
      /// Port-interconnection topology is isern workspace is not reachable from controller.
      /// </summary>
      internal const string PortInterconnection_TopologyReachableFromController = "PortInterconnection_TopologyReachableFromController";
      /// <summary>
      /// T.POL data
      /// </summary>
      internal const string ProgrammablePeerPortDeactivated = "ProgrammablePeerPortDeactivated";

      /// <summary>
      /// The HW IFxx required for multiRTC combination with additional redundancy
      /// </summary>
      internal const string IfWithAdditionalRedundancy = "IfWithAdditionalRedundancy";

      /// <summary>
      /// [GCF]Maximum number of shared RTC3 consumer per shared RTC protocol per controller CPU: ___ supports maximally shared RTC3 Consumer per shared RTC protocol per controller CPU.
      /// </summary>
      internal const string ControllerErrorMaxSharedRTCXConsumer = "ControllerErrorMaxSharedRTCXConsumer";

      /// <summary>
      /// Maximum number of shared RTC4 provider per protocol per controller CPU: ___ supports maximally shared RTC3 Provider per shared RTC protocol per controller CPU.
      /// </summary>
      internal const string ControllerErrorMaxSharedRTCXProvider = "ControllerErrorMaxSharedRTCXProvider";

      /// <summary>
      /// [GCF]Maximum number of shareable RTC3 consumer per device: ___ supports maximally shareable RTC3 Consumer per device.
      /// </summary>
      internal const string ControllerErrorMaxSharedRTC3Consumer = "ControllerErrorMaxSharedRTC3Consumer";

      /// <summary>
      /// [GCF]Maximum number of shareable RTC3 provider per device: ___ supports maximally shareable RTC3 Provider per device.
      /// </summary>
      internal const string ControllerErrorMaxSharedRTC3Provider = "ControllerErrorMaxSharedRTC3Provider";

      /// <summary>
      /// Maximum number of sharable RTC1 consumers for all controllers, devices and subnets for all CPUs as sum: ___ supports maximally sharable RTC3 Consumer for all controllers, devices and subnets for all CPUs as sum.
      /// </summary>
      internal const string ControllerErrorMaxSharedRTC1Consumer = "ControllerErrorMaxSharedRTC1Consumer";

      /// <summary>
      /// Maximum number of sharable RTC1 providers for all controllers, devices and subnets for all CPUs as sum: ___ supports maximally sharable RTC3 Consumer for all controllers, devices and subnets for all CPUs.
      /// </summary>
      internal const string ControllerErrorMaxSharedRTC1Provider = "ControllerErrorMaxSharedRTC1Provider";


   }
}
