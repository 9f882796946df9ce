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
    /// Carries a parameterless constructor so XmlSerializer can create it on deserialization;
    /// it can also be built in code with the address values.
    /// </summary>
    public class PnControllerIpProtocolSetInProject
    {
        public PnControllerIpProtocolSetInProject()
        {
        }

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
