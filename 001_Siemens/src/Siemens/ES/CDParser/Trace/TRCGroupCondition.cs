/*
 * Builds and reads the condition group of a trace configuration as LINQ to XML elements, with
 * every element name and fixed value taken from Resources.StringTable. ToXML always writes three
 * header children (version, name, format). Format then picks which data entries follow: a start
 * value, one or two compare values written as float or truncated to uint, or the function group
 * handle. FromXElement starts from a default-constructed instance and overwrites fields from the
 * children it recognises, handing each data entry to ParseData. ParseData routes by the entry's
 * own name child and never reads Format, so the order of children in the input does not matter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;


namespace Siemens.ES.CDParser.Trace
{
    /// <summary>
    /// This class is used to handle the "CONDITION" group of trace containing different condition formats.
    /// Depending on the format, the group carries the start value, one or two compare values,
    /// or the function group handle.
    /// </summary>
    public class TRCGroupCondition
    {
        /// <summary>
        /// Protected with no setter, so outside the class it only changes through FromXElement;
        /// ToXML writes it as the group's name entry.
        /// </summary>
        protected string Name;
        public uint Version;
        /// <summary>
        /// Chooses the ToXML branch and so which data entries are emitted; ParseData never consults
        /// it.
        /// </summary>
        public string Format;

        /// <summary>
        /// Compare values, written as float by some formats and cast to uint by others; COMP_Value2
        /// is only emitted by the two-value formats.
        /// </summary>
        public float COMP_Value1;
        public float COMP_Value2;

        /// <summary>
        /// Emitted only when Format matches the constructor's default format string.
        /// </summary>
        public uint Start;

        /// <summary>
        /// Emitted only by the GetString61 format branch.
        /// </summary>
        public uint FG_Handle;

        /// <summary>
        /// These defaults matter beyond construction: FromXElement builds on a default instance, so
        /// any field whose child is missing from the input keeps the value set here.
        /// </summary>
        public TRCGroupCondition()
        {
            Name = Resources.StringTable.GetString49();
            // The same value is FromXElement's fallback when the version text does not parse as
            // uint.
            Version = 1000000u;
            Format = Resources.StringTable.GetString50();
            COMP_Value1 = 5f;
            // The parse fallback for both compare values is 0, not these values, so a present but
            // unparsable entry and a missing entry end up different.
            COMP_Value2 = -5f;
            Start = 1u;
            FG_Handle = 0;
        }

        /// <summary>
        /// The three header children are each a text element whose type attribute is GetString19,
        /// followed by zero, one or two data children, each holding a name element and a typed
        /// value element.
        /// </summary>
        public XElement ToXML()
        {
            XElement groupElement;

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

            // Matching is ordinal and ignores case, and the static string.Equals returns false for
            // a null Format, so null falls through every branch. The GetString53 and GetString56
            // branches write only value 1 as float. GetString57 and GetString59 write values 1 and
            // 2 as float. GetString60 and GetString63 cast both to uint, dropping any fraction, so
            // 5.9f is written as 5.
            if (string.Equals(Format, Resources.StringTable.GetString50(), StringComparison.OrdinalIgnoreCase))
            {

                // The start entry pairs the GetString51 name with Start under the same unsigned
                // type attribute the version header uses.
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                    new XElement(Resources.StringTable.GetString40(),
                                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                        Resources.StringTable.GetString51()
                                    ),
                                    new XElement(Resources.StringTable.GetString52(),
                                        new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                                        Start
                            )
                        )
                );

            }
            else if (string.Equals(Format, Resources.StringTable.GetString53(), StringComparison.OrdinalIgnoreCase))
            {
                // create an element for value 1
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            Resources.StringTable.GetString54()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString55()),
                                            COMP_Value1
                                        )
                            )
                 );
            }
            else if (string.Equals(Format, Resources.StringTable.GetString56(), StringComparison.OrdinalIgnoreCase))
            {
                // create an element for value 1
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            Resources.StringTable.GetString54()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString55()),
                                            COMP_Value1
                                        )
                            )
                );
            }
            else if (string.Equals(Format, Resources.StringTable.GetString57(), StringComparison.OrdinalIgnoreCase))
            {
                // create an element for value 1
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            Resources.StringTable.GetString54()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString55()),
                                            COMP_Value1
                                        )
                            )
                 );

                // create an element for value 2
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            Resources.StringTable.GetString58()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString55()),
                                    COMP_Value2
                                )
                            )
                );
            }
            else if (string.Equals(Format, Resources.StringTable.GetString59(), StringComparison.OrdinalIgnoreCase))
            {
                // create an element for value 1
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            Resources.StringTable.GetString54()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString55()),
                                            COMP_Value1
                                        )
                            )
                 );

                // create an element for value 2
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                          Resources.StringTable.GetString58()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString55()),
                                    COMP_Value2
                                )
                            )
                );
            }
            else if (string.Equals(Format, Resources.StringTable.GetString60(), StringComparison.OrdinalIgnoreCase))
            {
                // create an element for value 1
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            Resources.StringTable.GetString54()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                                            (uint)COMP_Value1
                                        )
                            )
                 );

                // create an element for value 2
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                          Resources.StringTable.GetString58()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                                    (uint)COMP_Value2
                                )
                            )
                );
            }
            else if (string.Equals(Format, Resources.StringTable.GetString61(), StringComparison.OrdinalIgnoreCase))
            {
                // create an element for the function group handle
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            Resources.StringTable.GetString62()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                                            FG_Handle
                                )
                            )
                 );
            } else if(string.Equals(Format, Resources.StringTable.GetString63(), StringComparison.OrdinalIgnoreCase))
            {
                // create an element for value 1
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                            Resources.StringTable.GetString54()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                                            (uint)COMP_Value1
                                        )
                            )
                 );

                // create an element for value 2
                groupElement.Add(new XElement(Resources.StringTable.GetString9(),
                                        new XElement(Resources.StringTable.GetString40(),
                                            new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString26()),
                                          Resources.StringTable.GetString58()
                                        ),
                                        new XElement(Resources.StringTable.GetString52(),
                                    new XAttribute(Resources.StringTable.GetString19(), Resources.StringTable.GetString23()),
                                    (uint)COMP_Value2
                                )
                            )
                );
            }
            // When Format matches no branch, the element holds only the three header children.
            return groupElement;
        }

        /// <summary>
        /// Returns a new instance, or null for null input rather than a default one; unrecognised
        /// children are skipped without error.
        /// </summary>
        public static TRCGroupCondition FromXElement(XElement groupElement)
        {
            if (groupElement == null) { return null; }

            var conditionGroup = new TRCGroupCondition();

            // Walks direct children only; the name and value inside a data entry are read one
            // level down by ParseData.
            foreach (var childElement in groupElement.Elements().ToList())
            {
                // XName.ToString includes a namespace in braces, so a namespaced child never
                // matches. Because the name is upper-cased, it can only match table entries that
                // are themselves upper case.
                var elementName = childElement.Name.ToString().ToUpperInvariant();

                if (elementName == Resources.StringTable.GetString32())
                {
                    // Non-numeric, negative or out-of-range text falls back to 1000000; for
                    // example "abc" gives 1000000.
                    conditionGroup.Version = uint.TryParse(childElement.Value, out uint version) ? version : 1000000u;
                }
                else if (elementName == Resources.StringTable.GetString42())
                {
                    // Stored as raw text, so an empty element yields an empty name.
                    conditionGroup.Name = childElement.Value;
                }
                else if (elementName == Resources.StringTable.GetString43())
                {
                    // Stored verbatim, so any casing survives and ToXML's case-insensitive
                    // comparison still selects the branch.
                    conditionGroup.Format = childElement.Value;
                }
                else if (elementName == Resources.StringTable.GetString64())
                {
                    // Each data entry is applied on its own; when two entries carry the same name,
                    // the later one overwrites the earlier.
                    ParseData(childElement, conditionGroup);
                }
            }

            return conditionGroup;
        }

        /// <summary>
        /// Sets at most one field per call, chosen by the entry's upper-cased name; names outside
        /// the four known ones are ignored.
        /// </summary>
        protected static void ParseData(XElement childElement, TRCGroupCondition group)
        {
            var name = childElement.Element(Resources.StringTable.GetString40())?.Value;
            var value = childElement.Element(Resources.StringTable.GetString52())?.Value;
            // An entry missing either child is skipped. An empty element has Value "" rather than
            // null, so it passes this check and reaches the parse fallback below.
            if (name == null || value == null) { return; }

            var dataName = name.ToUpperInvariant();

            if (dataName == Resources.StringTable.GetString65())
            {
                // The invariant culture makes "2.5" parse as 2.5 whatever the machine locale,
                // while "2,5" fails and gives 0; this matches the culture-independent way LINQ to
                // XML writes float content.
                group.COMP_Value1 = float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float val1) ? val1 : 0f;
            }
            else if (dataName == Resources.StringTable.GetString66())
            {
                // Same parsing and fallback as value 1: an unparsable value becomes 0, not the
                // constructor's -5.
                group.COMP_Value2 = float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float val2) ? val2 : 0f;
            }
            else if (dataName == Resources.StringTable.GetString67())
            {
                // The uint parse uses the current culture and integer style, so "-1" or "1.5" fail
                // and Start becomes 1.
                group.Start = uint.TryParse(value, out uint startValue) ? startValue : 1u;
            }
            else if (dataName == Resources.StringTable.GetString68())
            {
                // Unparsable text gives handle 0, the same as the constructor default.
                group.FG_Handle = uint.TryParse(value, out uint handle) ? handle : 0;
            }
        }
    }
}
