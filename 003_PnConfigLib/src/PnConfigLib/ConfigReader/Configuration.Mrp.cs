using System.Xml.Serialization;

namespace PnConfigLib.ConfigReader.Configuration
{
    /// <summary>
    /// An MRP domain of a subnet as the configuration names it.
    /// </summary>
    public class MrpDomainType
    {
        [XmlAttribute]
        public string MrpDomainID { get; set; }

        [XmlAttribute]
        public string MrpDomainName { get; set; }
    }
}
