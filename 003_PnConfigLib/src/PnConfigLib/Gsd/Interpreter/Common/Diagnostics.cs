using System;
using System.Linq;
using System.Xml.Linq;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// A channel diagnosis of the ChannelDiagList (ChannelDiagItem, SystemDefinedChannelDiagItem,
    /// or an ExtChannelDiagItem below one): its error type, texts, extended diagnoses and the
    /// data items its extended text may show.
    /// </summary>
    public class ChannelDiagnostic
    {
        internal ChannelDiagnostic(XElement element, GsdDescription description)
        {
            XNamespace ns = GsdDescription.Ns;
            ErrorType = GsdDescription.Number(element, "ErrorType");
            Name = description.TextOf(element.Element(ns + "Name"));
            Help = description.TextOf(element.Element(ns + "Help"));
            ExtendedChannelDiagnostics = OrNull(element.Elements(ns + "ExtChannelDiagList").Elements(ns + "ExtChannelDiagItem")
                .Select(item => new ChannelDiagnostic(item, description)).ToArray());
            ProfileExtendedChannelDiagnostics = OrNull(element.Elements(ns + "ProfileExtChannelDiagList").Elements(ns + "ProfileExtChannelDiagItem")
                .Select(item => new ProfileChannelDiagnostic(item, description)).ToArray());
            ExtChannelAddValueDataItems = OrNull(element.Elements(ns + "ExtChannelAddValue").Elements(ns + "DataItem")
                .Select(item => new AddValueDataItem(item)).ToArray());
        }

        public uint ErrorType { get; }

        public string Name { get; }

        public string Help { get; }

        /// <summary>
        /// The <see cref="ChannelDiagnostic"/>s of its ExtChannelDiagList; null when none.
        /// </summary>
        public Array ExtendedChannelDiagnostics { get; }

        /// <summary>
        /// The <see cref="ProfileChannelDiagnostic"/>s of its ProfileExtChannelDiagList; null when none.
        /// </summary>
        public Array ProfileExtendedChannelDiagnostics { get; }

        /// <summary>
        /// The <see cref="AddValueDataItem"/>s of its ExtChannelAddValue; null when none.
        /// </summary>
        public Array ExtChannelAddValueDataItems { get; }

        internal static Array OrNull(Array items)
        {
            return items.Length > 0 ? items : null;
        }
    }

    /// <summary>
    /// A channel diagnosis of a profile, which holds for one API only.
    /// </summary>
    public class ProfileChannelDiagnostic : ChannelDiagnostic
    {
        internal ProfileChannelDiagnostic(XElement element, GsdDescription description) : base(element, description)
        {
            API = GsdDescription.Number(element, "API");
        }

        public uint API { get; }
    }

    /// <summary>
    /// A data item of an extended channel diagnosis; its Id is the number of the placeholder
    /// ({1}, …) it fills in the text.
    /// </summary>
    public class AddValueDataItem
    {
        internal AddValueDataItem(XElement element)
        {
            Id = GsdDescription.Number(element, "Id");
            Enum.TryParse((string)element.Attribute("DataType"), out DataItemTypes dataType);
            DataType = dataType;
        }

        public uint Id { get; }

        public DataItemTypes DataType { get; }
    }

    /// <summary>
    /// A UnitDiagTypeItem: the layout (Ref fields) of a manufacturer's diagnosis block with its
    /// user structure identifier.
    /// </summary>
    public class UnitDiagnosticType
    {
        internal UnitDiagnosticType(XElement element, GsdDescription description)
        {
            XNamespace ns = GsdDescription.Ns;
            UserStructureIdentifier = GsdDescription.Number(element, "UserStructureIdentifier");
            Name = description.TextOf(element.Element(ns + "Name"));
            Help = description.TextOf(element.Element(ns + "Help"));
            Refs = element.Elements(ns + "Ref").Select(item => new RefData(item, description)).ToArray();
        }

        public uint UserStructureIdentifier { get; }

        public string Name { get; }

        public string Help { get; }

        /// <summary>
        /// The fields (<see cref="RefData"/>) of the block.
        /// </summary>
        public Array Refs { get; }
    }
}
