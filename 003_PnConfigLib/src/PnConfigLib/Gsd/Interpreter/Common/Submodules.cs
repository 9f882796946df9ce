using System;
using System.Linq;
using System.Xml.Linq;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// A VirtualSubmoduleItem, or a pluggable SubmoduleItem of the SubmoduleList: its API, IO
    /// data, isochrone mode, parameter records and writeable I&amp;M records.
    /// </summary>
    public class VirtualSubmodule : ModuleObject
    {
        internal VirtualSubmodule(XElement element, GsdDescription description) : base(element, description)
        {
            XNamespace ns = GsdDescription.Ns;
            API = GsdDescription.Number(element, "API");
            IOData = new IOData(element.Element(ns + "IOData"));
            XElement isochroneMode = element.Element(ns + "IsochroneMode");
            IsochroneMode = isochroneMode == null ? null : new IsochroneMode(isochroneMode);
            ParameterRecordData = Common.ParameterRecordData.Read(element, description);
            XElement fRecord = element.Elements(ns + "RecordDataList").Elements(ns + "F_ParameterRecordDataItem").FirstOrDefault();
            IFParameterRecordData = fRecord == null ? null : new ParameterRecordData(fRecord, description);
            IsProfIsafeSupported = GsdDescription.Flag(element, "PROFIsafeSupported");
            Writeable_IM_Records = GsdDescription.Values(element, "Writeable_IM_Records");
            uint[] fixedInSubslots = GsdDescription.Values(element, "FixedInSubslots");
            PlugData = new ModulePlugData(fixedInSubslots, fixedInSubslots, null);
        }

        public uint API { get; }

        public IOData IOData { get; }

        public bool IsIsochroneModeSupported => IsochroneMode != null;

        /// <summary>
        /// Null when the submodule does not support isochrone mode.
        /// </summary>
        public IsochroneMode IsochroneMode { get; }

        /// <summary>
        /// The <see cref="Common.ParameterRecordData"/> of the RecordDataList; null when there are none.
        /// </summary>
        public Array ParameterRecordData { get; }

        /// <summary>
        /// The F_ParameterRecordDataItem of a PROFIsafe submodule (its index and transfer
        /// sequence); null when it has none.
        /// </summary>
        public ParameterRecordData IFParameterRecordData { get; }

        public bool IsProfIsafeSupported { get; }

        /// <summary>
        /// The I&amp;M record numbers (uint) the submodule lets a controller write; null when none.
        /// </summary>
        public Array Writeable_IM_Records { get; }

        /// <summary>
        /// The subslots the item names itself (FixedInSubslots); a useable submodule's plug data
        /// comes from the item that references it.
        /// </summary>
        public ModulePlugData PlugData { get; }
    }

    /// <summary>
    /// The cyclic data of a submodule: the DataItems of its Input and Output.
    /// </summary>
    public class IOData
    {
        internal IOData(XElement element)
        {
            XNamespace ns = GsdDescription.Ns;
            DataItem[] inputs = element?.Elements(ns + "Input").Elements(ns + "DataItem").Select(item => new DataItem(item)).ToArray() ?? new DataItem[0];
            DataItem[] outputs = element?.Elements(ns + "Output").Elements(ns + "DataItem").Select(item => new DataItem(item)).ToArray() ?? new DataItem[0];
            InputDataItems = inputs;
            OutputDataItems = outputs;
            InputLength = 8 * (uint)inputs.Sum(item => item.DataLength);
            OutputLength = 8 * (uint)outputs.Sum(item => item.DataLength);
        }

        public Array InputDataItems { get; }

        public Array OutputDataItems { get; }

        /// <summary>
        /// Bits of input data.
        /// </summary>
        public uint InputLength { get; }

        /// <summary>
        /// Bits of output data.
        /// </summary>
        public uint OutputLength { get; }
    }

    /// <summary>
    /// One DataItem of the IO data; its length comes from its data type, or from its Length
    /// attribute for strings.
    /// </summary>
    public class DataItem
    {
        internal DataItem(XElement element)
        {
            UseAsBits = GsdDescription.Flag(element, "UseAsBits");
            DataLength = GsdDescription.Number(element, "Length", RefData.SizeOf((string)element.Attribute("DataType")));
        }

        public uint DataLength { get; }

        public bool UseAsBits { get; }
    }

    /// <summary>
    /// The IsochroneMode element: the data cycle (T_DC, in units of T_DC_Base × 31.25 µs) and
    /// the input and output times (T_IO, in units of T_IO_Base ns).
    /// </summary>
    public class IsochroneMode
    {
        internal IsochroneMode(XElement element)
        {
            T_DC_Base = GsdDescription.Number(element, "T_DC_Base");
            T_DC_Min = GsdDescription.Number(element, "T_DC_Min");
            T_DC_Max = GsdDescription.Number(element, "T_DC_Max");
            T_IO_Base = GsdDescription.Number(element, "T_IO_Base");
            T_IO_InputMin = GsdDescription.Number(element, "T_IO_InputMin");
            T_IO_OutputMin = GsdDescription.Number(element, "T_IO_OutputMin");
            IsIsochroneModeRequired = GsdDescription.Flag(element, "IsochroneModeRequired");
        }

        public uint T_DC_Base { get; }

        public uint T_DC_Min { get; }

        public uint T_DC_Max { get; }

        public uint T_IO_Base { get; }

        public uint T_IO_InputMin { get; }

        public uint T_IO_OutputMin { get; }

        public bool IsIsochroneModeRequired { get; }
    }

    /// <summary>
    /// An item of a SystemDefinedSubmoduleList (an interface or a port) in its fixed subslot.
    /// </summary>
    public class SystemDefinedSubmoduleObject : ModuleObject
    {
        internal SystemDefinedSubmoduleObject(XElement element, GsdDescription description) : base(element, description)
        {
            SubslotNumber = GsdDescription.Number(element, "SubslotNumber");
            NameTextID = (string)element.Attribute("TextId");
            Name = description.Text(NameTextID) ?? Info.Name;
            IsParameterizationDisallowed = GsdDescription.Flag(element, "ParameterizationDisallowed");
            ParameterRecordData = Common.ParameterRecordData.Read(element, description);
            Writeable_IM_Records = GsdDescription.Values(element, "Writeable_IM_Records");
        }

        public uint SubslotNumber { get; }

        public string Name { get; }

        public string NameTextID { get; }

        public bool IsParameterizationDisallowed { get; }

        /// <summary>
        /// The <see cref="Common.ParameterRecordData"/> of the RecordDataList; null when there are none.
        /// </summary>
        public Array ParameterRecordData { get; }

        public Array Writeable_IM_Records { get; }
    }

    /// <summary>
    /// An InterfaceSubmoduleItem: the real-time classes, the boundaries it supports and its
    /// application relations.
    /// </summary>
    public class InterfaceSubmodule : SystemDefinedSubmoduleObject
    {
        internal InterfaceSubmodule(XElement element, GsdDescription description) : base(element, description)
        {
            IsDCPBoundarySupported = GsdDescription.Flag(element, "DCP_BoundarySupported");
            IsPTPBoundarySupported = GsdDescription.Flag(element, "PTP_BoundarySupported");
            SupportedRTClasses = GsdDescription.Tokens(element, "SupportedRT_Classes");
            string rtClass = (string)element.Attribute("SupportedRT_Class");
            SupportedRTClass = rtClass != null && rtClass.EndsWith("3") ? RTClasses.RT_CLASS_3 : rtClass != null && rtClass.EndsWith("2") ? RTClasses.RT_CLASS_2 : RTClasses.RT_CLASS_1;
            XElement relations = element.Element(GsdDescription.Ns + "ApplicationRelations");
            ApplicationRelations = relations == null ? null : new ApplicationRelations(relations);
            SupportedProtocols = GsdDescription.Tokens(element, "SupportedProtocols");
            IsIsochroneModeSupported = GsdDescription.Flag(element, "IsochroneModeSupported");
            IsDcpHelloSupported = GsdDescription.Flag(element, "DCP_HelloSupported");
            IsDelayMeasurementSupported = GsdDescription.Flag(element, "DelayMeasurementSupported");
            IsNetworkComponentDiagnosisSupported = GsdDescription.Flag(element, "NetworkComponentDiagnosisSupported");
            PdevCombinedObjectSupported = GsdDescription.Flag(element, "PDEV_CombinedObjectSupported");

            XElement sync = element.Element(GsdDescription.Ns + "SynchronisationMode");
            string[] roles = GsdDescription.Tokens(sync, "SupportedRole") ?? new string[0];
            bool master = roles.Contains("SyncMaster"), slave = roles.Contains("SyncSlave"), redundant = roles.Contains("SyncMasterRedundant");
            SupportedSynchronisationRole = redundant ? (slave ? SynchronisationRoles.RedundantMasterSlave : SynchronisationRoles.RedundantMaster)
                : master ? (slave ? SynchronisationRoles.MasterSlave : SynchronisationRoles.Master) : slave ? SynchronisationRoles.Slave : SynchronisationRoles.none;
            SupportedSyncProtocols = GsdDescription.Tokens(sync, "SupportedSyncProtocols");
            PllMax = GsdDescription.Number(sync, "T_PLL_MAX", 1000);
            PeerToPeerJitter = GsdDescription.Number(sync, "PeerToPeerJitter");

            XElement rtClass3 = element.Element(GsdDescription.Ns + "RT_Class3Properties");
            RtClass3StartupMode = GsdDescription.Tokens(rtClass3, "StartupMode");
            ForwardingMode = GsdDescription.Tokens(rtClass3, "ForwardingMode");
            MaxBridgeDelay = GsdDescription.Number(rtClass3, "MaxBridgeDelay");
            MaxBridgeDelayFfw = GsdDescription.Number(rtClass3, "MaxBridgeDelayFFW");
            MaxDfpFeed = GsdDescription.Number(rtClass3, "MaxDFP_Feed");
            MaxDfpFrames = GsdDescription.Number(rtClass3, "MaxDFP_Frames");
            AlignDfpSubframes = GsdDescription.Flag(rtClass3, "AlignDFP_Subframes");
            DfpOutboundTruncationSupported = GsdDescription.Flag(rtClass3, "DFP_OutboundTruncationSupported");
            string fragmentation = (string)rtClass3?.Attribute("FragmentationType");
            FragmentationType = fragmentation == "Dynamic" ? FragmentationTypes.ntsc_red : fragmentation == "Static" ? FragmentationTypes.ntsc_yellow : FragmentationTypes.none;
            MinFso = GsdDescription.Number(rtClass3, "MinFSO");
            MaxRetentionTime = GsdDescription.Number(rtClass3, "MaxRetentionTime");
            MinYellowTime = GsdDescription.Number(rtClass3, "MinYellowTime");
            YellowSafetyMargin = GsdDescription.Number(rtClass3, "YellowSafetyMargin");
            MaxFrameStartTime = GsdDescription.Number(rtClass3, "MaxFrameStartTime");
            MinNrtGap = GsdDescription.Number(rtClass3, "MinNRT_Gap");

            XElement redundancy = element.Element(GsdDescription.Ns + "MediaRedundancy");
            IsMrpSupported = redundancy != null;
            MrSupportedRoles = Roles(redundancy, "SupportedRole");
            string[] multipleRoles = Roles(redundancy, "SupportedMultipleRole");
            IsMrSupportedMultipleRoles = multipleRoles.Length > 0;
            MrSupportedMultipleRoles = multipleRoles.Select(role => role == "Client" ? MediaRedundancyRoles.MRP_ROLE_CLIENT
                : role == "Manager" ? MediaRedundancyRoles.MRP_ROLE_MANAGER : MediaRedundancyRoles.MRP_ROLE_AUTOMANAGER).ToArray();
            MaxMRPInstances = GsdDescription.Number(redundancy, "MaxMRP_Instances", 1);
            IsMrtSupported = GsdDescription.Flag(redundancy, "MRT_Supported");
            AdditionalForwardingRulesSupported = GsdDescription.Flag(redundancy, "AdditionalForwardingRulesSupported");
            AdditionalMrpProtocolsSupportedExt = GsdDescription.Flag(redundancy, "AdditionalProtocolsSupported") ? AddProtocolsSupported.CMReqPdu : AddProtocolsSupported.None;
        }

        /// <summary>
        /// The roles of a MediaRedundancy list, separated by ";" (a role such as "Manager (Auto)"
        /// holds a blank).
        /// </summary>
        private static string[] Roles(XElement redundancy, string attribute)
        {
            return ((string)redundancy?.Attribute(attribute) ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(role => role.Trim()).ToArray();
        }

        public bool IsDCPBoundarySupported { get; }

        public bool IsPTPBoundarySupported { get; }

        /// <summary>
        /// The real-time classes, e.g. RT_CLASS_1 and RT_CLASS_3; null when not given.
        /// </summary>
        public string[] SupportedRTClasses { get; }

        /// <summary>
        /// The single class of SupportedRT_Class in older descriptions; RT_CLASS_1 when not given.
        /// </summary>
        public RTClasses SupportedRTClass { get; }

        public ApplicationRelations ApplicationRelations { get; }

        public string[] SupportedProtocols { get; }

        public bool IsIsochroneModeSupported { get; }

        public bool IsDcpHelloSupported { get; }

        public bool IsDelayMeasurementSupported { get; }

        public bool IsNetworkComponentDiagnosisSupported { get; }

        public bool PdevCombinedObjectSupported { get; }

        public SynchronisationRoles SupportedSynchronisationRole { get; }

        public string[] SupportedSyncProtocols { get; }

        /// <summary>
        /// T_PLL_MAX in ns, 1000 when not given.
        /// </summary>
        public uint PllMax { get; }

        public uint PeerToPeerJitter { get; }

        /// <summary>
        /// The startup modes of RT class 3 ("Legacy", "Advanced"); null when not given.
        /// </summary>
        public string[] RtClass3StartupMode { get; }

        /// <summary>
        /// "Absolute" and/or "Relative"; null when not given.
        /// </summary>
        public string[] ForwardingMode { get; }

        public uint MaxBridgeDelay { get; }

        public uint MaxBridgeDelayFfw { get; }

        public uint MaxDfpFeed { get; }

        public uint MaxDfpFrames { get; }

        public bool AlignDfpSubframes { get; }

        public bool DfpOutboundTruncationSupported { get; }

        public FragmentationTypes FragmentationType { get; }

        public uint MinFso { get; }

        public uint MaxRetentionTime { get; }

        public uint MinYellowTime { get; }

        public uint YellowSafetyMargin { get; }

        public uint MaxFrameStartTime { get; }

        public uint MinNrtGap { get; }

        /// <summary>
        /// True when the interface has a MediaRedundancy element.
        /// </summary>
        public bool IsMrpSupported { get; }

        /// <summary>
        /// "Client", "Manager", "Manager (Auto)".
        /// </summary>
        public string[] MrSupportedRoles { get; }

        public bool IsMrSupportedMultipleRoles { get; }

        /// <summary>
        /// The <see cref="MediaRedundancyRoles"/> of SupportedMultipleRole.
        /// </summary>
        public Array MrSupportedMultipleRoles { get; }

        /// <summary>
        /// 1 when not given.
        /// </summary>
        public uint MaxMRPInstances { get; }

        public bool IsMrtSupported { get; }

        public bool AdditionalForwardingRulesSupported { get; }

        public AddProtocolsSupported AdditionalMrpProtocolsSupportedExt { get; }
    }

    /// <summary>
    /// The ApplicationRelations of an interface: the timing of RT and of RT class 3.
    /// </summary>
    public class ApplicationRelations
    {
        internal ApplicationRelations(XElement element)
        {
            XElement timing = element.Element(GsdDescription.Ns + "TimingProperties");
            XElement rtClass3Timing = element.Element(GsdDescription.Ns + "RT_Class3TimingProperties");
            TimingProperties = timing == null ? null : new TimingProperties(timing);
            RTClass3TimingProperties = rtClass3Timing == null ? null : new TimingProperties(rtClass3Timing);
            NumberOfAr = GsdDescription.Number(element, "NumberOfAR", 1);
            NumberOfAdditionalInputCr = GsdDescription.Number(element, "NumberOfAdditionalInputCR");
            NumberOfAdditionalOutputCr = GsdDescription.Number(element, "NumberOfAdditionalOutputCR");
            MaxNumberOfInputCr = GsdDescription.Number(element, "MaxNumberOfInputCR");
            MaxNumberOfOutputCr = GsdDescription.Number(element, "MaxNumberOfOutputCR");
            Rtc12StartupMode = GsdDescription.Tokens(element, "StartupMode");
        }

        public TimingProperties TimingProperties { get; }

        public TimingProperties RTClass3TimingProperties { get; }

        /// <summary>
        /// How many application relations the device keeps at once; 1 when not given.
        /// </summary>
        public uint NumberOfAr { get; }

        public uint NumberOfAdditionalInputCr { get; }

        public uint NumberOfAdditionalOutputCr { get; }

        /// <summary>
        /// The most input and output communication relations; 0 when not limited.
        /// </summary>
        public uint MaxNumberOfInputCr { get; }

        public uint MaxNumberOfOutputCr { get; }

        /// <summary>
        /// The startup modes of RT classes 1 and 2 ("Legacy", "Advanced"); null when not given.
        /// </summary>
        public string[] Rtc12StartupMode { get; }
    }

    /// <summary>
    /// Send clocks and reduction ratios (uint): SendClock defaults to 32 (1 ms) and ReductionRatio
    /// to 1 … 512 as the standard says; the power-of-two and other lists default to ReductionRatio.
    /// </summary>
    public class TimingProperties
    {
        internal TimingProperties(XElement element)
        {
            uint[] reductionRatio = GsdDescription.Values(element, "ReductionRatio") ?? new uint[] { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512 };
            SendClock = GsdDescription.Values(element, "SendClock") ?? new uint[] { 32 };
            ReductionRatio = reductionRatio;
            ReductionRatioPow2 = GsdDescription.Values(element, "ReductionRatioPow2") ?? reductionRatio;
            ReductionRatioNonPow2 = GsdDescription.Values(element, "ReductionRatioNonPow2") ?? reductionRatio;
            MaxReductionRatioIsochroneMode = GsdDescription.Number(element, "MaxReductionRatioIsochroneMode");
        }

        public Array SendClock { get; }

        public Array ReductionRatio { get; }

        public Array ReductionRatioPow2 { get; }

        public Array ReductionRatioNonPow2 { get; }

        public uint MaxReductionRatioIsochroneMode { get; }
    }

    /// <summary>
    /// A PortSubmoduleItem: its medium types (MAU types) and whether it can be switched off.
    /// </summary>
    public class PortSubmodule : SystemDefinedSubmoduleObject
    {
        internal PortSubmodule(XElement element, GsdDescription description) : base(element, description)
        {
            XElement mauTypeList = element.Element(GsdDescription.Ns + "MAUTypeList");
            MAUTypeList = mauTypeList == null ? null : new MauTypeList(mauTypeList);
            MAUTypes = GsdDescription.Values(element, "MAUTypes");
            string mauType = (string)element.Attribute("MAUType");
            MAUType = mauType == "100BASETXFD" ? MauTypes.Copper100MbitFullDuplex
                : mauType == "100BASEFXFD" ? MauTypes.Fiber100MbitFullDuplex : MauTypes.Undefined;
            IsPortDeactivationSupported = GsdDescription.Flag(element, "PortDeactivationSupported");
            FiberOpticTypes = GsdDescription.Values(element, "FiberOpticTypes");
            IsCheckMauTypeSupportedAttributePresent = element.Attribute("CheckMAUTypeSupported") != null;
            IsCheckMauTypeSupported = GsdDescription.Flag(element, "CheckMAUTypeSupported");
            IsCheckMauTypeDifferenceSupportedAttributePresent = element.Attribute("CheckMAUTypeDifferenceSupported") != null;
            IsCheckMauTypeDifferenceSupported = GsdDescription.Flag(element, "CheckMAUTypeDifferenceSupported");
            IsDefaultRingport = GsdDescription.Flag(element, "IsDefaultRingport");
            SupportsRingportConfig = GsdDescription.Flag(element, "SupportsRingportConfig");
            IsPowerBudgetControlSupported = GsdDescription.Flag(element, "PowerBudgetControlSupported");
            string shortPreamble = (string)element.Attribute("ShortPreamble100MBitSupported");
            IsShortPreamble100MBitSupportedExt = shortPreamble == null ? ShortPreamble100MBitSupported.Unspecified
                : GsdDescription.Flag(element, "ShortPreamble100MBitSupported") ? ShortPreamble100MBitSupported.Supported : ShortPreamble100MBitSupported.NotSupported;
            string linkState = (string)element.Attribute("LinkStateDiagnosisCapability");
            LinkStateDiagnosisCapability = linkState == "Up" ? LinkStateDiagnosisCapabilities.Up : linkState == "Down" ? LinkStateDiagnosisCapabilities.Down
                : linkState == "Up+Down" ? LinkStateDiagnosisCapabilities.UpAndDown : LinkStateDiagnosisCapabilities.None;
            MaxPortRxDelay = GsdDescription.Number(element, "MaxPortRxDelay");
            MaxPortTxDelay = GsdDescription.Number(element, "MaxPortTxDelay");
        }

        public MauTypeList MAUTypeList { get; }

        /// <summary>
        /// The MAU type numbers (uint) of the MAUTypes attribute; null when not given.
        /// </summary>
        public Array MAUTypes { get; }

        /// <summary>
        /// The single MAU type of older descriptions.
        /// </summary>
        public MauTypes MAUType { get; }

        public bool IsPortDeactivationSupported { get; }

        /// <summary>
        /// The fiber optic type numbers (uint); null when not given.
        /// </summary>
        public Array FiberOpticTypes { get; }

        public bool IsCheckMauTypeSupported { get; }

        public bool IsCheckMauTypeSupportedAttributePresent { get; }

        public bool IsCheckMauTypeDifferenceSupported { get; }

        public bool IsCheckMauTypeDifferenceSupportedAttributePresent { get; }

        public bool IsDefaultRingport { get; }

        public bool SupportsRingportConfig { get; }

        /// <summary>
        /// A port that can be configured as a ring port.
        /// </summary>
        public bool IsMrpSupported => SupportsRingportConfig;

        public bool IsPowerBudgetControlSupported { get; }

        public ShortPreamble100MBitSupported IsShortPreamble100MBitSupportedExt { get; }

        public LinkStateDiagnosisCapabilities LinkStateDiagnosisCapability { get; }

        /// <summary>
        /// The receive and send delays of the port in ns; 0 when not given.
        /// </summary>
        public uint MaxPortRxDelay { get; }

        public uint MaxPortTxDelay { get; }
    }

    /// <summary>
    /// The MAUTypeList of a port: its <see cref="MauTypeItem"/>s.
    /// </summary>
    public class MauTypeList
    {
        internal MauTypeList(XElement element)
        {
            MAUTypeItems = element.Elements(GsdDescription.Ns + "MAUTypeItem").Select(item => new MauTypeItem(GsdDescription.Number(item, "Value"))).ToArray();
        }

        public Array MAUTypeItems { get; }
    }

    public class MauTypeItem
    {
        internal MauTypeItem(uint value)
        {
            Value = value;
        }

        public uint Value { get; }
    }
}
