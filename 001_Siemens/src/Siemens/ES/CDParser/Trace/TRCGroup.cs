/*
 * Converts trace group settings between objects and XML: a header, signal groups that each hold a
 * list of traced data points, and five kinds of data point. Every ToXML builds a fixed sequence of
 * child elements, each tagged with a "type" attribute naming its storage type. Every reader walks
 * the direct children and upper-cases their names before matching, so element case does not
 * matter. Unknown elements are ignored, and numbers that fail to parse fall back to a default.
 * TRCGroupSignal.FromXElement sends each TRACED_DATA child to the data point reader chosen by the
 * group's Format, so the FORMAT value in effect at that moment decides the point's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.ES.CDParser.Trace
{
    /// <summary>
    /// Header block of a trace group; ToXML writes it and FromXElement reads it back into a new
    /// instance.
    /// </summary>
    public class TRCGroupHeader
    {
        // Header
        public UInt32 Version;
        /// <summary>
        /// Defaults to 0, which is also the fallback when the stored text does not parse.
        /// </summary>
        public UInt32 FormatVersion;
        public string Author;
        /// <summary>
        /// Only FromXElement sets this, and the constructor leaves it null; ToXML ignores it and
        /// writes the current time instead.
        /// </summary>
        public string Timestamp;
        public UInt16 Mode;
        public string Comment;

        /// <summary>
        /// These defaults equal the fallbacks used by FromXElement, so a missing or unparsable
        /// numeric element gives the same value as a fresh header.
        /// </summary>
        public TRCGroupHeader()
        {
            Version = 1000000;
            FormatVersion = 0x00;
            Author = "";
            Mode = 0;
            Comment = "";
        }

        /// <summary>
        /// The Timestamp element is always the local clock at the moment of the call, formatted as
        /// day.month.year hours:minutes:seconds in 24-hour form; writing a header that was read in
        /// therefore replaces its stored timestamp.
        /// </summary>
        public XElement ToXML()
        {
            return new XElement("Header",
                        new XElement("Version", new XAttribute("type", "UINT32"), this.Version),
                        new XElement("FormatVersion", new XAttribute("type", "UINT32"), this.FormatVersion),
                        new XElement("Author", new XAttribute("type", "string"), this.Author),
                        new XElement("Timestamp", new XAttribute("type", "string"), DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")),
                        new XElement("Mode", new XAttribute("type", "UINT16"), this.Mode),
                        new XElement("Comment", new XAttribute("type", "string"), this.Comment));
        }

        /// <summary>
        /// A null element gives null rather than a default header; otherwise every field starts at
        /// the constructor default and is overwritten by matching children.
        /// </summary>
        public static TRCGroupHeader FromXElement(XElement headerElement)
        {
            if (headerElement == null) { return null; }

            TRCGroupHeader header = new TRCGroupHeader();

            // Only direct children are examined; when a name repeats, the last occurrence wins
            // because each match simply overwrites the field.
            foreach (var child in headerElement.Elements().ToList())
            {
                // Upper-casing lets ToXML's mixed-case names such as "FormatVersion" match the
                // upper-case labels here.
                switch (child.Name.ToString().ToUpperInvariant())
                {
                    case "VERSION":
                        // Text outside the UInt32 range, for example "5000000000", or non-numeric
                        // text fails TryParse and yields 1000000, the constructor default.
                        header.Version = UInt32.TryParse(child.Value, out UInt32 version) ? version : 1000000;
                        break;
                    case "FORMATVERSION":
                        header.FormatVersion = UInt32.TryParse(child.Value, out UInt32 formatversion) ? formatversion : 0x00;
                        break;
                    case "AUTHOR":
                        header.Author = child.Value;
                        break;
                    case "TIMESTAMP":
                        // Kept as raw text, with no date parsing or validation.
                        header.Timestamp = child.Value;
                        break;
                    case "MODE":
                        // A value above 65535, such as "70000", fails the UInt16 parse and becomes
                        // 0.
                        header.Mode = UInt16.TryParse(child.Value, out UInt16 mode) ? mode : (UInt16)0;
                        break;
                    case "COMMENT":
                        header.Comment = child.Value;
                        break;
                    default:
                        break;
                }
            }

            return header;
        }
    }

    /// <summary>
    /// A named group with a format and an ordered list of traced data points. Format decides which
    /// ITraceDataPoint class is built when the group is read from XML.
    /// </summary>
    public class TRCGroupSignal
    {
        /// <summary>
        /// Protected, so it can be set only here and in subclasses such as TRCGroupSnapshot; it is
        /// written as the NAME element.
        /// </summary>
        protected string Name;
        public UInt32 Version;
        /// <summary>
        /// Matched case-insensitively in ParseTraceData; the default "USRPAR" means a group without
        /// a FORMAT element reads its points as TDPUserParameter.
        /// </summary>
        public string Format;

        /// <summary>
        /// Initialised inline so it is never null for a new group; FromXElement only appends to it.
        /// </summary>
        public List<ITraceDataPoint> TraceDataList = new List<ITraceDataPoint>();

        public TRCGroupSignal()
        {
            Name = "NO_NAME";
            Version = 1000000;
            Format = "USRPAR";
        }

        /// <summary>
        /// Writes Version, NAME and FORMAT, then one TRACED_DATA element per list entry in list
        /// order. The mixed case of "Version" against "NAME" still reads back, because FromXElement
        /// compares upper-cased names.
        /// </summary>
        public XElement ToXML()
        {
            var signalElement = new XElement("Signal",
                                    new XElement("Version", new XAttribute("type", "UINT32"), this.Version),
                                    new XElement("NAME", new XAttribute("type", "string"), this.Name),
                                    new XElement("FORMAT", new XAttribute("type", "string"), this.Format)
                                );

            foreach (var signal in this.TraceDataList)
            {
                signalElement.Add(signal.ToXML());
            }
            return signalElement;
        }

        /// <summary>
        /// Always builds a plain TRCGroupSignal. Children are handled in document order, so a
        /// FORMAT element that appears after some TRACED_DATA elements changes the format only for
        /// the entries that follow it. Elements with other names fall through the switch and are
        /// ignored.
        /// </summary>
        public static TRCGroupSignal FromXElement(XElement groupElement, bool isSignal)
        {
            if (groupElement == null) { return null; }

            TRCGroupSignal signalGroup = new TRCGroupSignal();

            foreach (var child in groupElement.Elements().ToList())
            {

                switch (child.Name.ToString().ToUpperInvariant())
                {
                    case "VERSION":
                        signalGroup.Version = UInt32.TryParse(child.Value, out UInt32 version) ? version : 1000000;
                        break;
                    case "NAME":
                        signalGroup.Name = child.Value;
                        break;
                    case "FORMAT":
                        signalGroup.Format = child.Value;
                        break;
                    case "TRACED_DATA":
                        // If FORMAT was read as empty text, the group retries with the first child
                        // named exactly "FORMAT". That lookup is case-sensitive, unlike the
                        // switch.
                        if (string.IsNullOrEmpty(signalGroup.Format))
                        {
                            signalGroup.Format = groupElement.Element("FORMAT")?.Value;
                        }

                        // Each TRACED_DATA child adds at most one point to TraceDataList.
                        ParseTraceData(child, signalGroup);
                        break;
                }
            }

            return signalGroup;
        }

        /// <summary>
        /// Upper-cases Format and maps USRPAR, DCCPIN, INTPAR, INTVAR and SIGNALNAME to their
        /// readers; for example "intvar" becomes INTVAR and builds a TDPInternalVariable. Any other
        /// format leaves the point null, so the element is skipped without error.
        /// </summary>
        protected static void ParseTraceData(XElement traceDataElement, TRCGroupSignal signalGroup)
        {
            ITraceDataPoint tracedataPoint = null;

            switch (signalGroup.Format.ToUpperInvariant())
            {
                case "USRPAR":
                    tracedataPoint = TDPUserParameter.FromXML(traceDataElement);
                    break;
                case "DCCPIN":
                    tracedataPoint = TDPDccPin.FromXML(traceDataElement);
                    break;
                case "INTPAR":
                    tracedataPoint = TDPInternalParam.FromXML(traceDataElement);
                    break;
                case "INTVAR":
                    tracedataPoint = TDPInternalVariable.FromXML(traceDataElement);
                    break;
                case "SIGNALNAME":
                    tracedataPoint = TDPComponentSignal.FromXML(traceDataElement);
                    break;
                default:
                    break;
            }

            // The FromXML methods shown always return a new object, so only the unmatched-format
            // case reaches this check as null.
            if (tracedataPoint != null)
            {
                signalGroup.TraceDataList.Add(tracedataPoint);
            }
        }
    }

    /// <summary>
    /// A signal group whose default Name is "Snapshot"; otherwise it inherits all fields and
    /// behaviour. Calling FromXElement through this type still runs the base static method and
    /// returns a TRCGroupSignal.
    /// </summary>
    public class TRCGroupSnapshot
        : TRCGroupSignal
    {
        public TRCGroupSnapshot()
        : base()
        {
            // Runs after base() has set "NO_NAME", replacing it.
            Name = "Snapshot";
        }

        // ToXML() is identical to TRCGroupSignal
    }


    /// <summary>
    /// Traced data point read when the group Format is SIGNALNAME. It is located by ID, DO,
    /// Component and Number and carries a DataType code.
    /// </summary>
    public class TDPComponentSignal : ITraceDataPoint
    {
        public string Name;
        public UInt16 ID;
        public UInt16 DO;
        public UInt16 Component;
        public UInt16 Number;
        public UInt16 DataType;

        /// <summary>
        /// FromXML starts from this instance, so any element absent from the XML keeps these
        /// values.
        /// </summary>
        public TDPComponentSignal()
        {
            Name = "NO_NAME";
            ID = 0;
            DO = 0;
            Component = 0;
            Number = 0;
            DataType = 0;
        }

        /// <summary>
        /// The parameter is named do_ because do is a C# keyword.
        /// </summary>
        public TDPComponentSignal(string name, UInt16 id, UInt16 do_, UInt16 component, UInt16 number, UInt16 dataType)
        {
            Name = name;
            ID = id;
            DO = do_;
            Component = component;
            Number = number;
            DataType = dataType;
        }

        /// <summary>
        /// Every data point class emits an element named TRACED_DATA, which is the name
        /// TRCGroupSignal.FromXElement looks for, so written groups read back into points.
        /// </summary>
        public XElement ToXML()
        {
            return new XElement("TRACED_DATA",
                     new XElement("NAME", new XAttribute("type", "string"), this.Name),
                     new XElement("ID", new XAttribute("type", "UINT16"), this.ID),
                     new XElement("DO", new XAttribute("type", "UINT16"), this.DO),
                     new XElement("COMPONENT", new XAttribute("type", "UINT16"), this.Component),
                     new XElement("NUMBER", new XAttribute("type", "UINT16"), this.Number),
                     new XElement("DATATYPE", new XAttribute("type", "UINT16"), this.DataType)
                   );
        }

        /// <summary>
        /// The argument must not be null, because Elements() is called on it directly; the only
        /// caller shown passes a child element it has just enumerated. Numeric fields other than
        /// DataType fall back to 0 when their text does not parse.
        /// </summary>
        public static TDPComponentSignal FromXML(XElement traceDataElement)
        {
            TDPComponentSignal newTDP = new TDPComponentSignal();

            foreach (var element in traceDataElement.Elements().ToList())
            {
                switch (element.Name.ToString().ToUpperInvariant())
                {
                    case "NAME":
                        newTDP.Name = element.Value;
                        break;
                    case "ID":
                        // A value above 65535, for example "70000", fails TryParse and becomes 0,
                        // the same as an empty element.
                        newTDP.ID = UInt16.TryParse(element.Value, out UInt16 id) ? id : (UInt16)0;
                        break;
                    case "DO":
                        newTDP.DO = UInt16.TryParse(element.Value, out UInt16 do_) ? do_ : (UInt16)0;
                        break;
                    case "COMPONENT":
                        newTDP.Component = UInt16.TryParse(element.Value, out UInt16 component) ? component : (UInt16)0;
                        break;
                    case "NUMBER":
                        newTDP.Number = UInt16.TryParse(element.Value, out UInt16 number) ? number : (UInt16)0;
                        break;
                    case "DATATYPE":
                        // DataType goes through Utils.ConvertValueToUshort instead of
                        // UInt16.TryParse, so the text forms it accepts and its fallback are
                        // whatever that helper defines.
                        newTDP.DataType = Utils.ConvertValueToUshort(element.Value);
                        break;

                    default:
                        break;
                }
            }

            return newTDP;
        }
    }

    /// <summary>
    /// Traced data point read when the group Format is DCCPIN. It is located by ID, DO,
    /// FunctionPlan, Block and Connector, with a DataType code.
    /// </summary>
    public class TDPDccPin
        : ITraceDataPoint
    {
        public string Name;
        public UInt16 ID;
        public UInt16 DO;
        public UInt16 FunctionPlan;
        public UInt16 Block;
        public UInt16 Connector;
        public UInt16 DataType;

        public TDPDccPin()
        {
            Name = "NO_NAME";
            ID = 0;
            DO = 0;
            FunctionPlan = 0;
            Block = 0;
            Connector = 0;
            DataType = 0;
        }

        /// <summary>
        /// Sets every field directly with no range checks; do_ avoids the do keyword.
        /// </summary>
        public TDPDccPin(string name, UInt16 id, UInt16 do_, UInt16 functionPlan, UInt16 block, UInt16 connector, UInt16 dataType)
        {
            Name = name;
            ID = id;
            DO = do_;
            FunctionPlan = functionPlan;
            Block = block;
            Connector = connector;
            DataType = dataType;
        }

        /// <summary>
        /// Element order follows the field order; the reader matches by name, so order does not
        /// matter when reading back.
        /// </summary>
        public XElement ToXML()
        {
            return new XElement("TRACED_DATA",
                     new XElement("NAME", new XAttribute("type", "string"), this.Name),
                     new XElement("ID", new XAttribute("type", "UINT16"), this.ID),
                     new XElement("DO", new XAttribute("type", "UINT16"), this.DO),
                     new XElement("FUNCTIONPLAN", new XAttribute("type", "UINT16"), this.FunctionPlan),
                     new XElement("BLOCK", new XAttribute("type", "UINT16"), this.Block),
                     new XElement("CONNECTOR", new XAttribute("type", "UINT16"), this.Connector),
                     new XElement("DATATYPE", new XAttribute("type", "UINT16"), this.DataType)
                   );
        }

        /// <summary>
        /// Same pattern as the other readers: start from defaults, overwrite by upper-cased child
        /// name, use 0 for unparsable UInt16 text, let the last duplicate win and ignore unknown
        /// names.
        /// </summary>
        public static TDPDccPin FromXML(XElement traceDataElement)
        {
            TDPDccPin newTDP = new TDPDccPin();

            foreach (var element in traceDataElement.Elements().ToList())
            {
                switch (element.Name.ToString().ToUpperInvariant())
                {
                    case "NAME":
                        newTDP.Name = element.Value;
                        break;
                    case "ID":
                        newTDP.ID = UInt16.TryParse(element.Value, out UInt16 id) ? id : (UInt16)0;
                        break;
                    case "DO":
                        newTDP.DO = UInt16.TryParse(element.Value, out UInt16 do_) ? do_ : (UInt16)0;
                        break;
                    case "FUNCTIONPLAN":
                        newTDP.FunctionPlan = UInt16.TryParse(element.Value, out UInt16 functionPlan) ? functionPlan : (UInt16)0;
                        break;
                    case "BLOCK":
                        newTDP.Block = UInt16.TryParse(element.Value, out UInt16 block) ? block : (UInt16)0;
                        break;
                    case "CONNECTOR":
                        newTDP.Connector = UInt16.TryParse(element.Value, out UInt16 connector) ? connector : (UInt16)0;
                        break;
                    case "DATATYPE":
                        // Uses the shared Utils conversion rather than TryParse, like every
                        // DATATYPE field in this file.
                        newTDP.DataType = Utils.ConvertValueToUshort(element.Value);
                        break;

                    default:
                        break;
                }
            }

            return newTDP;
        }
    }

    /// <summary>
    /// Traced data point read when the group Format is INTPAR. It is addressed by ID, DO, DOClass,
    /// Number, Index and Bit, with a DataType code.
    /// </summary>
    public class TDPInternalParam
    : ITraceDataPoint
    {
        public string Name;
        public UInt16 ID;
        public UInt16 DO;
        public UInt16 DOClass;
        public UInt16 Number;
        public UInt16 Index;
        public UInt16 Bit;
        public UInt16 DataType;

        public TDPInternalParam()
        {
            Name = "NO_NAME";
            ID = 0;
            DO = 0;
            DOClass = 0;
            Number = 0;
            Index = 0;
            Bit = 0;
            DataType = 0;
        }

        /// <summary>
        /// Assigns the arguments unchanged; no field is checked against a range.
        /// </summary>
        public TDPInternalParam(string name, UInt16 id, UInt16 do_, UInt16 doClass, UInt16 number, UInt16 index, UInt16 bit, UInt16 dataType)
        {
            Name = name;
            ID = id;
            DO = do_;
            DOClass = doClass;
            Number = number;
            Index = index;
            Bit = bit;
            DataType = dataType;
        }

        /// <summary>
        /// Writes all eight fields, including DOCLASS, which only this point type carries.
        /// </summary>
        public XElement ToXML()
        {
            return new XElement("TRACED_DATA",
                     new XElement("NAME", new XAttribute("type", "string"), this.Name),
                     new XElement("ID", new XAttribute("type", "UINT16"), this.ID),
                     new XElement("DO", new XAttribute("type", "UINT16"), this.DO),
                     new XElement("DOCLASS", new XAttribute("type", "UINT16"), this.DOClass),
                     new XElement("NUMBER", new XAttribute("type", "UINT16"), this.Number),
                     new XElement("INDEX", new XAttribute("type", "UINT16"), this.Index),
                     new XElement("BIT", new XAttribute("type", "UINT16"), this.Bit),
                     new XElement("DATATYPE", new XAttribute("type", "UINT16"), this.DataType)
                   );
        }

        /// <summary>
        /// Numeric children that fail UInt16 parsing become 0; DATATYPE uses the Utils helper
        /// instead.
        /// </summary>
        public static TDPInternalParam FromXML(XElement traceDataElement)
        {
            TDPInternalParam newTDP = new TDPInternalParam();

            foreach (var element in traceDataElement.Elements().ToList())
            {
                switch (element.Name.ToString().ToUpperInvariant())
                {
                    case "NAME":
                        newTDP.Name = element.Value;
                        break;
                    case "ID":
                        newTDP.ID = UInt16.TryParse(element.Value, out UInt16 id) ? id : (UInt16)0;
                        break;
                    case "DO":
                        newTDP.DO = UInt16.TryParse(element.Value, out UInt16 do_) ? do_ : (UInt16)0;
                        break;
                    case "DOCLASS":
                        newTDP.DOClass = UInt16.TryParse(element.Value, out UInt16 doClass) ? doClass : (UInt16)0;
                        break;
                    case "NUMBER":
                        newTDP.Number = UInt16.TryParse(element.Value, out UInt16 number) ? number : (UInt16)0;
                        break;
                    case "INDEX":
                        newTDP.Index = UInt16.TryParse(element.Value, out UInt16 index) ? index : (UInt16)0;
                        break;
                    case "BIT":
                        newTDP.Bit = UInt16.TryParse(element.Value, out UInt16 bit) ? bit : (UInt16)0;
                        break;
                    case "DATATYPE":
                        newTDP.DataType = Utils.ConvertValueToUshort(element.Value);
                        break;

                    default:
                        break;
                }
            }

            return newTDP;
        }
    }

    /// <summary>
    /// Traced data point read when the group Format is INTVAR. Unlike the others, it is addressed
    /// by a text Identifier together with ID, DO, Index and Bit.
    /// </summary>
    public class TDPInternalVariable
    : ITraceDataPoint
    {
        public string Name;
        public UInt16 ID;
        public UInt16 DO;
        public string Identifier;
        public UInt16 Index;
        public UInt16 Bit;
        public UInt16 DataType;

        /// <summary>
        /// DO defaults to 1 here, whereas the other point classes use 0. An absent DO element
        /// therefore stays 1, but unparsable DO text becomes 0 through the fallback in FromXML.
        /// </summary>
        public TDPInternalVariable()
        {
            Name = "NO_NAME";
            ID = 0;
            DO = 1;
            Identifier = "NO_NAME";
            Index = 0;
            Bit = 0;
            DataType = 0;
        }

        public TDPInternalVariable(string name, UInt16 id, UInt16 do_, string identifier, UInt16 index, UInt16 bit, UInt16 dataType)
        {
            Name = name;
            ID = id;
            DO = do_;
            Identifier = identifier;
            Index = index;
            Bit = bit;
            DataType = dataType;
        }

        /// <summary>
        /// IDENTIFIER is tagged as type string; the other address fields are tagged UINT16.
        /// </summary>
        public XElement ToXML()
        {
            return new XElement("TRACED_DATA",
                     new XElement("NAME", new XAttribute("type", "string"), this.Name),
                     new XElement("ID", new XAttribute("type", "UINT16"), this.ID),
                     new XElement("DO", new XAttribute("type", "UINT16"), this.DO),
                     new XElement("IDENTIFIER", new XAttribute("type", "string"), this.Identifier),
                     new XElement("INDEX", new XAttribute("type", "UINT16"), this.Index),
                     new XElement("BIT", new XAttribute("type", "UINT16"), this.Bit),
                     new XElement("DATATYPE", new XAttribute("type", "UINT16"), this.DataType)
                   );
        }

        /// <summary>
        /// Starts from the constructor defaults, so a missing IDENTIFIER element keeps "NO_NAME"
        /// and a missing DO keeps 1.
        /// </summary>
        public static TDPInternalVariable FromXML(XElement traceDataElement)
        {
            TDPInternalVariable newTDP = new TDPInternalVariable();

            foreach (var element in traceDataElement.Elements().ToList())
            {
                switch (element.Name.ToString().ToUpperInvariant())
                {
                    case "NAME":
                        newTDP.Name = element.Value;
                        break;
                    case "ID":
                        newTDP.ID = UInt16.TryParse(element.Value, out UInt16 id) ? id : (UInt16)0;
                        break;
                    case "DO":
                        newTDP.DO = UInt16.TryParse(element.Value, out UInt16 do_) ? do_ : (UInt16)0;
                        break;
                    case "IDENTIFIER":
                        // Stored as raw text, so an empty element gives an empty identifier rather
                        // than the default.
                        newTDP.Identifier = element.Value;
                        break;
                    case "INDEX":
                        newTDP.Index = UInt16.TryParse(element.Value, out UInt16 index) ? index : (UInt16)0;
                        break;
                    case "BIT":
                        newTDP.Bit = UInt16.TryParse(element.Value, out UInt16 bit) ? bit : (UInt16)0;
                        break;
                    case "DATATYPE":
                        newTDP.DataType = Utils.ConvertValueToUshort(element.Value);
                        break;

                    default:
                        break;
                }
            }

            return newTDP;
        }
    }

    /// <summary>
    /// Traced data point read when the group Format is USRPAR, the default format, so groups
    /// without a FORMAT element produce this type. It is addressed by ID, DO, Number, Index and
    /// Bit, with a DataType code.
    /// </summary>
    public class TDPUserParameter
    : ITraceDataPoint
    {
        public string Name;
        public UInt16 ID;
        public UInt16 DO;
        public UInt16 Number;
        public UInt16 Index;
        public UInt16 Bit;
        public UInt16 DataType;

        public TDPUserParameter()
        {
            Name = "NO_NAME";
            ID = 0;
            DO = 0;
            Number = 0;
            Index = 0;
            Bit = 0;
            DataType = 0;
        }

        /// <summary>
        /// Values are stored as given; do_ avoids the do keyword.
        /// </summary>
        public TDPUserParameter(string name, UInt16 id, UInt16 do_, UInt16 number, UInt16 index, UInt16 bit, UInt16 dataType)
        {
            Name = name;
            ID = id;
            DO = do_;
            Number = number;
            Index = index;
            Bit = bit;
            DataType = dataType;
        }

        /// <summary>
        /// Writes seven fields in declaration order under TRACED_DATA.
        /// </summary>
        public XElement ToXML()
        {
            return new XElement("TRACED_DATA",
                     new XElement("NAME", new XAttribute("type", "string"), this.Name),
                     new XElement("ID", new XAttribute("type", "UINT16"), this.ID),
                     new XElement("DO", new XAttribute("type", "UINT16"), this.DO),
                     new XElement("NUMBER", new XAttribute("type", "UINT16"), this.Number),
                     new XElement("INDEX", new XAttribute("type", "UINT16"), this.Index),
                     new XElement("BIT", new XAttribute("type", "UINT16"), this.Bit),
                     new XElement("DATATYPE", new XAttribute("type", "UINT16"), this.DataType)
                   );
        }

        /// <summary>
        /// Unknown children are ignored. Duplicates overwrite earlier values, and numeric text
        /// outside 0 to 65535 becomes 0.
        /// </summary>
        public static TDPUserParameter FromXML(XElement traceDataElement)
        {
            TDPUserParameter newTDP = new TDPUserParameter();

            foreach (var element in traceDataElement.Elements().ToList())
            {
                switch (element.Name.ToString().ToUpperInvariant())
                {
                    case "NAME":
                        newTDP.Name = element.Value;
                        break;
                    case "ID":
                        newTDP.ID = UInt16.TryParse(element.Value, out UInt16 id) ? id : (UInt16)0;
                        break;
                    case "DO":
                        newTDP.DO = UInt16.TryParse(element.Value, out UInt16 do_) ? do_ : (UInt16)0;
                        break;
                    case "NUMBER":
                        newTDP.Number = UInt16.TryParse(element.Value, out UInt16 number) ? number : (UInt16)0;
                        break;
                    case "INDEX":
                        newTDP.Index = UInt16.TryParse(element.Value, out UInt16 index) ? index : (UInt16)0;
                        break;
                    case "BIT":
                        newTDP.Bit = UInt16.TryParse(element.Value, out UInt16 bit) ? bit : (UInt16)0;
                        break;
                    case "DATATYPE":
                        // DataType is converted by Utils.ConvertValueToUshort, matching the other
                        // point readers.
                        newTDP.DataType = Utils.ConvertValueToUshort(element.Value);
                        break;

                    default:
                        break;
                }
            }

            return newTDP;
        }
    }
}
