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
            InputLength = (uint)inputs.Sum(item => item.DataLength);
            OutputLength = (uint)outputs.Sum(item => item.DataLength);
        }

        public Array InputDataItems { get; }

        public Array OutputDataItems { get; }

        /// <summary>
        /// Bytes of input data.
        /// </summary>
        public uint InputLength { get; }

        /// <summary>
        /// Bytes of output data.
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
            XElement relations = element.Element(GsdDescription.Ns + "ApplicationRelations");
            ApplicationRelations = relations == null ? null : new ApplicationRelations(relations);
        }

        public bool IsDCPBoundarySupported { get; }

        public bool IsPTPBoundarySupported { get; }

        /// <summary>
        /// The real-time classes, e.g. RT_CLASS_1 and RT_CLASS_3; null when not given.
        /// </summary>
        public string[] SupportedRTClasses { get; }

        public ApplicationRelations ApplicationRelations { get; }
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
        }

        public TimingProperties TimingProperties { get; }

        public TimingProperties RTClass3TimingProperties { get; }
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
