using System;

namespace PnConfigLib.PnPlannerAdapter
{
    /// <summary>
    /// This class contains constant values for the input / result file of PnPlanner tool
    /// </summary>
    internal static class PnPlannerConstants
    {
        /// <summary>
        /// Reflects the Xml attribute caption "DWD_RestartFactor" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlDWD_RestartFactorCaption = "DWD_RestartFactor";

        /// <summary>
        /// Reflects the Xml value caption "End" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlEndCaption = "End";

        /// <summary>
        /// Reflects the Xml attribute caption "ExternalSendClockFactor" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlExternalSendClockFactor = "ExternalSendClockFactor";

        /// <summary>
        /// Reflects the Xml value caption "false" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFalseText = "false";

        /// <summary>
        /// Reflects the Xml attribute caption "FastForwarding" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFastForwardingCaption = "FastForwarding";

        /// <summary>
        /// Reflects the Xml attribute caption "FixedPhaseNumber" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFixedPhaseNumberCaption = "FixedPhaseNumber";

        /// <summary>
        /// Reflects the Xml attribute caption "ForwardingMode" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlForwardingModeCaption = "ForwardingMode";

        /// <summary>
        /// Reflects the Xml value caption "FO" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFOText = "FO";

        /// <summary>
        /// Reflects the Xml attribute caption "FrameClass" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFrameClassCaption = "FrameClass";

        /// <summary>
        /// Reflects the Xml attribute caption "FrameDirection" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFrameDirection = "FrameDirection";

        /// <summary>
        /// Reflects the Xml attribute caption "FramePreamble" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFramePreambleCaption = "FramePreamble";

        /// <summary>
        /// Reflects the Xml attribute caption "FrameType" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFrameType = "FrameType";

        /// <summary>
        /// Reflects the Xml attribute caption "FromSwitch" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFromSwitchCaption = "FromSwitch";

        /// <summary>
        /// Reflects the Xml attribute caption "FromPort" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFromPortCaption = "FromPort";

        /// <summary>
        /// Reflects the Xml attribute caption "ToSwitch" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlToSwitchCaption = "ToSwitch";

        /// <summary>
        /// Reflects the Xml attribute caption "ToPort" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlToPortCaption = "ToPort";

        /// <summary>
        /// Reflects the Xml attribute caption "Globals" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlGlobalsCaption = "Globals";

        /// <summary>
        /// Reflects the Xml attribute caption "GroupNumber" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlGroupNumber = "GroupNumber";

        /// <summary>
        /// Reflects the Xml attribute caption "HasUsingData" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlHasUsingData = "HasUsingData";

        /// <summary>
        /// Reflects the Xml header text in the PnPlanner input file
        /// </summary>
        internal const string m_XmlHeaderText = "PnPlannerInput";

        /// <summary>
        /// Reflects the Xml attribute caption "IOController" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlIOControllerCaption = "IOController";

        /// <summary>
        /// Reflects the Xml attribute caption "IoControllerSyncRole" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlIoControllerSyncRoleCaption = "IoControllerSyncRole";

        /// <summary>
        /// Reflects the Xml attribute caption "IoDeviceSyncRole" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlIoDeviceSyncRoleCaption = "IoDeviceSyncRole";

        /// <summary>
        /// Reflects the Xml attribute caption "IRTCommonValues" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlIRTCommonValues = "IRTCommonValues";

        /// <summary>
        /// Reflects the Xml value caption "IrtStartupMode" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlIrtStartupModeCaption = "IrtStartupMode";

        /// <summary>
        /// Reflects the Xml attribute caption "IsOptional" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlIsOptionalCaption = "IsOptional";

        /// <summary>
        /// Reflects the Xml value caption "inbound" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlinboundText = "inbound";

        /// <summary>
        /// Reflects the Xml value caption "Legacy" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlLegacyText = "Legacy";

        /// <summary>
        /// Reflects the Xml attribute caption "Length" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlLengthCaption = "Length";

        /// <summary>
        /// Reflects the Xml attribute caption "LineRxDelay" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlLineRxDelayCaption = "LineRxDelay";

        /// <summary>
        /// Reflects the Xml attribute caption "Link" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlLinkCaption = "Link";

        /// <summary>
        /// Reflects the Xml attribute caption "LinkDelay" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlLinkDelayCaption = "LinkDelay";

