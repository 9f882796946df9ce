using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnControllerIpProtocol
    {
        [XmlElement(ElementName = "IpProtocolSetInProject")]
        public PnControllerIpProtocolSetInProject IpProtocolSetInProject { get; set; }
    }

    /// <summary>
    /// Carries no parameterless constructor, so XmlSerializer cannot create it on deserialization;
    /// it can only be built in code.
    /// </summary>
    public class PnControllerIpProtocolSetInProject
    {
        public PnControllerIpProtocolSetInProject(string ipAddress, string subnetMask, string routerAddress)
        {
            IpAddress = ipAddress;
            SubnetMask = subnetMask;
            RouterAddress = routerAddress;
        }

        public string IpAddress;
        public string SubnetMask;
        public string RouterAddress;
    }
}
