/*
 * Reads and edits values in ACX XML documents through XPath expressions and element walks whose
 * names all come from StringTable fragments. Public readers build an XPath from group, component
 * and const names and pass it to Read, which collects the text of every matching element. Writers
 * find an element by XPath or by its name child and overwrite its text in place. ReadParameters
 * finds each parameter's header element by number, picks the value at the parameter's index and
 * converts it through Cast using the access-type attribute. ReadComponents turns component
 * elements into sComponent records with their consts, and no state is kept between calls.
 */
namespace AcxFileHelpers
{
    using Resources;
    using Siemens.ES.DataHandler;
    using Siemens.ES.OmsPlus;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.XPath;

    /// <summary>
    /// Reads and writes values of ACX documents.
    /// </summary>
    internal class AcxXmlHelper
    {
        /// <summary>
        /// Read a parameter value for a specific component which is identified
        /// by the component name.
        /// </summary>
        public static List<string> ReadValueList(XDocument xdoc, string componentName, string constName)
        {
            // The XPath is the component name and const name spliced between three fixed
            // fragments; only the two arguments vary between calls.
            string parameterName = StringTable.ResourceText0()
                + componentName
                + StringTable.ResourceText1()
                + constName
                + StringTable.ResourceText2();

            // Returns every match in document order; an empty list means nothing matched and is
            // not treated as an error.
            return AcxXmlHelper.Read(xdoc, parameterName);
        }

        /// <summary>
        /// Read a parameter value for a specific group and component name.
        /// </summary>
        public static string ReadFirstValue(XDocument xdoc, string groupName, string componentName, string constName)
        {
            // Unlike ReadValueList, the path also carries a group name, and the parts are joined
            // with different fragments.
            string parameterName =
                StringTable.ResourceText0()
                + groupName
                + StringTable.ResourceText3()
                + componentName
                + StringTable.ResourceText4()
                + constName
                + StringTable.ResourceText2();

            List<string> readValue = AcxXmlHelper.Read(xdoc, parameterName);
            // Only the first match is returned; any further matches are dropped.
            if (readValue.Count != 0)
                return readValue.First();

            // When nothing matches, a fixed fallback text from the string table is returned
            // instead of null or an exception.
            return StringTable.ResourceText5();
        }

        /// <summary>
        /// Sets the flags that enable or disable the positioning function.
        /// </summary>
        public static bool SetCommonFlags(
            ref XDocument xdoc,
            bool enable,
            bool isS200PTI)
        {
            string parameterName = StringTable.ResourceText6();

            // Write's result is not checked here: a flag whose element is missing is skipped, and
            // the remaining flags are still written.
            AcxXmlHelper.Write(
                ref xdoc,
                parameterName,
                enable
                    ? StringTable.ResourceText8()
                    : StringTable.ResourceText7());

            parameterName = StringTable.ResourceText9();

            AcxXmlHelper.Write(
                ref xdoc,
                parameterName,
                enable
                    ? StringTable.ResourceText8()
                    : StringTable.ResourceText7());

            parameterName = StringTable.ResourceText10();

            AcxXmlHelper.Write(
                ref xdoc,
                parameterName,
                enable
                    ? StringTable.ResourceText8()
                    : StringTable.ResourceText7());

            parameterName = StringTable.ResourceText11();

            AcxXmlHelper.Write(
                ref xdoc,
                parameterName,
                enable
                    ? StringTable.ResourceText8()
                    : StringTable.ResourceText7());

            // The fifth flag is written only when isS200PTI is false, so with the flag set at most
            // four elements change.
            if (!isS200PTI)
            {
                parameterName = StringTable.ResourceText12();

                AcxXmlHelper.Write(
                    ref xdoc,
                    parameterName,
                    enable
                        ? StringTable.ResourceText8()
                        : StringTable.ResourceText7());
            }

            // Always true, whatever Write reported, so this result does not show whether any
            // element was found.
            return true;
        }

        /// <summary>
        /// Sets the flag that switches between rotating and linear motion.
        /// </summary>
        public static bool SetMotionFlag(
            ref XDocument xdoc,
            bool rotatingMode)
        {
            string paraName = StringTable.ResourceText13();

            // Unlike SetCommonFlags, this returns Write's result, so false means the flag element
            // was absent and nothing changed.
            return AcxXmlHelper.Write(
                ref xdoc,
                paraName,
                rotatingMode
                    ? StringTable.ResourceText8()
                    : StringTable.ResourceText7());
        }