        /// <summary>
        /// Reflects the Xml attribute caption "Links" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlLinksCaption = "Links";

        /// <summary>
        /// Reflects the Xml attribute caption "Local" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlLocalCaption = "Local";

        /// <summary>
        /// Reflects the Xml attribute caption "LocalRTC3Period" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlLocalRTC3PeriodCaption = "LocalRTC3Period";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxBridgeDelay" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxBridgeDelayCaption = "MaxBridgeDelay";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxBridgeDelayFFW" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxBridgeDelayFFWCaption = "MaxBridgeDelayFFW";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxBufferTime" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxBufferTimeCaption = "MaxBufferTime";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxBytesPerMs" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxBytesPerMs = "MaxBytesPerMs";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxDfpFeed" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxDfpFeedCaption = "MaxDfpFeed";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxDfpFrames" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxDfpFramesCaption = "MaxDfpFrames";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxFramesPerMs" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxFramesPerMs = "MaxFramesPerMs";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxFrameStartTime" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxFrameStartTime = "MaxFrameStartTime";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxIOCyclicBandwidth" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxIOCyclicBandwidth = "MaxIOCyclicBandwidth";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxPackgroupSwitches" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxPackgroupSwitchesCaption = "MaxPackgroupSwitches";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxPhases" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxPhasesCaption = "MaxPhases";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxPortActivity" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxPortActivityCaption = "MaxPortActivity";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxRTC12BytesPerMs" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxRTC12BytesPerMs = "MaxRTC12BytesPerMs";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxSizeRED" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxSizeREDCaption = "MaxSizeRED";

        /// <summary>
        /// Reflects the Xml attribute caption "MaxTimeLag" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMaxSwitchTimeLagCaption = "MaxTimeLag";

        /// <summary>
        /// Reflects the Xml attribute caption "MediaType" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMediaType = "MediaType";

        /// <summary>
        /// Reflects the Xml attribute caption "Message" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMessageCaption = "Message";

        /// <summary>
        /// Reflects the Xml attribute caption "Messages" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMessagesCaption = "Messages";

        /// <summary>
        /// Reflects the Xml attribute caption "MinAutomaticUnsyncUpdateTime" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMinAutomaticUnsyncUpdateTime = "MinAutomaticUnsyncUpdateTime";

        /// <summary>
        /// Reflects the Xml attribute caption "MinFrameInterval" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMinFrameInterval = "MinFrameInterval";

        /// <summary>
        /// Reflects the Xml attribute caption "MinFSO" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMinFSOCaption = "MinFSO";

        /// <summary>
        /// Reflects the Xml attribute caption "MinInterLsduGap" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMinInterLsduGapCaption = "MinInterLsduGap";

        /// <summary>
        /// Reflects the Xml attribute caption "MinNRTGap" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMinNRTGap = "MinNRTGap";

        /// <summary>
        /// Reflects the Xml attribute caption "MinRTC3Gap" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMinRTC3GapCaption = "MinRTC3Gap";

        /// <summary>
        /// Reflects the Xml attribute caption "MsgId" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlMsgIdCaption = "MsgId";

        /// <summary>
        /// Reflects the Xml attribute caption "Name" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlNameCaption = "Name";

        /// <summary>
        /// Reflects the Xml attribute caption "Nr" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlNumberCaption = "Nr";

        /// <summary>
        /// Reflects the Xml value caption "1" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlOneText = "1";

        /// <summary>
        /// Reflects the Xml value caption "outbound" in the PnPlanner input file
        /// </summary>
        internal const string m_XmloutboundText = "outbound";

        /// <summary>
        /// Reflects the Xml attribute caption "OutputFingerprint" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlOutputFingerprintCaption = "OutputFingerprint";

        /// <summary>
        /// Reflects the Xml attribute caption "Padding" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlPaddingCaption = "Padding";

        /// <summary>
        /// Reflects the Xml attribute caption "PeerToPeerJitter" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlPeerToPeerJitterCaption = "PeerToPeerJitter";

        /// <summary>
        /// Reflects the Xml value caption "Phase" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlPhaseCaption = "Phase";

        /// <summary>
        /// Reflects the Xml attribute caption "PnProxy" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlPnProxy = "PnProxy";

