using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// A ParameterRecordDataItem: the record's index and length, its constant bytes, its
    /// parameters (Ref) and the menus that group them.
    /// </summary>
    public class ParameterRecordData
    {
        internal ParameterRecordData(XElement element, GsdDescription description)
        {
            XNamespace ns = GsdDescription.Ns;
            Index = GsdDescription.Number(element, "Index");
            Length = GsdDescription.Number(element, "Length");
            TransferSequence = GsdDescription.Number(element, "TransferSequence");
            RecordDataID = (string)element.Attribute("ID");
            Name = description.TextOf(element.Element(ns + "Name"));
            Consts = element.Elements(ns + "Const").Select(item => new ConstData(item)).ToArray();
            Refs = element.Elements(ns + "Ref").Select(item => new RefData(item, description)).ToArray();
            MenuData[] menus = element.Elements(ns + "MenuList").Elements(ns + "MenuItem").Select(item => new MenuData(item, description)).ToArray();
            MenuItems = menus.Length > 0 ? menus : null;
        }

        public uint Index { get; }

        public uint Length { get; }

        public uint TransferSequence { get; }

        public string RecordDataID { get; }

        public string Name { get; }

        /// <summary>
        /// The <see cref="ConstData"/> of the record.
        /// </summary>
        public ConstData[] Consts { get; }

        /// <summary>
        /// The parameters (<see cref="RefData"/>) of the record.
        /// </summary>
        public RefData[] Refs { get; }

        /// <summary>
        /// The <see cref="MenuData"/> of its MenuList; null when it has none.
        /// </summary>
        public Array MenuItems { get; }

        /// <summary>
        /// The records of an item's RecordDataList; null when it has none.
        /// </summary>
        internal static Array Read(XElement item, GsdDescription description)
        {
            ParameterRecordData[] records = item.Elements(GsdDescription.Ns + "RecordDataList").Elements(GsdDescription.Ns + "ParameterRecordDataItem")
                .Select(record => new ParameterRecordData(record, description)).ToArray();
            return records.Length > 0 ? records : null;
        }
    }

    /// <summary>
    /// A Const of a record: bytes (written as "0x01,0x02") from a byte offset on.
    /// </summary>
    public class ConstData
    {
        internal ConstData(XElement element)
        {
            ByteOffset = GsdDescription.Number(element, "ByteOffset");
            Values = ((string)element.Attribute("Data") ?? string.Empty).Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(value => (byte)GsdDescription.Number(value)).ToArray();
        }

        public uint ByteOffset { get; }

        /// <summary>
        /// The bytes (byte) of the constant.
        /// </summary>
        public Array Values { get; }
    }

    /// <summary>
    /// A Ref: one parameter of a record or one field of a unit diagnosis, with its data type,
    /// position, default and its allowed values, either named (<see cref="ValueItem"/>s of the
    /// ValueItem it targets, <see cref="ValueTypes.Enum"/>) or a range (one <see cref="AreaItem"/>).
    /// </summary>
    public class RefData
    {
        internal RefData(XElement element, GsdDescription description)
        {
            string dataType = (string)element.Attribute("DataType") ?? string.Empty;
            Enum.TryParse(dataType.Replace('+', '_'), out DataTypes type);
            DataType = type;
            ByteOffset = GsdDescription.Number(element, "ByteOffset");
            BitOffset = GsdDescription.Number(element, "BitOffset");
            BitLength = GsdDescription.Number(element, "BitLength", 1);
            Length = GsdDescription.Number(element, "Length", SizeOf(dataType));
            DefaultValue = (string)element.Attribute("DefaultValue");
            IsChangeable = GsdDescription.Flag(element, "Changeable", true);
            NameTextID = (string)element.Attribute("TextId");
            Name = description.Text(NameTextID);
            ParamID = (string)element.Attribute("ID");

            // each allowed entry a single value or a range "a..b", values signed or hexadecimal
            AreaItem[] areas = ((string)element.Attribute("AllowedValues"))?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(entry => entry.Split(new[] { ".." }, StringSplitOptions.None)).Select(ends => new AreaItem(ends[0], ends[ends.Length - 1])).ToArray();
            decimal Value(object text) => text.ToString().StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? GsdDescription.Number(text.ToString()) : decimal.Parse(text.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
            XElement valueItem = description.ById((string)element.Attribute("ValueItemTarget"));
            ValueItem[] items = valueItem?.Elements(GsdDescription.Ns + "Assignments").Elements(GsdDescription.Ns + "Assign")
                .Where(assign => areas == null || areas.Any(area => Value(area.MinValue) <= Value((string)assign.Attribute("Content")) && Value((string)assign.Attribute("Content")) <= Value(area.MaxValue)))
                .Select(assign => new ValueItem((string)assign.Attribute("Content"), description.TextOf(assign)))
                .ToArray();
            if (items != null && items.Length > 0)
            {
                Values = items;
                ValueType = ValueTypes.Enum;
            }
            else if (areas != null && areas.Length > 0)
            {
                Values = areas;
                ValueType = ValueTypes.Area;
            }
        }

        public DataTypes DataType { get; }

        public uint ByteOffset { get; }

        public uint BitOffset { get; }

        public uint BitLength { get; }

        /// <summary>
        /// Bytes of the value: the Length attribute of a string, else the size of its data type.
        /// </summary>
        public uint Length { get; }

        public object DefaultValue { get; }

        public bool IsChangeable { get; }

        public string Name { get; }

        public string NameTextID { get; }

        public string ParamID { get; }

        /// <summary>
        /// Null when the parameter names no allowed values.
        /// </summary>
        public Array Values { get; }

        public ValueTypes ValueType { get; }

        /// <summary>
        /// Bytes of a data type of the standard; 0 for strings, whose length is given.
        /// </summary>
        internal static uint SizeOf(string dataType)
        {
            switch (dataType)
            {
                case "Bit": case "BitArea": case "Boolean": case "Integer8": case "Unsigned8": case "Unsigned8_S":
                    return 1;
                case "Integer16": case "Unsigned16": case "Integer16_S": case "Unsigned16_S": case "Unsigned8+Unsigned8": case "N2": case "X2": case "R2": case "T2": case "D2":
                    return 2;
                case "OctetString2+Unsigned8":
                    return 3;
                case "Integer32": case "Unsigned32": case "Float32": case "N4": case "X4": case "T4": case "F_MessageTrailer4Byte":
                    return 4;
                case "Float32+Unsigned8": case "Float32+Status": case "F_MessageTrailer5Byte":
                    return 5;
                case "Date":
                    return 7;
                case "Integer64": case "Unsigned64": case "Float64":
                    return 8;
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// A named value of a parameter (an Assign of a ValueItem).
    /// </summary>
    public class ValueItem
    {
        internal ValueItem(string value, string text)
        {
            Value = value;
            Text = text;
        }

        public object Value { get; }

        public string Text { get; }
    }

    /// <summary>
    /// The range of a parameter's AllowedValues.
    /// </summary>
    public class AreaItem
    {
        internal AreaItem(string minValue, string maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public object MinValue { get; }

        public object MaxValue { get; }
    }

    /// <summary>
    /// A MenuItem of a record: the parameters and the sub-menus it shows.
    /// </summary>
    public class MenuData
    {
        internal MenuData(XElement element, GsdDescription description)
        {
            XNamespace ns = GsdDescription.Ns;
            MenuItemID = (string)element.Attribute("ID");
            Name = description.TextOf(element.Element(ns + "Name"));
            ParamRefs = element.Elements(ns + "ParameterRef").Select(item => (string)item.Attribute("ParameterTarget"))
                .Select(target => new ParamRef(target, description.TextOf(description.ById(target)))).ToArray();
            MenuRefs = element.Elements(ns + "MenuRef").Select(item => (string)item.Attribute("MenuTarget"))
                .Select(target => new MenuRef(target, description.TextOf(description.ById(target)?.Element(ns + "Name")))).ToArray();
        }

        public string MenuItemID { get; }

        public string Name { get; }

        /// <summary>
        /// The <see cref="ParamRef"/>s of the menu.
        /// </summary>
        public Array ParamRefs { get; }

        /// <summary>
        /// The <see cref="MenuRef"/>s of the menu.
        /// </summary>
        public Array MenuRefs { get; }
    }

    public class ParamRef
    {
        internal ParamRef(string paramRefID, string name)
        {
            ParamRefID = paramRefID;
            Name = name;
        }

        public string ParamRefID { get; }

        public string Name { get; }
    }

    public class MenuRef
    {
        internal MenuRef(string menuRefID, string name)
        {
            MenuRefID = menuRefID;
            Name = name;
        }

        public string MenuRefID { get; }

        public string Name { get; }
    }
}
