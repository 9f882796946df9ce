namespace PnConfigLib.HWCNBL.Constants
{
    /// <summary>
    /// Attribute names of the project objects; each value is the key in the attribute store.
    /// </summary>
    internal static class AttributeNames
    {
        /// <summary>
        /// Each string is the stored key itself. Renaming a value here stops reads of attributes
        /// already stored under the old key. A constant's name can differ from its value in case or
        /// spelling.
        /// </summary>
        internal const string IoType = "IoType";
        internal const string PN_CONTAINS_SYNCHRONIZED_ITEMS = "PnContainsSynchronizedItems";
        internal const string PN_FAST_IO_SUPPORTED = "PnFastIoSupported";
        internal const string PN_IO_FRAME_CLASS = "PnIoFrameClass";
        internal const string PN_IO_MAX_FRAME_START_TIME = "PnIoMaxFrameStartTime";
        internal const string PN_IO_SEND_CLOCK_FACTOR = "PnIoSendClockFactor";
        internal const string PN_IRT_BANDWIDTH_LEVEL = "PnIrtBandwidthLevel";
        internal const string PN_IRT_FRAGMENTATION_MODE = "PnIrtFragmentationMode";
        internal const string PN_IRT_FRAGMENTATION_TYPE = "PnIrtFragmentationType";
        internal const string PN_IRT_MAX_RED_PERIOD_LENGTH = "PnIrtMaxRedPeriodLength";
        internal const string PN_IRT_MAX_SUPP_BW_LEVEL = "PnIrtMaxSuppBwLevel";
        /// <summary>
        /// Refers to PnIrtMinYellowTime, so both names always give the same key, and changing that
        /// value moves both.
        /// </summary>
        internal const string PN_IRT_MIN_YELLOW_TIME = PnIrtMinYellowTime;
        /// <summary>
        /// A separate key from PnIrtMinYellowTime, not an alias of it.
        /// </summary>
        internal const string PN_IRT_MIN_YELLOW_TIME_IOC = "PnIrtMinYellowTimeIoc";
        internal const string PN_IRT_MRPD_DIAGNOSIS = "PnIrtMrpdDiagnosis";
        /// <summary>
        /// Refers to PnIrtSupportedSyncProtocols; both names give one key.
        /// </summary>
        internal const string PN_IRT_SUPPORTED_SYNC_PROTOCOLS = PnIrtSupportedSyncProtocols;
        internal const string PN_IRT_SYNCDOMAIN_EXPERT_MODE = "PnIrtSyncDomainExpertMode";
        internal const string PN_IRT_SYNCDOMAIN_FFW = "PnIrtSyncDomainFFW";
        /// <summary>
        /// Refers to PnIrtSyncRole; both names give one key.
        /// </summary>
        internal const string PN_IRT_SYNC_ROLE = PnIrtSyncRole;
        /// <summary>
        /// Refers to PnIrtSyncRoleSupp; both names give one key.
        /// </summary>
        internal const string PN_IRT_SYNC_ROLE_SUPP = PnIrtSyncRoleSupp;
        internal const string PN_IRT_YELLOW_SAFETY_MARGIN = "PnIrtYellowSafetyMargin";
        internal const string PN_ISO_TCA_VALID = "PnIsoTcaValid";
        internal const string PN_MAX_IO_CYCLIC_BANDWIDTH = "PnMaxIoCyclicBandwidth";
        internal const string PN_PDEV_PARAMETRIZATION_DECENTRAL = "PnPdevParametrizationDecentral";
        internal const string PN_PNPLANNER_ADDITIONAL_LINK_DELAY = "PnPnPlannerAdditionalLinkDelay";
        internal const string PN_PNPLANNER_BYTE_LENGTH_FACTOR = "PnPnPlannerByteLengthFactor";
        internal const string PN_PNPLANNER_MAX_FRAME_LENGTH = "PnPnPlannerMaxFrameLength";
        internal const string PN_PNPLANNER_MIN_FRAME_LENGTH = "PnPnPlannerMinFrameLength";
        internal const string PN_PNPLANNER_MIN_INTER_LSDU_GAP = "PnPnPlannerMinInterLsduGap";
        internal const string PN_PNPLANNER_START_ALIGNED_BORDER = "PnPnPlannerStartAlignedBorder";
        internal const string PN_RES_SYNC_CYCLIC_BANDWIDTH = "PnResSyncCyclicBandwidth";
        internal const string PN_RES_SYNC_CYCLIC_RATIO = "PnResSyncCyclicRatio";
        internal const string PN_SYNC_DOMAIN_CONFIGURATION = "PnSyncDomainConfiguration";
        internal const string PN_SYNC_DOMAIN_UUID = "PnSyncDomainUuid";
        /// <summary>
        /// From here each constant is named exactly as its value. The upper-case names above spell
        /// the same words in another case, so the value, not the name, decides the key.
        /// </summary>
        internal const string PnCheckMAUTypeDifferenceSupported = "PnCheckMAUTypeDifferenceSupported";
        internal const string PnCustomizationEnabled = "PnCustomizationEnabled";
        internal const string PnDCPBoundary = "PnDCPBoundary";
        internal const string PnDeviceId = "PnDeviceId";
        internal const string PnDeviceIdCustomized = "PnDeviceIdCustomized";
        internal const string PnEthernetMediumDuplex = "PnEthernetMediumDuplex";
        internal const string PnFiberOptic = "PnFiberOptic";
        internal const string PnIoOperatingMode = "PnIoOperatingMode";
        internal const string PnIoSuppFrameClass = "PnIoSuppFrameClass";
        internal const string PnIrtForwardingMode = "PnIrtForwardingMode";
        internal const string PnIrtGenerateAdjustPreambleLengthV14 = "PnIrtGenerateAdjustPreambleLengthV14";
        internal const string PnIrtHighestSyncClass = "PnIrtHighestSyncClass";
        internal const string PnIrtLineDelaySelection = "PnIrtLineDelaySelection";
        internal const string PnIrtMinYellowTime = "PnIrtMinYellowTime";
        internal const string PnIrtPortRxDelay = "PnIrtPortRxDelay";
        internal const string PnIrtPortSyncDomainBoundary = "PnIrtPortSyncDomainBoundary";
        internal const string PnIrtPortTxDelay = "PnIrtPortTxDelay";
        internal const string PnIrtSignalDelayTime = "PnIrtSignalDelayTime";
        internal const string PnIrtSupportedSyncProtocols = "PnIrtSupportedSyncProtocols";
        internal const string PnIrtSwitchActualBridgingDelay = "PnIrtSwitchActualBridgingDelay";
        internal const string PnIrtSyncRole = "PnIrtSyncRole";
        internal const string PnIrtSyncRoleSupp = "PnIrtSyncRoleSupp";
        internal const string PnLLDPLegacyEnforce = "PnLLDPLegacyEnforce";
        internal const string PnLLDPNoDSupported = "PnLLDPNoDSupported";
        internal const string PnLinkStateDiagnosis = "PnLinkStateDiagnosis";
        internal const string PnLinkStateDiagnosisCapability = "PnLinkStateDiagnosisCapability";
        internal const string PnMrpDiagnosis = "PnMrpDiagnosis";
        internal const string PnMrpIsDefaultRingPort = "PnMrpIsDefaultRingPort";
        internal const string PnMrpManagerPriority = "PnMrpManagerPriority";
        internal const string PnMrpRole = "PnMrpRole";
        internal const string PnMrpSupported = "PnMrpSupported";
        internal const string PnMrpSupportsRingConfig = "PnMrpSupportsRingConfig";
        internal const string PnNameOfStation = "PnNameOfStation";
        internal const string PnNetworkComponentDiagnosisSupported = "PnNetworkComponentDiagnosisSupported";
        internal const string PnPTPBoundary = "PnPTPBoundary";
        internal const string PnPdevSupportedModel = "PnPdevSupportedModel";
        internal const string PnPnNoSViaOtherPath = "PnPnNoSViaOtherPath";
        internal const string PnPortAutoNegotiation = "PnPortAutoNegotiation";
        internal const string PnPortDeactivated = "PnPortDeactivated";
        internal const string PnPortNumber = "PnPortNumber";
        internal const string PnPowerBudgetControlSupported = "PnPowerBudgetControlSupported";
        internal const string PnSubslotNumber = "PnSubslotNumber";
        internal const string PnVendorId = "PnVendorId";
        internal const string PnVendorIdCustomized = "PnVendorIdCustomized";
        internal const string PositionNumber = "PositionNumber";
        internal const string TypeName = "TypeName";
    }

    /// <summary>
    /// Attribute names the MRP code reads, under the names it uses.
    /// </summary>
    internal static class Attributes
    {
        /// <summary>
        /// Keys with no AttributeNames counterpart are spelled out here. The ones taken from
        /// AttributeNames keep the MRP names equal to the general keys, so a change there reaches
        /// the MRP code too.
        /// </summary>
        internal const string Attribute_PnInstanceMrpRole = "PnInstanceMrpRole";
        internal const string Attribute_PnInstanceNumber = "PnInstanceNumber";
        internal const string Attribute_PnIoOperatingMode = AttributeNames.PnIoOperatingMode;
        internal const string Attribute_PnMrpManagerPriority = AttributeNames.PnMrpManagerPriority;
        /// <summary>
        /// A literal with no AttributeNames counterpart; changing it here changes it for the MRP
        /// code only.
        /// </summary>
        internal const string Attribute_PnMrpMaxInstances = "PnMrpMaxInstances";
        internal const string Attribute_PnMrpRole = AttributeNames.PnMrpRole;
        internal const string Attribute_PnMrpSupportedMultipleRole = "PnMrpSupportedMultipleRole";
        internal const string Attribute_PnVendorId = AttributeNames.PnVendorId;
    }

    /// <summary>
    /// The plain name key, kept apart from the PN attribute names.
    /// </summary>
    internal static class AttributeConstants
    {
        internal const string Name = "Name";
    }

    /// <summary>
    /// Default values of attributes an object may lack.
    /// </summary>
    internal static class DefaultValues
    {
        /// <summary>
        /// The MRP manager priority where none is set (0x8000).
        /// </summary>
        internal const int MrpManagerPriority = 0x8000;

        /// <summary>
        /// The priority of an HMI as MRP manager (0xA000).
        /// </summary>
        internal const int MrpManagerPriorityMRM_HMI = 0xA000;

        /// <summary>
        /// The priority of an IO device as MRP manager, as the GSDML import sets it (0xA000).
        /// </summary>
        internal const int MrpManagerPriorityMRM_IODevice = 0xA000;

        /// <summary>
        /// The vendor ID the priorities above are meant for (42, as ConfigUtility compares it).
        /// </summary>
        internal const int SiemensVendorId = 42;
    }
}