        /// <summary>
        /// Reflects the Xml attribute caption "Port" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlPortCaption = "Port";

        /// <summary>
        /// Reflects the Xml attribute caption "Ports" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlPortsCaption = "Ports";

        /// <summary>
        /// Reflects the Xml attribute caption "ProxyNumber" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlProxyNumberCaption = "ProxyNumber";

        /// <summary>
        /// Reflects the Xml attribute caption "Receiver" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlReceiverCaption = "Receiver";

        /// <summary>
        /// Reflects the Xml attribute caption "RedBeginEndGroup" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRedBeginEndGroupCaption = "RedBeginEndGroup";

        /// <summary>
        /// Reflects the Xml attribute caption "Reduction" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlReductionCaption = "Reduction";

        /// <summary>
        /// Reflects the Xml attribute caption "Reductions" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlReductionsCaption = "Reductions";

        /// <summary>
        /// Reflects the Xml attribute caption "Redundancy" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRedundancyCaption = "Redundancy";

        /// <summary>
        /// Reflects the Xml attribute caption "RedundancyExists" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRedundancyExistsCaption = "RedundancyExists";

        /// <summary>
        /// Reflects the Xml attribute caption "RedundantFrameId" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRedundantFrameIdCaption = "RedundantFrameId";

        /// <summary>
        /// Reflects the Xml attribute caption "RedundantMsgId" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRedundantMsgIdCaption = "RedundantMsgId";

        /// <summary>
        /// Reflects the Xml value caption "Relative" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRelativeText = "Relative";

        /// <summary>
        /// Reflects the Xml attribute caption "RxDelay" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRxDelayCaption = "RxDelay";

        /// <summary>
        /// Reflects the Xml attribute caption "RxPeriodGroup" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRxPeriodGroupCaption = "RxPeriodGroup";

        /// <summary>
        /// Reflects the Xml attribute caption "RxPort" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRxPortCaption = "RxPort";

        /// <summary>
        /// Reflects the Xml attribute caption "RxPortMsg" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlRxPortMsgCaption = "RxPortMsg";

        /// <summary>
        /// Reflects the Xml attribute caption "ScfAdaptionNonPow2Supported" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlScfAdaptionNonPow2Supported = "ScfAdaptionNonPow2Supported";

        /// <summary>
        /// Reflects the Xml attribute caption "ScfAdaptionSupported" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlScfAdaptionSupported = "ScfAdaptionSupported";

        /// <summary>
        /// Reflects the Xml attribute caption "SendClockFactor" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSendClockFactor = "SendClockFactor";

        /// <summary>
        /// Reflects the Xml attribute caption "Sender" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSenderCaption = "Sender";

        /// <summary>
        /// Reflects the Xml attribute caption "SFCRC16" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSFCRC16Caption = "SFCRC16";

        /// <summary>
        /// Reflects the Xml attribute caption "SFId" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSFIdCaption = "SFId";

        /// <summary>
        /// Reflects the Xml attribute caption "SFLength" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSFLengthCaption = "SFLength";

        /// <summary>
        /// Reflects the Xml attribute caption "SlotNo" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSlotNoCaption = "SlotNo";

        /// <summary>
        /// Reflects the Xml attribute caption "ShortPreamble100MBitSupported" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlShortPreamble100MBitSupported = "ShortPreamble100MBitSupported";

        /// <summary>
        /// Reflects the Xml value caption "true" in the PnPlanner input file to enable showing debug info
        /// </summary>
        internal const string m_XmlShowDebugInfoText = "true";

        /// <summary>
        /// Reflects the Xml value caption "Start" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlStartCaption = "Start";

        /// <summary>
        /// Reflects the Xml attribute caption "StationNo" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlStationNoCaption = "StationNo";

        /// <summary>
        /// Reflects the Xml attribute caption "SubSlotNo" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSubSlotNoCaption = "SubSlotNo";

        /// <summary>
        /// Reflects the Xml attribute caption "SupportedSendClockFactors12" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSupportedSendClockFactors12 = "SupportedSendClockFactors12";

        /// <summary>
        /// Reflects the Xml attribute caption "SupportedSendClockFactors3" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSupportedSendClockFactors3 = "SupportedSendClockFactors3";

        /// <summary>
        /// Reflects the Xml attribute caption "SupportsDfpInRing" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSupportsDfpInRingCaption = "SupportsDfpInRing";

