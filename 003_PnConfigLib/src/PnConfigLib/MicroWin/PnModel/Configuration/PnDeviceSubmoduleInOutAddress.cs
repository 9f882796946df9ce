using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    /// <summary>
    /// Carries a parameterless constructor, so XmlSerializer can create it when reading.
    /// </summary>
    public class PnDeviceSubModuleInputAddress
    {
        public PnDeviceSubModuleInputAddress()
        {
        }

        public PnDeviceSubModuleInputAddress(uint startAddress)
        {
            StartAddress = startAddress;
        }

        [XmlAttribute(DataType = "unsignedInt")]
        public uint StartAddress { get; set; }

    }

    /// <summary>
    /// Carries a parameterless constructor, so XmlSerializer can create it when reading.
    /// </summary>
    public class PnDeviceSubModuleOutputAddress
    {
        public PnDeviceSubModuleOutputAddress()
        {
        }

        public PnDeviceSubModuleOutputAddress(uint startAddress)
        {
            StartAddress = startAddress;
        }

        [XmlAttribute(DataType = "unsignedInt")]
        public uint StartAddress { get; set; }

    }
}