        /// <summary>
        /// Only the first element matching the XPath is changed; later matches keep their text. The
        /// element is edited inside the caller's document, so the caller sees the change directly.
        /// </summary>
        private static bool Write(ref XDocument xdoc, string xpathExpression, string value)
        {
            // Select the element
            XElement xElement = xdoc.XPathSelectElement(xpathExpression);

            // Check if the element is found
            if (xElement == null)
            {
                return false;
            }

            // Set the new value
            xElement.SetValue(value);
            return true;
        }

        /// <summary>
        /// Read a parameter value from a structured document, for example GetDeviceInfo.acx.
        /// </summary>
        private static List<string> Read(XDocument xdoc, string parameterName)
        {
            // XPathSelectElements yields matches in document order, so the returned list keeps
            // that order.
            List<XElement> data = xdoc.XPathSelectElements(parameterName).ToList<XElement>();
            List<string> values = new List<string>();
            foreach (XElement current in data)
            {
                values.Add(current.Value);
            }

            return values;
        }

        public static IEnumerable<IParameterAccess> ReadParameters(XDocument xdoc, List<IParameter> parameterList)
        {
            List<IParameterAccess> deviceData = new List<IParameterAccess>();

            try
            {
                foreach (IParameter param in parameterList)
                {
                    IParameterAccess parameterAccess = ReadParameter(xdoc, param);
                    deviceData.Add(parameterAccess);
                }
            }
            catch (Exception ex)
            {
                // The first failing parameter stops the whole read and no partial list is
                // returned; the cause stays as the inner exception under a fixed message prefix.
                throw new Exception(StringTable.ResourceText14() + ex.Message, ex);
            }

            return deviceData;
        }

        private static IParameterAccess ReadParameter(XDocument xdoc, IParameter param)
        {
            try
            {
                // Headers whose number child is missing or not a valid ushort are skipped rather
                // than failing; the first header whose number equals ParameterNumber is used.
                XElement headerElement = xdoc.Descendants(StringTable.ResourceText15()).FirstOrDefault(
                     e => ushort.TryParse(e.Element(StringTable.ResourceText59())?.Value, out ushort nr) && nr == param.ParameterNumber);

                if (headerElement == null)
                {
                    throw new ArgumentException(
                        string.Format(
                            StringTable.ResourceText16(),
                            param.ParameterNumber));
                }

                // Only direct value children of this header are counted, in document order. For
                // example, three value children allow indexes 0 to 2, and index 3 raises the range
                // error below.
                List<XElement> data = headerElement.Elements(StringTable.ResourceText17()).ToList<XElement>();

                if (param.ParameterIndex >= data.Count)
                {
                    throw new ArgumentOutOfRangeException(
                        string.Format(
                            StringTable.ResourceText18(),
                            param.ParameterNumber,
                            param.ParameterIndex,
                            data.Count));
                }

                // Read access of the parameter type must be aligned with actual data
                string access = data[param.ParameterIndex].Attribute(StringTable.ResourceText19())?.Value;

                // Value read from drive
                string value = data[param.ParameterIndex].Value;

                // Cast the string to the access type
                return IParameterAccess.NewInstance(param, Cast(value, access));
            }
            catch (Exception ex)
            {
                // Every failure above, including the range and cast errors, is wrapped again with
                // the parameter number. A cast failure therefore reaches ReadParameters' caller
                // three levels deep: the prefix exception, this one, then InvalidCastException.
                throw new Exception(
                    string.Format(
                        StringTable.ResourceText20(),
                        param.ParameterNumber,
                        ex.Message),
                    ex);
            }
        }

        /// <summary>
        /// The branches below are tried in order, and the first access text that is exactly equal,
        /// including case, chooses the target type.
        /// </summary>
        private static object Cast(string value, string access)
        {
            // If value is empty or null, we cannot convert it to any access type.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(StringTable.ResourceText21(), StringTable.ResourceText22());
            }

            // Without an access attribute the raw text is returned unconverted, so the caller
            // receives a string.
            if (string.IsNullOrEmpty(access))
            {
                return value;
            }

