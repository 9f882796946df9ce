using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PnConfigLib;
using PnConfigLib.Consistency;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.MicroWin.MWPNProject;
using PnConfigLib.MWPNProject;
using PnConfigLib.MicroWin.PnModel.Configuration;
using PnConfigLib.MicroWin.PnModel.ListOfNodes;
using PnConfigLib.MicroWin.PnModel.Topology;

// Compiles the configuration beside this program (a controller and two IO blocks on one subnet)
// from its files, then from the same configuration built as model objects, and calculates the
// isochronous times of the first IO block. Usage: PnConfigExample [output folder]
string folder = AppContext.BaseDirectory;
// A relative folder is resolved against the current directory, not the program's folder.
string output = Path.GetFullPath(args.Length > 0 ? args[0] : "pnconfig-output");
// CreateDirectory does nothing when the folder already exists, so a rerun writes into the same
// folder.
Directory.CreateDirectory(output);

PnConfigLibResult result = new PNProject().Run(Path.Combine(folder, "Configuration.xml"), Path.Combine(folder, "ListOfNodes.xml"),
    Path.Combine(folder, "Topology.xml"), output);
Console.WriteLine($"From the files: {result.ReturnCode}");
foreach (ConsistencyLog message in result.Messages)
{
    Console.WriteLine($"  {message.Severity}: {message.Message}");
}

// A null ReturnObject prints no lines instead of throwing. Each key K is listed as "PROFINET
// Driver_K.xml".
foreach (string document in result.ReturnObject?.Keys.ToList() ?? new List<string>())
{
    Console.WriteLine($"  wrote {Path.Combine(output, $"PROFINET Driver_{document}.xml")}");
}

(PnConfiguration configuration, PnListOfNodes listOfNodes, PnTopology topology) = ExampleModel.Build(Path.Combine(folder, "GSDML-V2.35-Samplemaker-IOBlock-20250101.xml"));
// The model run writes model.db into the same output folder as the file run.
MicroWinPnResult modelResult = new MWPNProject().RunPnConfig(configuration, listOfNodes, Path.Combine(output, "model.db"), topology, true);
Console.WriteLine($"From the model: {modelResult.ReturnCode}, {modelResult.ErrorMessages.Count} errors, {modelResult.WarningMessages.Count} warnings; output in {output}");
modelResult.ErrorMessages.ForEach(message => Console.WriteLine($"  Error: {message}"));

MicroWinPnTiToResult tiTo = new MWPNProject().CalculateTiTo(configuration, listOfNodes, topology);
// A null TiToResult prints only the return code.
Console.WriteLine(tiTo.TiToResult == null
    ? $"Ti/To: {tiTo.ReturnCode}"
    : $"Ti/To of io-block-1: {tiTo.ReturnCode}, Ti {tiTo.TiToResult.Ti} ms ({tiTo.TiToResult.TiMin}..{tiTo.TiToResult.TiMax}), To {tiTo.TiToResult.To} ms ({tiTo.TiToResult.ToMin}..{tiTo.TiToResult.ToMax}), raster {tiTo.TiToResult.TiToBase} ms");

