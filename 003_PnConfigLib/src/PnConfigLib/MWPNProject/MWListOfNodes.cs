/*
 * Builds the node list that goes with MWConfiguration: the PN_Driver_1 controller with its
 * interface type, and each of the three devices with the GSDML file and GSD device ID that
 * describe it. The configuration and topology refer to the IDs declared here. ListOfNodesID, every
 * DeviceID and every InterfaceID must therefore stay equal to the matching references in
 * MWConfiguration and MWTopology.
 */
using System.Collections.Generic;

namespace PnConfigLib.MWPNProject
{
    using PnConfigLib.ConfigReader.ListOfNodes;

    /// <summary>
    /// Sample list of nodes matching the sample configuration.
    /// </summary>
    internal class MWListOfNodes
    {
        /// <summary>
        /// Returns a newly built object graph on each call.
        /// </summary>
        public static ListOfNodes CreateListOfNodes()
        {
            return new ListOfNodes
            {
                ListOfNodesID = "ListOfNodesID",
                schemaVersion = "1.0",
                PNDriver = new List<PNDriverType>
                {
                    new PNDriverType
                    {
                        // The controller entry uses interface type CP1625Host, and its
                        // InterfaceName repeats its InterfaceID.
                        DeviceID = "PN_Driver_1",
                        DeviceVersion = "v3.1",
                        DeviceName = "PROFINET Driver",
                        Interface = new PNDriverInterfaceType
                        {
                            InterfaceID = "PN_Driver_1_Interface",
                            InterfaceType = PNDriverInterfaceEnum.CP1625Host,
                            InterfaceName = "PN_Driver_1_Interface"
                        }
                    }
                },
                DecentralDevice = new List<DecentralDeviceType>
                {
                    new DecentralDeviceType
                    {
                        // GSDPath is relative, so the file it finds depends on how the consumer
                        // resolves relative paths. S200_1 and S200_2 share the same GSDML file and
                        // GSDRefID and differ only in IDs and DeviceName. Each DeviceName must
                        // equal the PROFINETDeviceName set for that device in MWConfiguration.
                        DeviceID = "S200_1",
                        GSDPath = "../GSDMLs/GSDML-V2.42-Siemens-Sinamics_S200-20231018.xml",
                        GSDRefID = "IDD_S200-V6.2",
                        DeviceName = "s200irt-112-5",
                        Interface = new DecentralDeviceInterfaceType
                        {
                            InterfaceID = "S200_1_Interface",
                            InterfaceName = "S200_1_Interface"
                        }
                    },
                    new DecentralDeviceType
                    {
                        DeviceID = "S200_2",
                        GSDPath = "../GSDMLs/GSDML-V2.42-Siemens-Sinamics_S200-20231018.xml",
                        GSDRefID = "IDD_S200-V6.2",
                        DeviceName = "s200irt-112-6",
                        Interface = new DecentralDeviceInterfaceType
                        {
                            InterfaceID = "S200_2_Interface",
                            InterfaceName = "S200_2_Interface"
                        }
                    },
                    new DecentralDeviceType
                    {
                        DeviceID = "V90_1",
                        GSDPath = "../GSDMLs/GSDML-V2.32-Siemens-Sinamics_V90-20250217.xml",
                        GSDRefID = "IDD_V90PN-V4.7",
                        DeviceName = "v90irt-105-1",
                        Interface = new DecentralDeviceInterfaceType
                        {
                            InterfaceID = "V90_1_Interface",
                            InterfaceName = "V90_1_Interface"
                        }
                    }
                }
            };
        }
    }
}
