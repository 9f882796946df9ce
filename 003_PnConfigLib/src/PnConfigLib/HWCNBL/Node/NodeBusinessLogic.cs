using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Network;
using Subnet = PnConfigLib.DataModel.PCLObjects.Subnet;

namespace PnConfigLib.HWCNBL.NodeBL
{
    /// <summary>
    /// The business logic of an interface's node on a subnet: the addresses the configuration
    /// gives it.
    /// </summary>
    internal abstract class NodeBusinessLogic : INodeBusinessLogic
    {
        protected NodeBusinessLogic(PnConfigLib.DataModel.PCLObjects.Node node)
        {
            Node = node;
            node.NodeBusinessLogic = this;
        }

        public PnConfigLib.DataModel.PCLObjects.Node Node { get; }

        public abstract bool SetDefaultAddress(Subnet subnet);

        /// <summary>
        /// Addresses set in the project are taken over with the default router (used where one is
        /// given, unless the router settings follow the IO controller), an address the IO
        /// controller sets is marked so; a device name given as text becomes the name of station,
        /// converted where it converts.
        /// </summary>
        public void Configure(DecentralDeviceTypeDecentralDeviceInterface xmlDecentralDeviceInterface)
        {
            DecentralDeviceEthernetAddressesType addresses = xmlDecentralDeviceInterface?.EthernetAddresses;
            if (addresses?.IPProtocol?.Item is DecentralIPProtocolTypeSetInTheProject inProject)
            {
                SetAddresses(inProject.IPAddress, inProject.SubnetMask);
                bool routerUsed = !inProject.SynchronizeRouterSettingsWithIOController && !string.IsNullOrEmpty(inProject.RouterAddress);
                if (routerUsed)
                {
                    Node.AttributeAccess.SetAnyAttribute("NodeIPDefaultRouterAddress", IPAddressBase.Parse(inProject.RouterAddress));
                }

                Node.AttributeAccess.SetAnyAttribute("NodeIPDefaultRouterAddressUsed", routerUsed);
                Node.AttributeAccess.AddAnyAttribute("NodeIPDefaultRouterIODSync", inProject.SynchronizeRouterSettingsWithIOController);
            }
            else if (addresses?.IPProtocol != null && addresses.IPProtocol.ItemElementName == ItemChoiceType.SetByTheIOController)
            {
                Node.AttributeAccess.SetAnyAttribute("NodeIPConfiguration", (int)NodeIPConfiguration.ViaIoController);
            }

            SetNameOfStation(addresses?.PROFINETDeviceName?.Item as string);
        }

        public void Configure(CentralDeviceTypeCentralDeviceInterface xmlCentralDeviceInterface)
        {
            CentralDeviceEthernetAddressesType addresses = xmlCentralDeviceInterface?.EthernetAddresses;
            if (addresses?.IPProtocol?.Item is CentralIPProtocolTypeSetInTheProject inProject)
            {
                SetAddresses(inProject.IPAddress, inProject.SubnetMask);
            }

            SetNameOfStation(addresses?.PROFINETDeviceName?.Item as string);
        }

        private void SetAddresses(string ipAddress, string subnetMask)
        {
            Node.AttributeAccess.SetAnyAttribute("NodeIPConfiguration", (int)NodeIPConfiguration.Project);
            Node.AttributeAccess.SetAnyAttribute("NodeIPAddress", IPAddressBase.Parse(ipAddress));
            Node.AttributeAccess.SetAnyAttribute("NodeIPSubnetMask", IPAddressBase.Parse(subnetMask));
            Node.AttributeAccess.SetAnyAttribute("NodeIPAddresseSetByUser", true);
        }

        /// <summary>
        /// The name given, else the one the node has (from the list of nodes), converted where it
        /// converts.
        /// </summary>
        private void SetNameOfStation(string name)
        {
            name = name ?? Node.AttributeAccess.GetAnyAttribute("PnNameOfStation", new AttributeAccessCode(), string.Empty);
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            if (PnNameOfStationConverter.EncodePnNameOfStation(name, null, null, out string pnName) == PnNameOfStationConverter.DnsNameConvertStatus.OK)
            {
                name = pnName;
                Node.AttributeAccess.SetAnyAttribute("PnNameOfStationVirtual", pnName);
            }

            Node.AttributeAccess.SetAnyAttribute("PnNameOfStation", name);
        }
    }
}
