using System.Collections.Generic;
using System.Linq;
using Reader = PnConfigLib.ConfigReader.ListOfNodes;

namespace PnConfigLib.MicroWin.PnModel.ListOfNodes
{
    /// <summary>
    /// Converts the list-of-nodes model into the list of nodes the XML reader gives.
    /// </summary>
    internal static class ListOfNodesHelper
    {
        /// <summary>
        /// The topology refers to the list of nodes by this id (its ListOfNodesRefID), so changing
        /// it here changes both documents together.
        /// </summary>
        internal const string ListOfNodesId = "ListOfNodesID";
        /// <summary>
        /// The topology is written with this same schema version.
        /// </summary>
        internal const string SchemaVersion = "1.0";

        internal static Reader.ListOfNodes BuildListOfNodes(PnListOfNodes pnListOfNodes)
        {
            // Devices keep the model's order. A device node without an interface gives a device
            // whose Interface is null. PNDriver starts as an empty list, so it is never null even
            // when there is no controller.
            var listOfNodes = new Reader.ListOfNodes
            {
                ListOfNodesID = ListOfNodesId,
                schemaVersion = SchemaVersion,
                PNDriver = new List<Reader.PNDriverType>(),
                DecentralDevice = pnListOfNodes.DeviceNodeList.Select(deviceNode => new Reader.DecentralDeviceType
                {
                    DeviceID = deviceNode.DeviceId,
                    DeviceName = deviceNode.DeviceName,
                    GSDPath = deviceNode.GsdPath,
                    GSDRefID = deviceNode.GsdRefId,
                    Interface = deviceNode.Interface == null ? null : new Reader.DecentralDeviceInterfaceType
                    {
                        InterfaceID = deviceNode.Interface.InterfaceId,
                        InterfaceName = deviceNode.Interface.InterfaceName
                    }
                }).ToList()
            };

            var controllerNode = pnListOfNodes.ControllerNode;
            // At most one PNDriver entry is written, and none when the model has no controller
            // node.
            if (controllerNode != null)
            {
                listOfNodes.PNDriver.Add(new Reader.PNDriverType
                {
                    DeviceID = controllerNode.DeviceId,
                    DeviceName = controllerNode.DeviceName,
                    DeviceVersion = controllerNode.DeviceVersion,
                    Interface = controllerNode.Interface == null ? null : new Reader.PNDriverInterfaceType
                    {
                        InterfaceID = controllerNode.Interface.InterfaceId,
                        InterfaceName = controllerNode.Interface.InterfaceName,
                        InterfaceType = controllerNode.Interface.InterfaceType
                    }
                });
            }

            return listOfNodes;
        }
    }
}