/// <summary>
/// The example's configuration as model objects; its tests build it here too.
/// </summary>
public static class ExampleModel
{
    /// <summary>
    /// IDs must agree across the three parts. A device's DeviceRefId is its node's DeviceId,
    /// interface IDs add "_Interface", and At builds the same interface ID for the topology.
    /// </summary>
    public static (PnConfiguration, PnListOfNodes, PnTopology) Build(string gsdPath)
    {
        // DeviceModules = { module } adds to the list the new object already holds rather than
        // assigning a new one. The same holds for the other { ... } lists here.
        PnDeviceConf Device(int number, PnDeviceModule module) => new PnDeviceConf
        {
            DeviceRefId = $"IOBlock_{number}",
            DeviceInterface = new PnDeviceInterface
            {
                InterfaceRefId = $"IOBlock_{number}_Interface",
                EthernetAddresses = new PnDeviceEthernetAddresses
                {
                    SubnetRefId = "PNIE_1",
                    IoSystemRefId = "PROFINETIO-System_100",
                    IpProtocol = new PnDeviceIpProtocol
                    {
                        ItemChoiceType = ItemChoiceType.SetInTheProject,
                        IpProtocolSetInTheProject = new PnDeviceIpProtocolSetInTheProject { IpAddress = $"192.168.0.{number + 1}", SubnetMask = "255.255.255.0" }
                    },
                    ProfinetDeviceName = new PnDeviceName { DeviceName = $"io-block-{number}", DeviceNumber = (uint)number }
                },
                AdvancedOptions = new PnDeviceAdvancedOptions
                {
                    RealTimeSettings = new PnDeviceAdvancedOptionsRealTimeSettings
                    {
                        Synchronization = new PnDeviceAdvancedOptionsRealTimeSettingsSynchronization { SyncRole = SyncRole.Unsynchronized, SyncDomainRefId = "Sync-Domain_1" }
                    }
                }
            },
            DeviceModules = { module }
        };

        // These module and submodule IDs are the ones the isochronous entry below refers to.
        var inputs = new PnDeviceModule { ModuleId = "IOBlock_1_In", SlotNumber = 1, GsdRefId = "MOD_IN" };
        inputs.SubModuleList.Add(new PnDeviceSubModule
        {
            SubModuleId = "IOBlock_1_In_1",
            SubSlotNumber = 1,
            GsdRefId = "SUB_IN",
            IoAddress = new PnDeviceSubmoduleInOutAddress { InputAddress = new PnDeviceSubModuleInputAddress(0) }
        });
        // Device 1 gets host address 2 and device 2 gets host 3, next to the controller's host 1.
        PnDeviceConf first = Device(1, inputs);
        // Isochronous mode is on only for this first device, the one the Ti/To output labels
        // io-block-1.
        first.DeviceInterface.IsochronousMode = new PnDeviceIsochronousMode { IsoModeEnabled = true };
        first.DeviceInterface.IsochronousMode.IsochronousSubmodules.Add(new PnDeviceIsochronousSubmodule { ModuleRefId = "IOBlock_1_In", SubModuleRefId = "IOBlock_1_In_1" });
        // The second device's output address sits on the module itself, with no submodule added.
        PnDeviceConf second = Device(2, new PnDeviceModule
        {
            ModuleId = "IOBlock_2_Out",
            SlotNumber = 1,
            GsdRefId = "MOD_OUT",
            IoAddress = new PnDeviceSubmoduleInOutAddress { OutputAddress = new PnDeviceSubModuleOutputAddress(0) }
        });

        // The controller and both devices name Sync-Domain_1, the only sync domain defined in
        // SubnetConf.
        var configuration = new PnConfiguration
        {
            ControllerConf = new PnControllerConf
            {
                DeviceRefId = "PNDriver_1",
                DeviceInterface = new PnControllerInterface
                {
                    InterfaceRefId = "PNDriver_1_Interface",
                    EthernetAddresses = new PnControllerEthernetAddresses
                    {
                        SubnetRefId = "PNIE_1",
                        IoSystemRefId = "PROFINETIO-System_100",
                        IpProtocol = new PnControllerIpProtocol { IpProtocolSetInProject = new PnControllerIpProtocolSetInProject("192.168.0.1", "255.255.255.0", "0.0.0.0") },
                        StationName = new PnControllerName { DeviceName = "controller" }
                    },
                    AdvancedOptions = new PnControllerAdvancedOptions { SyncRole = SyncRole.Unsynchronized, SyncDomainRefId = "Sync-Domain_1" }
                }
            },
            DeviceListConf = { first, second },
            SubnetConf = new PnSubnetConf
            {
                SubnetId = "PNIE_1",
                IoSystem = new PnIoSystem { IoSystemId = "PROFINETIO-System_100", IoSystemGeneral = new IoSystemGeneral { IoSystemName = "PROFINET IO system", IoSystemNumber = 100 } },
                DomainManagement = new PnDomainManagement
                {
                    SyncDomains = new PnSyncDomains { SyncDomainList = new List<PnSyncDomain> { new PnSyncDomain { SyncDomainId = "Sync-Domain_1", SyncDomainName = "Sync domain", SendClock = 1f } } }
                }
            }
        };

        PnDeviceNode Node(int number) => new PnDeviceNode
        {
            DeviceId = $"IOBlock_{number}",
            DeviceName = $"io-block-{number}",
            GsdPath = gsdPath,
            GsdRefId = "DAP",
            Interface = new PnDeviceInterfaceNode { InterfaceId = $"IOBlock_{number}_Interface", InterfaceName = $"io-block-{number}-if" }
        };
        // Node names and IDs repeat those of the configuration. All devices share one GSDML file,
        // with DAP as the reference.
        var listOfNodes = new PnListOfNodes
        {
            ControllerNode = new PnControllerNode
            {
                DeviceId = "PNDriver_1",
                DeviceName = "controller",
                DeviceVersion = "v2.2",
                Interface = new PnControllerInterfaceNode { InterfaceId = "PNDriver_1_Interface", InterfaceName = "controller-if", InterfaceType = PNDriverInterfaceEnum.CP1625Host }
            },
            DeviceNodeList = { Node(1), Node(2) }
        };

        PnInterconnectedPort At(string device, int port) => new PnInterconnectedPort { DeviceRefId = device, InterfaceRefId = device + "_Interface", PortNumber = port };
        // The ports form a line: controller port 1 to io-block-1 port 1, and io-block-1 port 2 to
        // io-block-2 port 1.
        var topology = new PnTopology
        {
            PortInterconnectionList =
            {
                new PnPortInterconnection { LocalPort = At("PNDriver_1", 1), PartnerPort = At("IOBlock_1", 1) },
                new PnPortInterconnection { LocalPort = At("IOBlock_1", 2), PartnerPort = At("IOBlock_2", 1) }
            }
        };
        return (configuration, listOfNodes, topology);
    }
}
