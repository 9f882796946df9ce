using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.ConfigReader.Configuration
{
    /// <summary>
    /// The name and comment of a configured object.
    /// </summary>
    public class GeneralType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Comment { get; set; }
    }

    /// <summary>
    /// A parameter record of the device description with values the configuration sets: the
    /// record's index and the refs to change.
    /// </summary>
    public class ParameterRecordDataItemsTypeParameterRecordDataItem
    {
        [XmlAttribute]
        public uint GSDRefIndex { get; set; }

        [XmlElement("Ref")]
        public List<ParameterRecordDataItemsTypeParameterRecordDataItemRef> Ref { get; set; } = new List<ParameterRecordDataItemsTypeParameterRecordDataItemRef>();
    }

    /// <summary>
    /// A value for the ref of a parameter record at the given byte (and bit) offset.
    /// </summary>
    public class ParameterRecordDataItemsTypeParameterRecordDataItemRef
    {
        [XmlAttribute]
        public uint ByteOffset { get; set; }

        [XmlAttribute]
        public uint BitOffset { get; set; }

        [XmlIgnore]
        public bool BitOffsetSpecified { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    public partial class PortType
    {
        public GeneralType General { get; set; }

        [XmlArrayItem("ParameterRecordDataItem")]
        public List<ParameterRecordDataItemsTypeParameterRecordDataItem> ParameterRecordDataItems { get; set; }

        [XmlIgnore]
        public bool ParameterRecordDataItemsSpecified => ParameterRecordDataItems != null && ParameterRecordDataItems.Count != 0;
    }

    public partial class CentralDeviceTypeCentralDeviceInterface
    {
        public GeneralType General { get; set; }
    }
}

namespace PnConfigLib.ConfigReader.Configuration
{
    /// <summary>
    /// How much of the sync domain's bandwidth cyclic IO data may take.
    /// </summary>
    public enum BandwidthUse
    {
        Maximum25cyclicIOdataFocusonnonecyclicdata,
        Maximum375cyclicdataFocusonnonecyclicdata,
        Maximum50cyclicIOdataBalancedproportion,
        Maximum90cyclicdataFocusoncyclicdata,
        Always90cyclicdataFocusoncyclicdata
    }

    public class SyncDomainTypeDetails
    {
        [XmlAttribute]
        public BandwidthUse BandwidthUse { get; set; } = BandwidthUse.Maximum50cyclicIOdataBalancedproportion;
    }

    public partial class SyncDomainType
    {
        public SyncDomainTypeDetails Details { get; set; } = new SyncDomainTypeDetails();
    }
}
