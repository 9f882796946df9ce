using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    /// <summary>
    /// Carries no parameterless constructor, so XmlSerializer cannot create it when reading.
    /// </summary>
    public class PnDeviceSubModuleInputAddress
    {
        public PnDeviceSubModuleInputAddress(uint startAddress)
        {
            StartAddress = startAddress;
        }

        [XmlAttribute(DataType = "unsignedInt")]
        public uint StartAddress { get; set; }

    }

    /// <summary>
    /// Carries no parameterless constructor, so XmlSerializer cannot create it when reading.
    /// </summary>
    public class PnDeviceSubModuleOutputAddress
    {
        public PnDeviceSubModuleOutputAddress(uint startAddress)
        {
            StartAddress = startAddress;
        }

        [XmlAttribute(DataType = "unsignedInt")]
        public uint StartAddress { get; set; }

    }
}