        /// <summary>
        /// Reflects the Xml attribute caption "SuppRR12NonPow2" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSuppRR12NonPow2 = "SuppRR12NonPow2";

        /// <summary>
        /// Reflects the Xml attribute caption "SuppRR12Pow2" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSuppRR12Pow2 = "SuppRR12Pow2";

        /// <summary>
        /// Reflects the Xml attribute caption "SuppRR3NonPow2" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSuppRR3NonPow2 = "SuppRR3NonPow2";

        /// <summary>
        /// Reflects the Xml attribute caption "SuppRR3Pow2" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSuppRR3Pow2 = "SuppRR3Pow2";

        /// <summary>
        /// Reflects the Xml attribute caption "SuppRTC3StartupModes" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSuppRTC3StartupModes = "SuppRTC3StartupModes";

        /// <summary>
        /// Reflects the Xml attribute caption "Switch" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSwitchCaption = "Switch";

        /// <summary>
        /// Reflects the Xml attribute caption "Switches" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSwitchesCaption = "Switches";

        /// <summary>
        /// Reflects the Xml attribute caption "SwitchType" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSwitchTypeCaption = "SwitchType";

        /// <summary>
        /// Reflects the Xml attribute caption "SwitchTypes" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSwitchTypesCaption = "SwitchTypes";

        /// <summary>
        /// Reflects the Xml attribute caption "Sync" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSyncCaption = "Sync";

        /// <summary>
        /// Reflects the Xml attribute caption "SyncDomFragActive" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlSyncDomFragActive = "SyncDomFragActive";

        /// <summary>
        /// Reflects the Xml attribute caption "Time" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTimeCaption = "Time";

        /// <summary>
        /// Reflects the Xml attribute caption "Topology" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTopologyCaption = "Topology";

        /// <summary>
        /// Reflects the Xml value caption "true" (lower case) in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTrueText = "true";

        /// <summary>
        /// Reflects the Xml attribute caption "TxDelay" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTxDelayCaption = "TxDelay";

        /// <summary>
        /// Reflects the Xml attribute caption "TxPeriodGroup" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTxPeriodGroupCaption = "TxPeriodGroup";

        /// <summary>
        /// Reflects the Xml attribute caption "TxLocalMsg" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTxPortMsgCaption = "TxLocalMsg";

        /// <summary>
        /// Reflects the Xml attribute caption "TxPorts" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTxPortsCaption = "TxPorts";

        /// <summary>
        /// Reflects the Xml attribute caption "TxRxPeriod" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTxRxPeriodCaption = "TxRxPeriod";

        /// <summary>
        /// Reflects the Xml value caption "TxRxPeriodsByPhase" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTxRxPeriodsByPhaseCaption = "TxRxPeriodsByPhase";

        /// <summary>
        /// Reflects the Xml attribute caption "Type" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlTypeCaption = "Type";

        /// <summary>
        /// Reflects the Xml attribute caption "UpdateTimeMode" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlUpdateTimeModeCaption = "UpdateTimeMode";

        /// <summary>
        /// Reflects the Xml attribute caption "UseAverageBwMode" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlUseAverageBwMode = "UseAverageBwMode";

        /// <summary>
        /// Reflects the Xml attribute caption "UsingShortPreamble" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlUsingShortPreambleCaption = "UsingShortPreamble";

        /// <summary>
        /// Reflects the Xml attribute caption "WatchdogFactor" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlWatchdogFactorCaption = "WatchdogFactor";

        /// <summary>
        /// Reflects the Xml value caption "0" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlZeroText = "0";

        /// <summary>
        /// Reflects the Xml attribute caption "InputFrameId" in the PnPlanner input file
        /// This attribute is used for serializing user defined / imported frames
        /// and it carries the content of the PnFrameDescriptor.FrameID property
        /// </summary>
        internal const string m_InputFrameId = "InputFrameId";

        /// <summary>
        /// Reflects the Xml attribute caption "InputMsgId" in the PnPlanner input file
        /// This attribute is used for serializing user defined / imported frames
        /// </summary>
        internal const string m_InputMsgId = "InputMsgId";

        /// <summary>
        /// Reflects the xml double quote char
        /// </summary>
        internal const string m_XmlDoubleQuoteText = "\"";

