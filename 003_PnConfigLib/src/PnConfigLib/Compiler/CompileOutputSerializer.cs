/*
 * Turns each compiled hardware configuration tree into an XML document by reflecting over its node
 * objects. Serialize replaces the shared static document, then FillOutputXml handles one node at a
 * time. It takes the element name from the attribute on the node's base class, collects XML
 * attributes, text, child values, variables and nested nodes from marked properties, and then
 * recurses into the nested nodes. ProcessNodeVariables writes each variable as a Key, Link or
 * Variable element. CreateXElement builds every element, formats its text and attributes, and
 * attaches it to its parent or makes it the document root. Because all output goes into the static
 * s_Doc, trees are serialized one at a time, and the document must be replaced before each tree.
 */
using PnConfigLib.Compiler.DataTypes;
using PnConfigLib.Compiler.DataTypes.Interfaces;
using PnConfigLib.Compiler.DataTypes.Variable;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace PnConfigLib.Compiler
{
    internal static class CompileOutputSerializer
    {
        /// <summary>
        /// Document being built for the current configuration; CreateXElement adds any element
        /// without a parent here as the root, so Serialize must replace it before each new tree.
        /// </summary>
        private static XDocument s_Doc;

        /// <summary>
        /// Names of the elements and attributes that ProcessNodeVariables writes for variables; the
        /// "Value" name also picks the reflected property of plain variables.
        /// </summary>
        private const string s_NodeVariable = "Variable";
        private const string s_NodeVariableAID = "AID";
        private const string s_NodeVariableKey = "Key";
        private const string s_NodeVariableLength = "Length";
        private const string s_NodeVariableLink = "Link";
        private const string s_NodeVariableName = "Name";
        private const string s_NodeVariableRID = "RID";
        private const string s_NodeVariableTargetRID = "TargetRID";
        private const string s_NodeVariableValue = "Value";
        private const string s_NodeVariableValueDataType = "Datatype";
        private const string s_NodeVariableValueElement = "Element";
        private const string s_NodeVariableValueField = "Field";
        private const string s_NodeVariableValueType = "Valuetype";

        /// <summary>
        /// Creates the serialized hils files from provided ioSystems
        /// </summary>
        /// <param name="ioSystems">List of ioSystem configs</param>
        /// <returns>Returns a lookup of all information needed to create a HilsFile: Name of the Station and the xml string representing the config</returns>
        internal static Dictionary<string, XDocument> Serialize(List<DataTypes.HwConfiguration> ioSystems)
        {
            // Keyed by central device id; a null or empty input gives an empty dictionary.
            Dictionary<string, XDocument> retValue = new Dictionary<string, XDocument>();

            if (ioSystems != null)
            {
                foreach (DataTypes.HwConfiguration ioSystem in ioSystems)
                {
                    // reset the document for each iosystem
                    s_Doc = new XDocument();
                    // The whole tree is written into s_Doc before the device check below, so a
                    // configuration without a controller or central device is serialized and then
                    // dropped.
                    FillOutputXml(ioSystem);
                    if (ioSystem.Controller != null && ioSystem.Controller.CentralDevice != null)
                    {
                        // Dictionary.Add throws ArgumentException if two configurations share a
                        // central device id.
                        retValue.Add(ioSystem.Controller.CentralDevice.Id, s_Doc);
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Builds one element named Tag, sets its text and attributes, and appends it to parent, or
        /// to s_Doc when parent is null; it returns the element so callers can nest more under it.
        /// </summary>
        private static XElement CreateXElement(XElement parent, string Tag, object TagValue = null, Dictionary<string, object> attributeLookup = null)
        {
            XElement retval = new XElement(Tag);

            //Get AttributeId description instead of int value
            if (attributeLookup != null)
            {
                // Keys are copied first so values can be replaced during the loop; AttributeId
                // values are replaced in the caller's own dictionary.
                foreach (string key in attributeLookup.Keys.ToList())
                {
                    Type enumType = typeof(CompilerConstants.AttributeId);
                    if (attributeLookup[key].GetType() == enumType)
                    {
                        // Looks up the enum member by name to read its DescriptionAttribute, e.g.
                        // DataRecordsConfCpu carries "DataRecordsConf", so that text is written
                        // instead.
                        MemberInfo[] memInfo = enumType.GetMember(attributeLookup[key].ToString());
                        MemberInfo mem = memInfo.FirstOrDefault(m => m.DeclaringType == enumType);
                        object[] attributes = mem.GetCustomAttributes(typeof(DescriptionAttribute), false);
                        if (attributes.Length > 0)
                        {
                            string description = ((DescriptionAttribute)attributes[0]).Description;
                            attributeLookup[key] = description;
                        }
                    }
                }
                // SetAttributeValue turns each remaining object into text, so an AttributeId
                // without a description is written by its member name, e.g. "IOmapping".
                attributeLookup.ToList().ForEach(x => retval.SetAttributeValue(x.Key, x.Value));
            }

            if (TagValue != null)
            {
                // Byte arrays become uppercase hex without separators, e.g. {0x0A, 0xFF} gives
                // "0AFF".
                if (TagValue is byte[])
                {
                    // ReSharper disable once LocalizableElement
                    retval.Value = BitConverter.ToString((byte[])TagValue).Replace("-", string.Empty);
                }
                else
                {
                    // Booleans are lowercased to "true" or "false"; other values use their own
                    // ToString.
                    retval.Value = TagValue is bool ? TagValue.ToString().ToLowerInvariant() : TagValue.ToString();
                }
            }

            // Only the top-level FillOutputXml call from Serialize passes a null parent, so each
            // document gets one root element.
            if (parent == null)
            {
                s_Doc.Add(retval);
            }
            else
            {
                parent.Add(retval);
            }

            return retval;
        }

        /// <summary>
        /// Serializes one node object into an element under parentXE, then recurses; children
        /// appear in the order RID, plain property children, variables, nested nodes.
        /// </summary>
        private static void FillOutputXml(object cfg, XElement parentXE = null)
        {
            Dictionary<string, object> attributeLookup = new Dictionary<string, object>();
            string tag = string.Empty;
            string tagValue = null;
            Dictionary<SerializationPropertiesAttribute, object> spAttrLookup = new Dictionary<SerializationPropertiesAttribute, object>();
            Dictionary<SerializationPropertiesAttribute, object> spParentLookup = new Dictionary<SerializationPropertiesAttribute, object>();
            List<IVariable> variables = new List<IVariable>();

            //Check if base class have SerializationProperties attribute as we need the values     
            Type cfgBaseType = cfg.GetType().BaseType;
            if (cfgBaseType != null)
            {
                var baseAttributes = Attribute.GetCustomAttributes(cfgBaseType).ToList();
                if (baseAttributes.Any())
                {
                    // The element name comes from the SerializationProperties attribute on the
                    // object's base class, not on its own type.
                    var sp = baseAttributes.ToList().First(x => x is SerializationPropertiesAttribute);
                    if (sp != null)
                    {
                        tag = ((SerializationPropertiesAttribute)sp).Tag;
                    }
                }
            }

            // Each public property is checked for all four marker attributes, and one property may
            // carry several of them.
            PropertyInfo[] attributes = cfg.GetType().GetProperties();
            foreach (PropertyInfo member in attributes)
            {
                // get all serialization properties per class
                object[] attTypes = member.GetCustomAttributes(true);
                if (attTypes != null && attTypes.Any())
                {
                    object tagAttributeName = attTypes.ToList().FirstOrDefault(x => x is TagAttributeAttribute);
                    if (tagAttributeName != null)
                    {
                        // The value is turned into text with ToString here, so enum values appear
                        // by name in XML attributes.
                        attributeLookup.Add(((TagAttributeAttribute)tagAttributeName).TagAttributeName, member.GetValue(cfg, BindingFlags.Default, null, null, CultureInfo.InvariantCulture).ToString());
                    }

                    object TagValue = attTypes.ToList().FirstOrDefault(x => x is TagValueAttribute);
                    if (TagValue != null)
                    {
                        object val = member.GetValue(cfg, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
                        if (val != null)
                        {
                            // A null value keeps any text found earlier; if several properties
                            // carry TagValue, the last non-null one processed wins.
                            tagValue = val.ToString();
                        }
                    }

                    SerializationPropertiesAttribute sp = attTypes.ToList().FirstOrDefault(x => x is SerializationPropertiesAttribute) as SerializationPropertiesAttribute;
                    if (sp != null)
                    {
                        // IsParent properties hold nested node objects or lists of them, which are
                        // recursed into after this element is built.
                        if (sp.IsParent)
                        {
                            spParentLookup.Add(sp, member.GetValue(cfg, BindingFlags.Default, null, null, CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            object value = member.GetValue(cfg, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
                            // Enums become their integer text, e.g. an enum property holding
                            // ClassRid.IODevice gives "6", unlike the names written into XML
                            // attributes.
                            string valueToString = value.GetType().IsEnum ? ((int)value).ToString(CultureInfo.InvariantCulture) : value.ToString();
                            spAttrLookup.Add(sp, valueToString);
                        }
                    }

                    VariableAttribute variableAttribute = attTypes.ToList().FirstOrDefault(x => x is VariableAttribute) as VariableAttribute;
                    if (variableAttribute != null)
                    {
                        // The property must hold a List<IVariable>; its items feed both the RID
                        // child and ProcessNodeVariables.
                        variables.AddRange((List<IVariable>)member.GetValue(cfg, BindingFlags.Default, null, null, CultureInfo.InvariantCulture));
                    }
                }
            }

            // create node and add optional information from TAG/VALUE and ATTRIBUTES attributes
            XElement parent = CreateXElement(parentXE, tag, tagValue, attributeLookup);

            // create child nodes RID
            if (variables.Any(v => v is Rid))
            {
                // Only the first Rid is written, as the element's first child; Rid items are left
                // out of ProcessNodeVariables below.
                Rid ridVariable = variables.FirstOrDefault(v => v is Rid) as Rid;
                if (ridVariable != null)
                {
                    CreateXElement(parent, s_NodeVariableRID, ridVariable.Value);
                }
            }

            // create child nodes from SERIALIZATIONPROPERTIES attributes
            // how to set values in xml => GetValue(classObject,bindingflags,null,null,culture)
            if (spAttrLookup.Count > 0)
            {
                // Each non-parent property becomes a child element named by its attribute's Tag,
                // holding the text built above.
                spAttrLookup.ToList().ForEach(spa =>
                    CreateXElement(parent, spa.Key.Tag, spAttrLookup[spa.Key].ToString())
               );
            }

            // create variables
            if (variables.Count > 0)
            {
                // first create an variable node
                // process node
                ProcessNodeVariables(variables.Where(x => !(x is DataTypes.Variable.Rid)).ToList(), parent);
            }

            // create child nodes from serializationproperties attributes which are isparent=true
            // how to get values you can use PropertyInfo to get the right value from the parentclass,
            // reflection should be faster
            if (spParentLookup.Count > 0)
            {
                // Nested nodes come last, so their elements follow this node's own values and
                // variables.
                foreach (SerializationPropertiesAttribute spp in spParentLookup.Keys)
                {
                    // check for list
                    if (spParentLookup[spp].GetType().IsGenericType && spParentLookup[spp].GetType().GetGenericTypeDefinition().IsAssignableFrom(typeof(List<>)))
                    {
                        // iterate through whole list
                        foreach (object proj in (IEnumerable<object>)spParentLookup[spp])
                        {
                            // Each list item is serialized as its own sibling element under
                            // parent.
                            FillOutputXml(proj, parent);
                        }
                    }
                    else
                    {
                        //create new node at parent
                        FillOutputXml(spParentLookup[spp], parent);
                    }
                }
            }
        }

        /// <summary>
        /// Writes each variable under parentXE in list order and picks the shape by exact runtime
        /// type: Key, Link, or a Variable element for everything else.
        /// </summary>
        private static void ProcessNodeVariables(List<IVariable> variables, XElement parentXE)
        {
            foreach (IVariable var in variables)
            {
                // Exact type comparison means a subclass of Key or Link falls through to the
                // generic Variable branch.
                if (var.GetType() == typeof(Key))
                {
                    // <Key AID="1">1</Key>
                    Key keyVariable = var as Key;
                    if (keyVariable != null)
                    {
                        CreateXElement(parentXE, s_NodeVariableKey, keyVariable.Value, new Dictionary<string, object> { { s_NodeVariableAID, keyVariable.KeyAid } });
                    }
                }
                else if (var.GetType() == typeof(Link))
                {
                    // <Link><AID>41</AID><TargetRID>0</TargetRID></Link>
                    Link linkVariable = (Link)var;
                    XElement tmp = CreateXElement(parentXE, s_NodeVariableLink);
                    // The AID is written as a number, e.g. an AttributeId of Link (0x10) gives 16.
                    CreateXElement(tmp, s_NodeVariableAID, (int)linkVariable.AttributeId, null);
                    CreateXElement(tmp, s_NodeVariableTargetRID, linkVariable.TargetRID);
                }
                else
                {
                    // create Variable Node
                    XElement t = CreateXElement(parentXE, s_NodeVariable, null, new Dictionary<string, object> { { s_NodeVariableName, var.AttributeId } });

                    // this is a composite variable
                    // fill Variable with AttributeId
                    // <Variable Name="SequenceParameter">
                    //  <AID>402</AID>
                    CreateXElement(t, s_NodeVariableAID, (int)var.AttributeId);
                    // Composite variables, matched by exact type, nest a Value element with fields
                    // and elements; any other type goes to the reflection branch.
                    if (var.GetType() == typeof(CompositeVariable))
                    {
                        // add datatype to valuenode
                        CompositeVariable compositeVar = var as CompositeVariable;
                        if (compositeVar != null)
                        {
                            Dictionary<string, object> lookupDict = new Dictionary<string, object> { { s_NodeVariableValueDataType, compositeVar.DataType }, { s_NodeVariableValueType, compositeVar.ValueType } };
                            // Length is written when it is non-zero, and always for
                            // DataRecordsTransferSequence, where a zero length still appears as
                            // Length="0".
                            if (compositeVar.AttributeId == CompilerConstants.AttributeId.DataRecordsTransferSequence || compositeVar.Length != 0)
                            {
                                lookupDict.Add(s_NodeVariableLength, compositeVar.Length);
                            }
                            // t now points at the Value element, so the Field and Element children
                            // below nest inside it rather than beside it.
                            t = CreateXElement(t, s_NodeVariableValue, compositeVar.Value, lookupDict);

                            // go through fields if not null
                            foreach (Field fieldVar in compositeVar.Fields)
                            {
                                // A field is written only when it has a value and a positive
                                // Length.
                                if (fieldVar.Value != null)
                                {
                                    string textValue;
                                    if (fieldVar.Length > 0)
                                    {
                                        // Hex mode gives two digits per byte, e.g. {0x01, 0xAB}
                                        // gives "01AB".
                                        if (compositeVar.HasHexadecimalValues)
                                        {
                                            textValue = BitConverter.ToString(fieldVar.Value).Replace("-", string.Empty);
                                        }
                                        else
                                        {
                                            // Otherwise each byte is appended in decimal with no
                                            // separator, e.g. {1, 171} gives "1171".
                                            StringBuilder sb = new StringBuilder();
                                            fieldVar.Value.ToList().ForEach(b => sb.Append(b));
                                            textValue = sb.ToString();
                                        }

                                        CreateXElement(t, s_NodeVariableValueField, textValue, new Dictionary<string, object> { { s_NodeVariableKey, fieldVar.Key }, { s_NodeVariableLength, fieldVar.Length } });
                                    }
                                }
                            }

                            // go through elements if not null
                            foreach (Element elementVar in compositeVar.Elements)
                            {
                                // Elements with a null value are left out; the others carry their
                                // own AID number, Datatype and Valuetype.
                                if (elementVar.Value != null)
                                {
                                    CreateXElement(t, s_NodeVariableValueElement, elementVar.Value, new Dictionary<string, object> { { s_NodeVariableAID, (int)elementVar.AttributeId }, { s_NodeVariableValueDataType, elementVar.DataType }, { s_NodeVariableValueType, elementVar.ValueType } });
                                }
                            }
                        }
                    }
                    else
                    {
                        // this is an object variable, e.g. projektanhang<projektitem>
                        PropertyInfo[] propertyInfoArr = var.GetType().GetProperties();
                        if (propertyInfoArr != null)
                        {
                            // Other variable types are read through a public property named
                            // exactly "Value"; a type without one gets only its Variable element
                            // and AID.
                            PropertyInfo prop = propertyInfoArr.ToList().FirstOrDefault(x => x.Name == s_NodeVariableValue);

                            // only write value, if it is not null
                            if (prop != null)
                            {
                                // A null value still produces the Value element with its Datatype
                                // and Valuetype attributes, only without text.
                                object value = prop.GetValue(var, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
                                CreateXElement(t, s_NodeVariableValue, value, new Dictionary<string, object> { { s_NodeVariableValueDataType, var.DataType.ToString() }, { s_NodeVariableValueType, var.ValueType.ToString() } });
                            }
                        }
                    }
                }
            }
        }
    }
}
