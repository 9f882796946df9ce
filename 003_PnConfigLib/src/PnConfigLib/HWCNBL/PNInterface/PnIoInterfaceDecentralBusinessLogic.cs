using System.Collections.Generic;
using System.Linq;
using PnConfigLib.ConfigReader;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Enums;

namespace PnConfigLib.HWCNBL.PNInterface
{
    /// <summary>
    /// The logic of an IO device's interface: the data records its IO controller writes to it
    /// at startup, for the interface (PDev records), for each of its ports and for each submodule
    /// of its device (parameter records), as a parameter block of data sets (GetDataRecordsConf),
    /// and the device's own parameters (GetIoDevParam).
    /// </summary>
    internal class PnIoInterfaceDecentralBusinessLogic : IFDecorator
    {
        private const int s_PDInterfaceMrpDataCheck = 0x8051;
        private const int s_PDInterfaceMrpDataAdjust = 0x8052;
        private const int s_PDPortMrpDataAdjust = 0x8053;
        private const int s_PDSyncData = 0x802D;
        private const int s_PDNCDataCheck = 0x8070;
        private const int s_PDInterfaceAdjust = 0x8071;
        private const int s_PDPortDataCheck = 0x802B;
        private const int s_PDPortDataAdjust = 0x802F;
        private const int s_PDPortFODataCheck = 0x8061;
        private const int s_PDPortFODataAdjust = 0x8062;

        public PnIoInterfaceDecentralBusinessLogic(IInterfaceBusinessLogic decoratedInterface) : base(decoratedInterface)
        {
            InitBL();
        }

        public override void InitBL()
        {
            Interface.BaseActions.RegisterMethod(Constants.Methods.GetDataRecordsConf.Name, GenericMethodGetDataRecordsConf);
            Interface.BaseActions.RegisterMethod(Constants.Methods.GetIoDevParam.Name, GenericMethodGetIoDevParam);
        }

        public override void Configure(IConfigInterface xmlDeviceInterface)
        {
            base.Configure(xmlDeviceInterface);
            ConfigureMediaRedundancy(xmlDeviceInterface as DecentralDeviceTypeDecentralDeviceInterface);
        }

        public override void Configure(IConfigInterface xmlDeviceInterface, SyncDomainType syncDomainType)
        {
            base.Configure(xmlDeviceInterface, syncDomainType);
            ConfigureMediaRedundancy(xmlDeviceInterface as DecentralDeviceTypeDecentralDeviceInterface);
        }

        /// <summary>
        /// Each ring of the interface's media redundancy gives it an instance of the MRP domain of
        /// its subnet that the ring names, with the ring's role, the ports the description marks as
        /// default ring ports and the ring's instance number (1 where it gives none), and makes it a
        /// participant of that domain. The interface's role is then its first ring's role, in place
        /// of the description's list of roles (which its catalogue entry keeps).
        /// </summary>
        private void ConfigureMediaRedundancy(DecentralDeviceTypeDecentralDeviceInterface xmlInterface)
        {
            foreach (MrpRingType ring in xmlInterface?.AdvancedOptions?.MediaRedundancy ?? new List<MrpRingType>())
            {
                MrpDomain mrpDomain = Interface.Node?.Subnet?.Elements<MrpDomain>().FirstOrDefault(domain => domain.Id == ring.MrpDomainRefID);
                if (mrpDomain == null)
                {
                    continue;
                }

                PnMrpRole role = AttributeUtilities.MapMrpRoleEnum(ring.MrpRole);
                List<Port> ringPorts = Interface.GetPorts()
                    .Where(port => port.AttributeAccess.GetAnyAttribute(AttributeNames.PnMrpIsDefaultRingPort, new AttributeAccessCode(), false)).ToList();
                Interface.MrpDomainInstances.Add(new MrpDomainInstance(mrpDomain.Id, AttributeUtilities.GetName(mrpDomain), role, ringPorts, ring.InstanceNumberSpecified ? ring.InstanceNumber : 1));
                if (Interface.MrpDomainInstances.Count == 1)
                {
                    Interface.AttributeAccess.AddAnyAttribute(AttributeNames.PnMrpRole, (uint)role);
                }

                if (!mrpDomain.Participants.Contains(Interface))
                {
                    mrpDomain.Participants.Add(Interface);
                }
            }
        }

        /// <summary>
        /// The records of the interface, of one of its ports or of a submodule of its device (the
        /// "Module" argument), each a data set of the parameter block given back; none for other
        /// objects.
        /// </summary>
        private void GenericMethodGetDataRecordsConf(IMethodData methodData)
        {
            var block = new ParameterDataBlockStruct();
            object module = methodData.Arguments[Constants.Methods.GetDataRecordsConf.Module];
            if (module is Port port && port.GetInterfaceOfPort() == Interface)
            {
                AddPortRecords(block, port);
            }
            else if (module == Interface)
            {
                AddInterfaceRecords(block);
            }
            else if (module is Submodule submodule && submodule.GetDevice() == Interface.GetDevice())
            {
                AddSubmoduleRecords(block, submodule);
            }

            methodData.ReturnValue = block.ParamBlockCount == 0 ? null : block.ToByteArray;
        }