        /// <summary>
        /// Subframe appendix in the PnPlanner input file
        /// </summary>
        internal const int m_SubframeAppendix = 6;

        #region PnPlanner values that are not model dependant

        /// <summary>
        /// Reflects the Xml value caption "Absolute" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlAbsoluteText = "Absolute";

        /// <summary>
        /// Reflects the Xml attribute caption "AdditionalLinkDelay" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlAdditionalLinkDelayCaption = "AdditionalLinkDelay";

        /// <summary>
        /// Reflects the Xml value caption "Advanced" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlAdvancedText = "Advanced";

        /// <summary>
        /// Reflects the Xml attribute caption "AlignDFP_Subframes" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlAlignDFP_SubframesCaption = "AlignDFP_Subframes";

        /// <summary>
        /// Reflects the Xml attribute caption "AssignedController" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlAssignedControllerCaption = "AssignedController";

        /// <summary>
        /// Reflects the Xml attribute caption "ByteLengthFactor" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlByteLengthFactorCaption = "ByteLengthFactor";

        /// <summary>
        /// Reflects the Xml attribute caption "CalculatedBridgeDelay" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlCalculatedBridgeDelayCaption = "CalculatedBridgeDelay";

        /// <summary>
        /// Reflects the Xml attribute caption "Controller" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlControllerCaption = "Controller";

        /// <summary>
        /// Reflects the Xml attribute caption "CreateNRTFrames" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlCreateNRTFrames = "CreateNRTFrames";

        /// <summary>
        /// Reflects the Xml value caption "CU" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlCUText = "CU";

        /// <summary>
        /// Reflects the Xml attribute caption "DebugInfoAll" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlDebugInfoAllCaption = "DebugInfoAll";

        /// <summary>
        /// Reflects the Xml attribute caption "DebugInfo" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlDebugInfoCaption = "DebugInfo";

        /// <summary>
        /// Reflects the Xml attribute caption "Delay" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlDelayCaption = "Delay";

        /// <summary>
        /// Reflects the Xml attribute caption "DfpSupported" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlDfpSupportedCaption = "DfpSupported";

        /// <summary>
        /// Reflects the Xml attribute caption "Direction" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlDirectionCaption = "Direction";

        /// <summary>
        /// Reflects the Xml attribute caption "DistributionMode" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlDistributionMode = "DistributionMode";

        /// <summary>
        /// Reflects the Xml value caption "FrameEquipartition" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFrameEquipartition = "FrameEquipartition";

        /// <summary>
        /// Reflects the Xml value caption "ByteEquipartition" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlByteEquipartition = "ByteEquipartition";

        /// <summary>
        /// Reflects the Xml value caption "Automatic" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlAutomatic = "Automatic";

        /// <summary>
        /// Reflects the Xml value caption "FixedTime" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFixedTime = "FixedTime";

        /// <summary>
        /// Reflects the Xml value caption "FixedReduction" in the PnPlanner input file
        /// </summary>
        internal const string m_XmlFixedReduction = "FixedReduction";

        /// <summary>
        /// Reflects the enumeration of all controllers attached to the IrtBuilder
        /// </summary>
        internal const string m_XmlControllersCaption = "Controllers";

        /// <summary>
        /// Reflects the enumeration of all uploaded frames
        /// </summary>
        internal const string m_XmlFramesCaption = "Frames";

        /// <summary>
        /// Reflects a single frame's caption
        /// </summary>
        internal const string m_XmlFrameCaption = "Frame";

        /// <summary>
        /// Reflects the enumeration of all switches that have been built by the PN Planner
        /// </summary>
        internal const string m_XmlIrtSwitchesCaption = "IrtSwitches";

        /// <summary>
        /// Reflects a single switch's caption
        /// </summary>
        internal const string m_XmlIrtSwitchCaption = "IrtSwitch";

        /// <summary>
        /// Reflects the attribute caption of a controller's name
        /// </summary>
        internal const string m_XmlControllerNameCaption = "ControllerName";

        /// <summary>
        /// Reflects the attribute caption of a controller's RT bandwidth
        /// </summary>
        internal const string m_XmlRtBandwidthCaption = "RTBandwidth";

        /// <summary>
        /// Reflects the attribute caption of a controller's IRT bandwidth
        /// </summary>
        internal const string m_XmlIrtBandwidthCaption = "IRTBandwidth";