            try
            {
                // Two distinct access texts both map to byte.
                if (access == StringTable.ResourceText23() || access == StringTable.ResourceText24())
                    return byte.Parse(value);
                if (access == StringTable.ResourceText25())
                    return short.Parse(value);
                if (access == StringTable.ResourceText28())
                    return ushort.Parse(value);
                if (access == StringTable.ResourceText26())
                    return int.Parse(value);
                if (access == StringTable.ResourceText29())
                    return uint.Parse(value);
                if (access == StringTable.ResourceText27())
                    return long.Parse(value);
                if (access == StringTable.ResourceText30())
                    return ulong.Parse(value);
                if (access == StringTable.ResourceText34())
                    return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                if (access == StringTable.ResourceText31())
                    return double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                // These two access texts keep the value as a string, the same result an
                // unrecognised access text gets below.
                if (access == StringTable.ResourceText32() || access == StringTable.ResourceText33())
                    return value;
                if (access == StringTable.ResourceText35())
                    return bool.Parse(value);

                return value;
            }
            catch (Exception ex)
            {
                // Format and overflow errors from any parse surface here with the value, the
                // access text and the parse message; for example, "300" with a byte access
                // overflows.
                throw new InvalidCastException(
                    StringTable.ResourceText36() + value
                        + StringTable.ResourceText37() + access
                        + StringTable.ResourceText38() + ex.Message,
                    ex);
            }
        }

        public static List<Siemens.ES.DataHandler.sComponent> ReadComponents(XDocument xdoc)
        {
            List<Siemens.ES.DataHandler.sComponent> components = new List<Siemens.ES.DataHandler.sComponent>();

            try
            {
                // Each element matched by this XPath becomes one sComponent, in document order.
                var components_temp = xdoc.XPathSelectElements(StringTable.ResourceText39()).ToList();
                foreach (var component in components_temp)
                {
                    // The id and type id children are required: a missing child throws
                    // NullReferenceException, and non-numeric or out-of-range text makes
                    // ushort.Parse throw, which aborts the whole list.
                    ushort id = ushort.Parse(component.Element(StringTable.ResourceText40()).Value);
                    ushort typeId = ushort.Parse(component.Element(StringTable.ResourceText41()).Value);
                    var curComponent = new sComponent()
                    {
                        ID = id,
                        TypeID = typeId,
                        Consts = new List<sConst>()
                    };

                    var compConsts_temp = component.Elements(StringTable.ResourceText42()).ToList();
                    foreach (var compConst in compConsts_temp)
                    {
                        // Each const must have a name child; its value element and that element's
                        // type attribute are optional and default to an empty string.
                        string name = compConst.Element(StringTable.ResourceText43()).Value;
                        string value = compConst.Element(StringTable.ResourceText17())?.Value ?? string.Empty;
                        var constElement = compConst.Element(StringTable.ResourceText17());
                        string valueType = constElement?.Attribute(StringTable.ResourceText19())?.Value ?? string.Empty; // Safely handle null
                        var curCompConst = new sConst
                        {
                            Name = name,
                            Value = value,
                            Type = valueType
                        };
                        curComponent.Consts.Add(curCompConst);
                    }

                    components.Add(curComponent);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.ResourceText44() + ex.Message);
                // The original exception is rethrown with its stack trace intact, after its
                // message is written to the console.
                throw; // Re-throwing the exception to propagate it further if needed
            }
            return components;
        }

        public static void SetNamedValue(XDocument xdoc, string settingName, string value)
        {
            // Only entries two levels below the root are searched, under the two fixed element
            // names; the first entry whose name child matches, ignoring case, is used.
            XElement setting = xdoc.Root
                .Elements(StringTable.ResourceText45())
                .Elements(StringTable.ResourceText46())
                .FirstOrDefault(e => HasName(e, settingName));

            // The setting and its first value element must both exist, or a NullReferenceException
            // is thrown; only that first value element changes.
            setting.Elements(StringTable.ResourceText17()).FirstOrDefault().Value = value;
        }

        public static void SetValuesArray(XDocument xdoc, string valuesName, string[] data)
        {
            // Same lookup as SetNamedValue, but every value element of the matched entry is
            // collected, in document order.
            XElement[] values = xdoc.Root
                .Elements(StringTable.ResourceText45())
                .Elements(StringTable.ResourceText46())
                .FirstOrDefault(e => HasName(e, valuesName))
                .Elements(StringTable.ResourceText17())
                .ToArray();

            // Counts must match exactly: an entry with four value elements accepts four strings,
            // and three or five throw before anything is written.
            if (values.Count() != data.Count())
            {
                throw new ArgumentException(
                    string.Format(
                        StringTable.ResourceText47(),
                        values.Count(),
                        data.Count()));
            }

            for (int i = 0; i < values.Count(); i++)
            {
                // Assignment is positional, so data[0] goes into the first value element.
                values[i].Value = data[i];
            }
        }

        private static bool HasName(XElement element, string name)
        {
            XElement nameElement = element.Element(StringTable.ResourceText43());
            // A missing name child counts as no match; the comparison is ordinal and ignores case,
            // so "Abc" matches "ABC".
            return nameElement != null && string.Equals(nameElement.Value, name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