        /// <summary>
        /// The device's own parameters: none of its own records, so an empty parameter block where
        /// the interface is isochronous, to which the compiler adds its isochronous mode data; none
        /// otherwise.
        /// </summary>
        private void GenericMethodGetIoDevParam(IMethodData methodData)
        {
            bool isochronous = Interface.AttributeAccess.GetAnyAttribute(Constants.PnConstants.AttributeNamePnIsochron, new AttributeAccessCode(), false);
            methodData.ReturnValue = isochronous ? new ParameterDataBlockStruct() : null;
        }

        private static void AddSubmoduleRecords(ParameterDataBlockStruct block, Submodule submodule)
        {
            var items = submodule.AttributeAccess.GetAnyAttribute<List<ParameterRecordDataItemsTypeParameterRecordDataItem>>("ParameterRecordDataItems", new AttributeAccessCode(), null);
            AddParameterRecords(block, (submodule.PCLCatalogObject as SubmoduleCatalog)?.ParameterRecordDataList, FillParameterRecordDataItems(submodule, items, submodule.Id));
        }

        /// <summary>
        /// The parameter records of a submodule or port (the description's records): their default
        /// bytes with the values the configuration sets.
        /// </summary>
        private static void AddParameterRecords(ParameterDataBlockStruct block, System.Array records, IReadOnlyDictionary<uint, byte[]> configured)
        {
            foreach (ParameterRecordData record in records?.OfType<ParameterRecordData>() ?? Enumerable.Empty<ParameterRecordData>())
            {
                if (!configured.TryGetValue(record.Index, out byte[] bytes))
                {
                    bytes = new byte[record.Length];
                    ParameterRecordDataUtilities.FillBytes(record, bytes);
                }

                Add(block, (int)record.Index, bytes);
            }
        }

        private void AddInterfaceRecords(ParameterDataBlockStruct block)
        {
            Add(block, s_PDInterfaceMrpDataAdjust, ConfigUtility.GetPDInterfaceMrpDataAdjust(Interface, out bool _));
            Add(block, s_PDInterfaceMrpDataCheck, ConfigUtility.GetPDInterfaceMrpDataCheck(Interface, out bool _));
            Add(block, s_PDSyncData, Utility.GetPdSyncData(Interface.SyncDomain, PnInterfaceType.IODevice, Interface));
            Add(block, s_PDInterfaceAdjust, ConfigUtility.GetPDInterfaceAdjustBlock(Interface, out bool _));
            Add(block, s_PDNCDataCheck, ConfigUtility.GetConfig2002Pdev1ABlockDs8070(Interface, out bool _));
        }

        /// <summary>
        /// The port's check and adjust records (copper and fibre) come from the port's
        /// GetPortParameterBlocks, its MRP adjust record from ConfigUtility, then its parameter
        /// records.
        /// </summary>
        private static void AddPortRecords(ParameterDataBlockStruct block, Port port)
        {
            foreach (int dataset in new[] { s_PDPortDataCheck, s_PDPortDataAdjust, s_PDPortFODataCheck, s_PDPortFODataAdjust })
            {
                var call = new MethodData { Name = Constants.Methods.GetPortParameterBlocks.Name };
                call.Arguments[Constants.Methods.GetPortParameterBlocks.SelectedDataset] = dataset;
                call.Arguments[Constants.Methods.GetPortParameterBlocks.InterfaceType] = (int)PnInterfaceType.IODevice;
                if (!port.BaseActions.CallMethod(call))
                {
                    continue;
                }

                var entry = call.Arguments[Constants.Methods.GetPortParameterBlocks.PdPortDataBlockEntry] as byte[];
                if (call.ReturnValue is byte[] record)
                {
                    Add(block, dataset, record);
                }
                else if (entry != null && (dataset == s_PDPortDataAdjust || dataset == s_PDPortFODataAdjust))
                {
                    // the adjust records come as whole data sets
                    block.AddParamDSBlock(new ParameterDatasetStruct(new BlobCreator(entry)));
                }
                else
                {
                    Add(block, dataset, entry);
                }
            }

            Add(block, s_PDPortMrpDataAdjust, ConfigUtility.GetPDPortMrpDataAdjust(port, out bool _));
            AddParameterRecords(block, (port.PCLCatalogObject as PortCatalog)?.ParameterRecordDataList, port.ParameterRecordDataItems);
        }

        private static void Add(ParameterDataBlockStruct block, int recordNumber, byte[] record)
        {
            if (record == null || record.Length == 0)
            {
                return;
            }

            var dataset = new ParameterDatasetStruct { ParaDSNumber = recordNumber };
            dataset.AddParaBlock(record);
            block.AddParamDSBlock(dataset);
        }
    }
}
