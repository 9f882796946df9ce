/*
 * Converts a compiled project tree into the PnData object graph and writes it out as one binary
 * file. The constructor picks the central device and the decentral IO system from the root nodes,
 * and ParseHwConfigurationData then walks the controller branch and the IO-system branch. Every
 * node goes through ParserPnObjectVariableData, which builds the target object and copies
 * composite variables, the transfer sequence and the key values into it. The caller then
 * overwrites Number with a running index per parent, and often sets the slot as well.
 * SaveHwConfigurationData runs that parse and hands the result to the file writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PnConfigLib.Compiler.DataTypes;
using PnConfigLib.Compiler.DataTypes.Interfaces;
using PnConfigLib.Compiler.DataTypes.Variable;

namespace PnConfigLib.MicroWin.PnData
{
    internal class PnDataParser
    {
        private readonly CentralDevice _centralDevice;
        private readonly DecentralIOSystem _decentralIoSystem;

        /// <summary>
        /// Scans only the root list, not children. If several roots share a type, the last one
        /// wins. If none matches, the field stays null, and a later parse throws when it reads that
        /// node's variables.
        /// </summary>
        public PnDataParser(List<IProjectTreeNode> projectRootNodes)
        {
            _centralDevice = null;
            _decentralIoSystem = null;

            foreach (var projectTreeNode in projectRootNodes)
            {
                if (projectTreeNode is CentralDevice device)
                {
                    _centralDevice = device;
                }

                if (projectTreeNode is DecentralIOSystem ioSystem)
                {
                    _decentralIoSystem = ioSystem;
                }
            }
        }

        /// <summary>
        /// Parser the object data from object composite variables such as subnet and parameter record data item.
        /// </summary>
        /// <typeparam name="T1">the project tree node to read the variables from</typeparam>
        /// <typeparam name="T2">the PnObjectData type that receives the data</typeparam>
        /// <param name="pnObject"></param>
        /// <returns></returns>
        private T2 ParserPnObjectVariableData<T1, T2>(T1 pnObject)
            where T1 : IProjectTreeNode
            where T2 : PnObjectData, new()
        {
            // T2 needs a parameterless constructor; each PnObjectData subclass fixes its own class
            // id there, so the generic call never chooses the class id.
            T2 pnDataItem = new T2();
            //parser each variable and then sent data to T2 accordingly
            foreach (var variable in pnObject.Variables)
            {
                // Composite variables are passed on whole. Simple variables count only when they
                // are ushort and carry the transfer-sequence attribute id; every other simple
                // variable is skipped.
                if (variable is CompositeVariable compositeVariable)
                {
                    pnDataItem.AddCompositeVariableData(compositeVariable);
                }
                else if (variable is SimpleVariable<ushort> simpleVariable)
                {
                    if (simpleVariable.AttributeId == CompilerConstants.AttributeId.DataRecordsTransferSequence)
                    {
                        pnDataItem.TransferSequence = simpleVariable.Value;
                    }
                }
                else if (variable is Key key)
                {
                    // Key aid 1 sets the slot, 2 the subslot and 3 the number; other aids are
                    // ignored. If the same aid appears twice, the later key overwrites the earlier
                    // one.
                    if (key.KeyAid == 1)
                    {
                        pnDataItem.SlotNumber = (uint)key.Value;
                    }

                    if (key.KeyAid == 2)
                    {
                        pnDataItem.SubSlotNumber = (uint)key.Value;
                    }

                    if (key.KeyAid == 3)
                    {
                        pnDataItem.Number = (uint)key.Value;
                    }

                }
            }

            return pnDataItem;
        }

        /// <summary>
        /// Writes 0x01 into byte index 9 of the frames stored under keys 32812, 32811 and 32815 and
        /// leaves every other entry untouched. The array is changed in place, so the map's own
        /// entries carry the change. A frame shorter than 10 bytes makes this throw.
        /// </summary>
        private void SpecialProcessControllerInterfacePortData(Dictionary<uint, PnFrameData> data)
        {
            foreach (var frameData in data)
            {
                if (frameData.Key == 32812u
                    || frameData.Key == 32811u
                    || frameData.Key == 32815u)
                {
                    frameData.Value.Data[9] = 0x01;
                }
            }
        }

        /// <summary>
        /// Interfaces and ports keep separate counters starting at 0. Each child gets its Number
        /// from its counter in child order and is placed in slot 1, whatever its keys said. For
        /// example, children [interface, port, port] give interface 0, port 0 and port 1.
        /// </summary>
        private PnControllerData ParseControllerData(CentralDevice centralDevice)
        {
            uint portIndex = 0;
            uint interfaceIndex = 0;

            var pnControllerData = ParserPnObjectVariableData<CentralDevice, PnControllerData>(centralDevice);

            foreach (var childNode in centralDevice.ChildNodes)
            {
                if (childNode is ControllerInterfaceSubmodule controllerInterfaceSubmodule)
                {
                    var controllerInterfaceData =
                        ParserPnObjectVariableData<ControllerInterfaceSubmodule, PnControllerInterfaceData>(
                            controllerInterfaceSubmodule);
                    // This overwrites any number taken from a key with aid 3.
                    controllerInterfaceData.Number = interfaceIndex++;
                    controllerInterfaceData.SlotNumber = 1;

                    // The frame patch runs before the object is attached, so the attached object
                    // already holds the patched bytes.
                    SpecialProcessControllerInterfacePortData(controllerInterfaceData.KeyFrameDataMap);

                    // The controller holds a single interface, so a second interface child
                    // replaces the first, although the counter still advances.
                    pnControllerData.PnControllerInterfaceData = controllerInterfaceData;
                }

                if (childNode is ControllerPortSubmodule controllerPortSubmodule)
                {
                    var controllerPortData =
                        ParserPnObjectVariableData<ControllerPortSubmodule, PnControllerPortData>(
                            controllerPortSubmodule);
                    controllerPortData.Number = portIndex++;
                    controllerPortData.SlotNumber = 1;

                    SpecialProcessControllerInterfacePortData(controllerPortData.KeyFrameDataMap);

                    pnControllerData.AddPortData(controllerPortData);
                }
            }

            return pnControllerData;
        }

        /// <summary>
        /// Parses the controller first and then the IO system; WritePnDataToFile writes them in the
        /// same order.
        /// </summary>
        public PnHwConfigurationData ParseHwConfigurationData()
        {
            PnControllerData controllerData = ParseControllerData(_centralDevice);
            PnDecentralizeIoSystemData decentralizeIoSystemData = ParseDecentralizeIoSystemData(_decentralIoSystem);
            return new PnHwConfigurationData(controllerData, decentralizeIoSystemData);
        }

        /// <summary>
        /// Splits the full path into directory and file name, which the writer joins again with
        /// Path.Combine; for example, "out/hw.bin" becomes "out" and "hw.bin". Each call parses the
        /// tree again from scratch, and the method returns whatever WritePnDataToFile returns.
        /// </summary>
        public int SaveHwConfigurationData(string outPutFileFullPath)
        {
            var hwConfigurationData = ParseHwConfigurationData();
            hwConfigurationData.FilePath = Path.GetDirectoryName(outPutFileFullPath);
            hwConfigurationData.FileName = Path.GetFileName(outPutFileFullPath);
            return hwConfigurationData.WritePnDataToFile();
        }

        public PnControllerData ParseControllerData()
        {
            return ParseControllerData(_centralDevice);
        }

        /// <summary>
        /// Network parameters have no children here; only their own variables are read.
        /// </summary>
        public PnIoDeviceNetworkParametersData ParseIoDeviceNetworkParameters(
            IODeviceNetworkParameters ioDeviceNetworkParameters)
        {
            return ParserPnObjectVariableData<IODeviceNetworkParameters, PnIoDeviceNetworkParametersData>(
                ioDeviceNetworkParameters);
        }

        /// <summary>
        /// Every proxy and submodule inherits the slot number that the module got from its own key
        /// with aid 1, and every submodule gets API 0. Proxies and submodules are numbered by
        /// separate counters starting at 0. For example, children [proxy, interface submodule, port
        /// submodule] give proxy 0, submodule 0 and submodule 1.
        /// </summary>
        public PnIoDeviceModuleData ParseIoDeviceModuleData(IODeviceModuleLean ioDeviceModuleLeanData)
        {
            UInt32 moduleProxyIndex = 0;
            UInt32 subModuleIndex = 0;

            var pnIoDeviceModuleData =
                ParserPnObjectVariableData<IODeviceModuleLean, PnIoDeviceModuleData>(ioDeviceModuleLeanData);
            UInt32 slotNumber = pnIoDeviceModuleData.SlotNumber;

            foreach (var childNode in ioDeviceModuleLeanData.ChildNodes)
            {
                // The proxy test stands on its own. The submodule tests below form one else-if
                // chain, so a node is added as a submodule at most once, under the first type in
                // the chain that matches.
                if (childNode is IODeviceModuleProxy ioDeviceModuleProxy)
                {
                    var pnIoDeviceModuleProxyData = ParserPnObjectVariableData<IODeviceModuleProxy, PnIoDeviceModuleProxyData>(ioDeviceModuleProxy);
                    pnIoDeviceModuleProxyData.SlotNumber = slotNumber;
                    pnIoDeviceModuleProxyData.Number = moduleProxyIndex++;
                    pnIoDeviceModuleData.AddModuleProxyData(pnIoDeviceModuleProxyData);
                }

                if (childNode is IODeviceInterfaceSubmodule ioDeviceInterfaceSubmodule)
                {
                    var pnIoDeviceSubModuleData = ParserPnObjectVariableData<IODeviceInterfaceSubmodule, PnIoDeviceSubModuleData>(ioDeviceInterfaceSubmodule);
                    pnIoDeviceSubModuleData.ApiNumber = 0;
                    pnIoDeviceSubModuleData.SlotNumber = slotNumber;
                    pnIoDeviceSubModuleData.Number = subModuleIndex++;
                    pnIoDeviceModuleData.AddSubModuleData(pnIoDeviceSubModuleData);
                }
                else if (childNode is IODevicePortSubmodule ioDevicePortSubmodule)
                {
                    var pnIoDeviceSubModuleData = ParserPnObjectVariableData<IODevicePortSubmodule, PnIoDeviceSubModuleData>(ioDevicePortSubmodule);
                    pnIoDeviceSubModuleData.ApiNumber = 0;
                    pnIoDeviceSubModuleData.SlotNumber = slotNumber;
                    pnIoDeviceSubModuleData.Number = subModuleIndex++;
                    pnIoDeviceModuleData.AddSubModuleData(pnIoDeviceSubModuleData);
                }
                else if (childNode is SubmoduleNode submoduleNode)
                {
                    var pnIoDeviceSubModuleData = ParserPnObjectVariableData<SubmoduleNode, PnIoDeviceSubModuleData>(submoduleNode);
                    pnIoDeviceSubModuleData.ApiNumber = 0;
                    pnIoDeviceSubModuleData.SlotNumber = slotNumber;
                    pnIoDeviceSubModuleData.Number = subModuleIndex++;
                    pnIoDeviceModuleData.AddSubModuleData(pnIoDeviceSubModuleData);
                }
                else if (childNode is IOSubmoduleNode ioSubmoduleNode)
                {
                    var pnIoDeviceSubModuleData = ParserPnObjectVariableData<IOSubmoduleNode, PnIoDeviceSubModuleData>(ioSubmoduleNode);
                    pnIoDeviceSubModuleData.ApiNumber = 0;
                    pnIoDeviceSubModuleData.SlotNumber = slotNumber;
                    pnIoDeviceSubModuleData.Number = subModuleIndex++;
                    pnIoDeviceModuleData.AddSubModuleData(pnIoDeviceSubModuleData);
                }

            }

            return pnIoDeviceModuleData;
        }

        /// <summary>
        /// Modules and network parameters are numbered by separate counters in child order; other
        /// child types are skipped.
        /// </summary>
        public PnIoDeviceData ParseIoDeviceData(IODeviceHeadmodule ioDeviceHeadModule)
        {
            UInt32 moduleLeanIndex = 0;
            UInt32 networkParameterIndex = 0;

            var pnIodDeviceData = ParserPnObjectVariableData<IODeviceHeadmodule, PnIoDeviceData>(ioDeviceHeadModule);

            foreach (var childNode in ioDeviceHeadModule.ChildNodes)
            {
                if (childNode is IODeviceModuleLean ioDeviceModuleLean)
                {
                    var pnIoDeviceModuleData = ParseIoDeviceModuleData(ioDeviceModuleLean);
                    // This replaces any number that ParseIoDeviceModuleData took from the module's
                    // key with aid 3.
                    pnIoDeviceModuleData.Number = moduleLeanIndex++;
                    pnIodDeviceData.AddIoDeviceModuleData(pnIoDeviceModuleData);
                }

                if (childNode is IODeviceNetworkParameters ioDeviceNetworkParameters)
                {
                    var pnIoDeviceNetworkParametersData = ParseIoDeviceNetworkParameters(ioDeviceNetworkParameters);
                    pnIoDeviceNetworkParametersData.Number = networkParameterIndex++;
                    pnIodDeviceData.AddIoDeviceNetworkParametersData(pnIoDeviceNetworkParametersData);
                }
            }
            return pnIodDeviceData;
        }

        /// <summary>
        /// Each head-module child becomes one IO device, in child order. Devices are not renumbered
        /// here, so their Number comes only from their own key with aid 3, if one is present.
        /// </summary>
        private PnDecentralizeIoSystemData ParseDecentralizeIoSystemData(DecentralIOSystem ioSystem)
        {
            var pnIoSystemData = ParserPnObjectVariableData<DecentralIOSystem, PnDecentralizeIoSystemData>(ioSystem);

            foreach (var childNode in ioSystem.ChildNodes)
            {
                if (childNode is IODeviceHeadmodule ioDeviceHeadModule)
                {
                    var pnIoDevice = ParseIoDeviceData(ioDeviceHeadModule);
                    pnIoSystemData.AddIoDeviceData(pnIoDevice);
                }
            }
            return pnIoSystemData;
        }
    }
}
