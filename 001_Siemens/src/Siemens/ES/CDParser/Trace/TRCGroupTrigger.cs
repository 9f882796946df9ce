/*
 * Holds the trigger and type groups of a trace configuration plus TraceConfig, the container for
 * all five groups, with every element name taken from Resources.StringTable. TRCGroupTrigger and
 * TRCGroupType each write their fields as an XML group element and rebuild themselves from one,
 * starting from constructor defaults and overwriting the fields whose children they recognise. The
 * trigger keeps a list of data points; while parsing, its current Format picks which point type's
 * FromXML reads each point. The type group's Format decides which settings entries ToXML writes,
 * and its ParseData accepts any known entry regardless of Format. TraceConfig only holds
 * references to the groups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.ES.CDParser.Trace
{
    /// <summary>
    /// This defines the Trace "Trigger" part of the Configuration containing
    /// - group name i.e., Trigger
    /// - group version
    /// - group format
    /// </summary>
    public class TRCGroupTrigger
    {
        /// <summary>
        /// Protected with no setter, so it changes only through FromXElement; ToXML writes it as
        /// the name header.
        /// </summary>
        protected string Name;
        public uint Version;
        /// <summary>
        /// Read by ParseTraceData at the moment each data element is met, so it decides the
        /// concrete type of every parsed point.
        /// </summary>
        public string Format;

        // contains the group of trace variables or signals for measurement
        public List<ITraceDataPoint> TraceDataList = new List<ITraceDataPoint>();

        /// <summary>
        /// Leaves TraceDataList empty, so ToXML on a fresh instance writes only the three header
        /// children.
        /// </summary>
        public TRCGroupTrigger()
        {
            Name = Resources.StringTable.GetString69();
            Version = 1000000u;
            // This table entry is also the first one ParseTraceData checks, which maps it to
            // TDPUserParameter.
            Format = Resources.StringTable.GetString39(); 
        }

        /// <summary>
        /// This method creates an XML element
        /// </summary>
        /// <returns>A trigger XML element</returns>
        public XElement ToXML()
        {
            XElement groupElement;
            // Uses the same header layout as the condition and type groups: version, name and
            // format children, each with a type attribute.
            groupElement = new XElement(Resources.StringTable.GetString8(),
                new XElement(Resources.StringTable.GetString22(),
                        new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                        Version
                ),
                 new XElement(Resources.StringTable.GetString40(),
                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                    Name
                ),
                new XElement(Resources.StringTable.GetString41(),
                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                    Format
                )
            );

            // Points are appended after the header in list order, and each one serialises itself
            // through its own ToXML.
            foreach (var traceData in TraceDataList)
            {
                groupElement.Add(traceData.ToXML());
            }

            return groupElement;
        }


        /// <summary>
        /// This method creates this object from a given XML element. This includes group name,
        /// variable names, etc.
        /// </summary>
        /// <param name="groupElement">An XML element</param>
        /// <param name="isSignal">Flag that is not evaluated</param>
        /// <returns>A TRCGroupTrigger object</returns>
        public static TRCGroupTrigger FromXElement(XElement groupElement, bool isSignal)
        {
            // Null input returns null; any other element yields an instance, even one with no
            // recognised children.
            if (groupElement == null) { return null; }

            var triggerGroup = new TRCGroupTrigger();

            foreach (var childElement in groupElement.Elements().ToList())
            {
                // Upper-cased before comparison, so only upper-case table entries can match, and a
                // namespaced child never matches because XName.ToString adds the namespace.
                var elementName = childElement.Name.ToString().ToUpperInvariant();

                if (elementName == Resources.StringTable.GetString32())
                {
                    // Unparsable or negative version text falls back to 1000000, the constructor
                    // default.
                    triggerGroup.Version = uint.TryParse(childElement.Value, out uint version) ? version : 1000000u;
                }
                else if (elementName == Resources.StringTable.GetString42())
                {
                    triggerGroup.Name = childElement.Value;
                }
                else if (elementName == Resources.StringTable.GetString43())
                {
                    // Order matters here: a data element that comes before this child is parsed
                    // with the constructor's default format, not the one stored here.
                    triggerGroup.Format = childElement.Value;
                }
                else if (elementName == Resources.StringTable.GetString44())
                {
                    // Runs only when a format child with empty text was read earlier. It then
                    // takes the first child named GetString41, the name ToXML writes the format
                    // under; if there is none, Format becomes null.
                    if (string.IsNullOrEmpty(triggerGroup.Format))
                    {
                        triggerGroup.Format = groupElement.Element(Resources.StringTable.GetString41())?.Value;
                    }
                    // Each data element adds at most one point; duplicates are all kept, in
                    // document order.
                    ParseTraceData(childElement, triggerGroup);
                }
            }

            return triggerGroup;
        }

        /// <summary>
        /// Chooses a FromXML factory by comparing the upper-cased Format with four table entries in
        /// turn; the first match wins.
        /// </summary>
        protected static void ParseTraceData(XElement traceDataElement, TRCGroupTrigger triggerGroup)
        {
            ITraceDataPoint traceData = null;
            // Upper-casing only helps if the table entries are upper case; a mixed-case entry
            // could never match.
            var format = triggerGroup.Format.ToUpperInvariant();

            if (format == Resources.StringTable.GetString39())
            {
                traceData = TDPUserParameter.FromXML(traceDataElement);
            }
            else if (format == Resources.StringTable.GetString45())
            {
                traceData = TDPDccPin.FromXML(traceDataElement);
            }
            else if (format == Resources.StringTable.GetString46())
            {
                traceData = TDPInternalParam.FromXML(traceDataElement);
            }
            else if (format == Resources.StringTable.GetString47())
            {
                traceData = TDPInternalVariable.FromXML(traceDataElement);
            }

            // With an unmatched format, or a factory that returns null, the element is dropped
            // without any error and the list is unchanged.
            if (traceData != null)
            {
                triggerGroup.TraceDataList.Add(traceData);
            }
        }
    }

    /// <summary>
    /// Type group of a trace: a header plus settings entries, where Format selects one of two entry
    /// sets on output and ParseData accepts every known entry on input.
    /// </summary>
    public class TRCGroupType
    {
        protected string Name;
        public uint Version;
        public string Format;
        public string TRACE_NAME;
        /// <summary>
        /// Settings written by the four GetString73–76 formats and, for TRACE_GUID, by GetString77
        /// too.
        /// </summary>
        public ushort TRACE_GUID;
        public ushort TRACE_COUNT;
        public float RECORD_CYCLE;
        public uint SAMPLE_COUNT;
        /// <summary>
        /// Signed, unlike the other counts, so the constructor's -1 can be stored.
        /// </summary>
        public int TRIGGER_DELAY;

        /// <summary>
        /// Written only by the GetString73 format.
        /// </summary>
        public uint NUMBER_OF_TRIGGER_EVENTS;
        /// <summary>
        /// These three are written only by the GetString77 format.
        /// </summary>
        public string BASIC_SETTING;
        public ushort RECORD_COUNT;
        public float RECORD_TIMEBASE;

        /// <summary>
        /// FromXElement builds on this instance, so every setting missing from the input keeps the
        /// value set here.
        /// </summary>
        public TRCGroupType()
        {
            Name = Resources.StringTable.GetString70();
            Version = 1000000u;
            Format = Resources.StringTable.GetString71();
            TRACE_NAME = Resources.StringTable.GetString20();
            // Random.Next excludes its upper bound, so the value lies from 0 to 65534 and always
            // fits a ushort; each instance creates its own Random.
            TRACE_GUID = (ushort)new Random().Next(0, 65535);
            TRACE_COUNT = 10;
            RECORD_CYCLE = 10;
            SAMPLE_COUNT = 1;
            TRIGGER_DELAY = -1;
            NUMBER_OF_TRIGGER_EVENTS = 0;
            BASIC_SETTING = Resources.StringTable.GetString72();
            RECORD_COUNT = 1;
            RECORD_TIMEBASE = 0;
        }

        /// <summary>
        /// Leaves NUMBER_OF_TRIGGER_EVENTS, RECORD_COUNT and RECORD_TIMEBASE at 0 and BASIC_SETTING
        /// at null. LINQ to XML ignores null content, so a GetString77 ToXML then writes an empty
        /// basic-setting value.
        /// </summary>
        public TRCGroupType(string name, uint version, string format, string traceName, ushort traceGuid, ushort traceCount, float recordCycle, uint sampleCount, int triggerDelay)
        {
            Name = name;
            Version = version;
            Format = format;
            TRACE_NAME = traceName;
            TRACE_GUID = traceGuid;
            TRACE_COUNT = traceCount;
            RECORD_CYCLE = recordCycle;
            SAMPLE_COUNT = sampleCount;
            TRIGGER_DELAY = triggerDelay;
        }

        /// <summary>
        /// Writes the header, then the entries for Format. Entries after the header appear in a
        /// fixed order, which differs between the two entry sets.
        /// </summary>
        public XElement ToXML()
        {
            XElement groupElement = new XElement(Resources.StringTable.GetString8());

            groupElement.Add(new XElement(Resources.StringTable.GetString22(),
                        new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                        Version
                ));

            // create element of name
            groupElement.Add(new XElement(Resources.StringTable.GetString40(),
                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                    Name
                ));

            // create element of format
            groupElement.Add(new XElement(Resources.StringTable.GetString41(),
                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                    Format
                ));

            // Unlike the condition group's ordinal ignore-case match, this upper-cases Format and
            // compares it exactly, so the table entries must be upper case to match.
            var format = Format.ToUpperInvariant();

            // GetString73 to GetString76 share one set: trace name, GUID, trace count, record
            // cycle, sample count and trigger delay, in that order. The GUID and count use the
            // GetString30 type, the cycle GetString55 and the delay GetString85.
            if (format == Resources.StringTable.GetString73()
                || format == Resources.StringTable.GetString74()
                || format == Resources.StringTable.GetString75()
                || format == Resources.StringTable.GetString76())
            {
                // Only GetString73 puts the trigger-events entry first, ahead of the shared set.
                if (format == Resources.StringTable.GetString73())
                {
                    // create element for number of trigger events
                    groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                                new XElement(Resources.StringTable.GetString40(),
                                                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                    Resources.StringTable.GetString78()
                                                ),
                                            new XElement(Resources.StringTable.GetString52(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                                                NUMBER_OF_TRIGGER_EVENTS
                                            )
                            )
                        );
                }

                // create element for name of trace name
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString79()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            TRACE_NAME
                                        )
                        )
                    );

                // create element for name of trace guid
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString80()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString30()),
                                            TRACE_GUID
                                        )
                        )
                    );


                // create element for trace count
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString81()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString30()),
                                            TRACE_COUNT
                                        )
                        )
                    );

                // create element for record cycle
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString82()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString55()),
                                            RECORD_CYCLE
                                        )
                        )
                    );

                // create element for sample count
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString83()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                                            SAMPLE_COUNT
                                        )
                        )
                    );

                // create element for trigger delay
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString84()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString85()),
                                            TRIGGER_DELAY
                                        )
                        )
                    );
            }
            else if (format == Resources.StringTable.GetString77())
            {
                // create element for basic setting
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString86()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            BASIC_SETTING
                                        )
                        )
                    );

                // create element for record count
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString87()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString30()),
                                            RECORD_COUNT
                                        )
                        )
                    );

                // create element for record timebase
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString88()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString55()),
                                            RECORD_TIMEBASE
                                        )
                        )
                    );

                // create element for name of trace guid
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString80()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString30()),
                                            TRACE_GUID
                                        )
                        )
                    );

                // create element for sample count
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                            new XElement(Resources.StringTable.GetString40(),
                                                new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                                Resources.StringTable.GetString83()
                                            ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                                            SAMPLE_COUNT
                                        )
                        )
                    );
            }

            // Formats outside the five known ones give only the header children. The GetString77
            // set is basic setting, record count, record timebase, GUID and sample count, in that
            // order.
            return groupElement;
        }

        /// <summary>
        /// Returns null for null input; otherwise a default instance updated from the version,
        /// name, format and data children it recognises.
        /// </summary>
        public static TRCGroupType FromXElement(XElement groupElement)
        {
            if (groupElement == null) { return null; }

            var typeGroup = new TRCGroupType();

            foreach (var childElement in groupElement.Elements().ToList())
            {
                // Upper-cased, so only upper-case table entries can match, and a namespaced child
                // never does.
                var elementName = childElement.Name.ToString().ToUpperInvariant();

                if (elementName == Resources.StringTable.GetString32())
                {
                    // Falls back to 1000000 when the text is not a valid uint.
                    typeGroup.Version = uint.TryParse(childElement.Value, out uint version) ? version : 1000000u;
                }
                else if (elementName == Resources.StringTable.GetString42())
                {
                    typeGroup.Name = childElement.Value;
                }
                else if (elementName == Resources.StringTable.GetString43())
                {
                    // Stored verbatim; ToXML upper-cases it later, so any casing selects the same
                    // entry set.
                    typeGroup.Format = childElement.Value;
                }
                else if (elementName == Resources.StringTable.GetString64())
                {
                    // Entries are applied regardless of Format, so a GetString77 group can still
                    // carry a parsed TRIGGER_DELAY that ToXML will not write.
                    ParseData(childElement, typeGroup);
                }
            }

            return typeGroup;
        }

        /// <summary>
        /// Sets at most one field, chosen by the entry's upper-cased name child; unknown names are
        /// ignored.
        /// </summary>
        protected static void ParseData(XElement childElement, TRCGroupType group)
        {
            var name = childElement.Element(Resources.StringTable.GetString40())?.Value;
            var value = childElement.Element(Resources.StringTable.GetString52())?.Value;
            // An entry missing its name or value child is skipped. Empty text is "" rather than
            // null, so it reaches the fallbacks below.
            if (name == null || value == null) { return; }

            var dataName = name.ToUpperInvariant();

            if (dataName == Resources.StringTable.GetString79())
            {
                // Taken as raw text, so an empty element gives an empty trace name.
                group.TRACE_NAME = value;
            }
            else if (dataName == Resources.StringTable.GetString80())
            {
                // Unparsable text gives 1, not a random value as in the constructor; "70000" also
                // fails because it exceeds ushort.
                group.TRACE_GUID = ushort.TryParse(value, out ushort traceGuid) ? traceGuid : (ushort)1;
            }
            else if (dataName == Resources.StringTable.GetString81())
            {
                // The fallback of 10 equals the constructor default, so bad text has the same
                // effect as a missing entry.
                group.TRACE_COUNT = ushort.TryParse(value, out ushort count) ? count : (ushort)10;
            }
            else if (dataName == Resources.StringTable.GetString82())
            {
                // Parsed with the invariant culture, so "0.5" works under any locale. The fallback
                // is 1, not the constructor's 10.
                group.RECORD_CYCLE = float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float recordCycle) ? recordCycle : 1f;
            }
            else if (dataName == Resources.StringTable.GetString83())
            {
                // The fallback is 10, while the constructor default is 1.
                group.SAMPLE_COUNT = uint.TryParse(value, out uint sampleCount) ? sampleCount : 10u;
            }
            else if (dataName == Resources.StringTable.GetString84())
            {
                // int.TryParse accepts a leading sign, so "-1" is kept; non-numeric text gives 1
                // rather than the constructor's -1.
                group.TRIGGER_DELAY = int.TryParse(value, out int triggerDelay) ? triggerDelay : 1;
            }
            else if (dataName == Resources.StringTable.GetString78())
            {
                // Unparsable text gives 0, the same as the constructor default.
                group.NUMBER_OF_TRIGGER_EVENTS = uint.TryParse(value, out uint numTriggerEvents) ? numTriggerEvents : 0;
            }
            else if (dataName == Resources.StringTable.GetString86())
            {
                // Taken as raw text; no check against known settings.
                group.BASIC_SETTING = value;
            }
            else if (dataName == Resources.StringTable.GetString87())
            {
                // The fallback is 1, the same as the first constructor's default.
                group.RECORD_COUNT = ushort.TryParse(value, out ushort recordCount) ? recordCount : (ushort)1;
            }
            else if (dataName == Resources.StringTable.GetString88())
            {
                // Parsed with the invariant culture; the fallback is 0, the same as the first
                // constructor's default.
                group.RECORD_TIMEBASE = float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float timeBase) ? timeBase : 0f;
            }
        }
    }


    /// <summary>
    /// This class lists the complete trace configuration
    /// containing the header, type, trigger, condition and signal groups
    /// </summary>
    public class TraceConfig
    {
        /// <summary>
        /// Backing fields for the five groups of one trace configuration; nothing in this class
        /// serialises or cross-checks them.
        /// </summary>
        private TRCGroupHeader traceHeader;
        private TRCGroupType traceType;
        private TRCGroupTrigger traceTrigger;
        private TRCGroupCondition traceCondition;
        private TRCGroupSignal traceSignal;

        /// <summary>
        /// Each property is a plain get and set with no null check, so callers can replace a group
        /// or clear it to null.
        /// </summary>
        public TRCGroupHeader TraceHeader
        {
            get
            {
                return traceHeader;
            }
            set
            {
                traceHeader = value;
            }
        }

        public TRCGroupType TraceType
        {
            get
            {
                return traceType;
            }
            set
            {
                traceType = value;
            }
        }
        public TRCGroupTrigger TraceTrigger
        {
            get
            {
                return traceTrigger;
            }

            set
            {
                traceTrigger = value;
            }
        }
        public TRCGroupCondition TraceCondition
        {
            get
            {
                return traceCondition;
            }
            set
            {
                traceCondition = value;
            }
        }

        public TRCGroupSignal TraceSignal
        {
            get
            {
                return traceSignal;
            }

            set
            {
                traceSignal = value;
            }
        }

        /// <summary>
        /// Gives every group its own default instance, so each property is non-null until a caller
        /// replaces it.
        /// </summary>
        public TraceConfig()
        {
            TraceHeader = new TRCGroupHeader();
            TraceType = new TRCGroupType();
            TraceTrigger = new TRCGroupTrigger();
            TraceCondition = new TRCGroupCondition();
            TraceSignal = new TRCGroupSignal();
        }

        /// <summary>
        /// Stores the given references as they are, nulls included; changing a passed-in group
        /// later also changes this configuration.
        /// </summary>
        public TraceConfig(TRCGroupHeader header, TRCGroupType traceType, TRCGroupTrigger traceTrigger, TRCGroupCondition traceCondition, TRCGroupSignal traceSignal)
        {
            TraceHeader = header;
            TraceType = traceType;
            TraceTrigger = traceTrigger;
            TraceCondition = traceCondition;
            TraceSignal = traceSignal;
        }
    }
}