        /// <summary>
        /// Reflects the attribute caption of a frame's ID
        /// </summary>
        internal const string m_XmlFrameIdCaption = "FrameId";

        /// <summary>
        /// Reflects the attribute caption of a controler's local reduction ratio
        /// </summary>
        internal const string m_XmlControllerLocalReductionRatioCaption = "ControllerLocalReductionRatio";

        /// <summary>
        /// Reflects the attribute caption of a device's local reduction ratio
        /// </summary>
        internal const string m_XmlDeviceLocalReductionRatioCaption = "DeviceLocalReductionRatio";

        /// <summary>
        /// Reflects the attribute caption of a controler's local phase
        /// </summary>
        internal const string m_XmlControllerLocalPhaseCaption = "ControllerLocalPhase";

        /// <summary>
        /// Reflects the attribute caption of a device's local phase
        /// </summary>
        internal const string m_XmlDeviceLocalPhaseCaption = "DeviceLocalPhase";

        /// <summary>
        /// Reflects the enumeration of all possible send clock factors of a controller
        /// </summary>
        internal const string m_XmlPossibleReductionRatiosCaption = "PossibleReductionRatios";

        /// <summary>
        /// Reflects the result value of the controller's possible send clock factors
        /// </summary>
        internal const string PossibleSendClockFactorsText = "PossibleSendclockFactors";

        /// <summary>
        /// Reflects the attribute caption of a controller's send clock factor
        /// </summary>
        internal const string m_XmlSendClockFactorCaption = "SendclockFactor";

        /// <summary>
        /// Reflects a result's log entry caption
        /// </summary>
        internal const string m_XmlResultLogCaption = "Log";

        /// <summary>
        /// Reflects a result log entry's number caption
        /// </summary>
        internal const string m_XmlResultNoCaption = "No";

        /// <summary>
        /// Reflects a result log entry's type caption
        /// </summary>
        internal const string m_XmlResultTypeCaption = "Type";

        /// <summary>
        /// Reflects a result log entry's message caption
        /// </summary>
        internal const string m_XmlResultMessageCaption = "Message";

        /// <summary>
        /// Reflects a result log entry's additional info caption
        /// </summary>
        internal const string m_XmlResultAdditionalInfoCaption = "AdditionalInfo";

        /// <summary>
        /// Reflects the attribute caption of a result combination's / log's additional info
        /// </summary>
        internal const string m_XmlAddInfoCaption = "AddInfo";

        /// <summary>
        /// Reflects the attribute caption of a result combination's / log's frame id
        /// </summary>
        internal const string m_XmlFrameIDCaption = "FrameID";

        /// <summary>
        /// Reflects the attribute caption of a value
        /// </summary>
        internal const string m_XmlValue = "Value";

        /// <summary>
        /// Reflects a frames ( elements ) DFP sub-frame definitions
        /// </summary>
        internal const string m_XmlDfpFrameCaption = "DfpSubFrame";

        /// <summary>
        /// Reflects a DFP frame's pack size set
        /// </summary>
        internal const string m_XmlPackSize = "PackSize";
        #endregion

        /// <summary>
        /// This class contains the PN Planner values for PN
        /// </summary>
        internal static class AttributeValues
        {
            /// <summary>
            /// Reflects the PnPlanner value for minimum Inter LSDU gap in the PnPlanner input file
            /// </summary>
            internal const string PnPnPlannerMinInterLsduGap = "1120";

            /// <summary>
            /// Reflects the PnPlanner value for minimum byte length factor in the PnPlanner input file
            /// </summary>
            internal const string PnPnPlannerByteLengthFactor = "80";

            /// <summary>
            /// Reflects the PnPlanner value ( true or false ) for drawing a border in front of the first IRT frame
            /// </summary>
            internal const string PnPnPlannerStartAlignedBorder = "true";

            /// <summary>
            /// Reflects the PnPlanner value for a given additional link delay in the PnPlanner input file
            /// </summary>
            internal const string PnPnPlannerAdditionalLinkDelay = "1000";

            /// <summary>
            /// Maximum length of an Ethernet frame in the PnPlanner input file
            /// </summary>
            internal const uint PnPnPlannerMaxFrameLength = 1440;
        }
    }
}
