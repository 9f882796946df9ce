/*
 * Builds the compiler's composite variables, fields and keys for controller interfaces, their
 * ports and decentral I/O devices. Most parameter data is requested from model objects through
 * named BaseActions.CallMethod calls, and each returned byte array is wrapped in a Field tagged
 * with its record index. The central path, GetDataRecordsCentral, stores the controller interface
 * in the static s_ControllerInterface, and the decentral methods later read that field. A
 * controller interface must therefore be compiled before its devices, or the devices see null or
 * the previous controller. Device-side byte blocks are split into single records with
 * ParameterDatenblock, while smaller helpers read attributes with defaults for I/O mapping,
 * logical addresses, keys and runtime ids.
 */
namespace PnConfigLib.Compiler
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using PnConfigLib.Compiler.DataTypes;
    using PnConfigLib.Compiler.DataTypes.Interfaces;
    using PnConfigLib.Compiler.DataTypes.Variable;
    using PnConfigLib.DataModel.AttributeUtilities;
    using PnConfigLib.DataModel.PCLObjects;
    using PnConfigLib.HWCNBL.Basics;
    using PnConfigLib.HWCNBL.Common;
    using PnConfigLib.HWCNBL.ConfigParser.DeviceConfig;
    using PnConfigLib.HWCNBL.Utilities;
    using PnConfigLib.HWCNBL.Utilities.Enums;
    using PnConfigLib.HWCNBL.Utilities.MachineTailor;
    using ValueType = PnConfigLib.Compiler.DataTypes.Variable.ValueType;
    using CentralDevice = PnConfigLib.DataModel.PCLObjects.CentralDevice;

    /// <summary>
    /// Utility class for Compiler
    /// </summary>
    internal static class CompileUtility
    {
        /// <summary>
        /// Controller interface of the central device currently compiled
        /// </summary>
        private static PnConfigLib.DataModel.PCLObjects.Interface s_ControllerInterface;

        #region Utility Methods

        /// <summary>
        /// Generates parameters of controller
        /// </summary>
        /// <returns>Array of parameters</returns>
        public static CompositeVariable GenerateNetworkParamConfig(DecentralDevice decentralDevice)
        {
            // Only the interface's node is used, and GetDecentralNetworkParameters asks it for all
            // records at once. s_ControllerInterface is dereferenced below without a null check,
            // so GetDataRecordsCentral must have run for a controller interface first.
            PnConfigLib.DataModel.PCLObjects.Interface ioSubmodule = decentralDevice.GetInterface();
            var networkParamConfig = new CompositeVariable(CompilerConstants.AttributeId.NetworkParamConfig);

            // Get alignment from controller
            // In PN68 it is no longer necessary to maintain the alignment. Compiler flag is set accordingly.
            uint pnPackageVersion = s_ControllerInterface.AttributeAccess.GetAnyAttribute<uint>("PnBasicPackageVersion", new AttributeAccessCode(), 0);
            // A missing PnBasicPackageVersion reads as 0, which gives false. The same test is
            // repeated in GenerateDataRecordsCentralInterface, so both places must change
            // together.
            bool alignment = pnPackageVersion >= 1282U; // >= stands for no alignment

            // get network parameters from node
            var networkParamsLookup = GetDecentralNetworkParameters(ioSubmodule.Node, isDecentral: true, alignment: alignment);
            // A null or empty dictionary leaves networkParamConfig without fields, and that empty
            // composite is still returned.
            if (networkParamsLookup != null && networkParamsLookup.Keys.Count > 0)
            {
                // Each dictionary key becomes the record index of its Field, so an entry 4096 →
                // bytes becomes Field(4096, bytes). The keys are copied to a list before
                // iterating.
                networkParamsLookup.Keys.ToList().ForEach(dataRecordIndex => networkParamConfig.AddField(new Field(dataRecordIndex, networkParamsLookup[dataRecordIndex])));
            }

            return networkParamConfig;
        }

        /// <summary>
        /// Gets DataRecordsConf for PortSubmodule
        /// </summary>
        /// <param name="pclObject">Module which has attribute DataRecordsConf</param>
        /// <returns>byte array</returns>
        public static CompositeVariable GetDataRecordsCentral(PclObject pclObject)
        {
            // Objects that are neither an interface nor a port get this empty composite back.
            var dataRecordsConf = new CompositeVariable(CompilerConstants.AttributeId.DataRecordsConf);

            if (pclObject is PnConfigLib.DataModel.PCLObjects.Interface interfaceSubmodule)
            {
                // This assignment must come before the next line, because
                // GenerateDataRecordsCentralInterface reads the package version from
                // s_ControllerInterface. Every later decentral call uses this value until another
                // interface is compiled.
                s_ControllerInterface = interfaceSubmodule;
                dataRecordsConf = GenerateDataRecordsCentralInterface(interfaceSubmodule);
            }
            else if (pclObject is PnConfigLib.DataModel.PCLObjects.Port portSubmodule)
            {
                // Port records neither read nor change s_ControllerInterface.
                dataRecordsConf = GenerateDataRecordsPortSubmodule(portSubmodule);
            }

            return dataRecordsConf;
        }

        /// <summary>
        /// Gets attribute DataRecordsConfCpu
        /// </summary>
        /// <returns>Attribute DataRecordsConfCpu</returns>
        public static CompositeVariable GetDataRecordsConfCentral(CentralDevice centralDevice)
        {
            var dataRecordsConf = new CompositeVariable(CompilerConstants.AttributeId.DataRecordsConfCpu);
            var expectedConfiguration = GetExpectedConfig(centralDevice);

            // GetExpectedConfig returns null when the device yields no data, and AddField receives
            // that null as is.
            dataRecordsConf.AddField(expectedConfiguration);
            return dataRecordsConf;
        }

        /// <summary>
        /// Gets DataRecordsConf for DecentralDevice
        /// </summary>
        /// <param name="objectToCompile">The module(submodule, port)</param>
        /// <returns>returns byte array dataRecordsConf</returns>
        public static CompositeVariable GetDataRecordsConfDecentral(PclObject objectToCompile)
        {
            // Filled with one field per dataset of the block that the chosen interface returns.
            var dataRecordsConf = new CompositeVariable(CompilerConstants.AttributeId.DataRecordsConf);
            // A single MethodData carries both the module and the stored controller interface.
            // Whichever interface receives the call is expected to put one concatenated record
            // block into ReturnValue.
            var refData = new MethodData { Name = "GetDataRecordsConf" };
            refData.Arguments["Module"] = objectToCompile;
            // This is null when no controller interface has been compiled yet, and the value is
            // passed on unchecked.
            refData.Arguments["IOControllerInterface"] = s_ControllerInterface;

            if (objectToCompile is PnConfigLib.DataModel.PCLObjects.Interface)
            {
                objectToCompile.BaseActions.CallMethod(refData);
            }
            else if (objectToCompile is PnConfigLib.DataModel.PCLObjects.Port)
            {
                // A port delegates to its interface, while the port itself is still given as
                // Module.
                objectToCompile.GetInterface().BaseActions.CallMethod(refData);
            }
            else if (objectToCompile != null)
            {
                // Any other submodule goes through its device, and the explicit cast throws
                // InvalidCastException if that device is not a DecentralDevice. A null object
                // reaches no call at all.
                DecentralDevice decentralDevice = (DecentralDevice)objectToCompile.GetDevice();
                decentralDevice.GetInterface().BaseActions.CallMethod(refData);
            }

            var recordSet = refData.ReturnValue as byte[];
            // A missing or empty block yields the empty composite rather than null, unlike
            // GetIoDevParamConfig.
            if (recordSet == null || recordSet.Length == 0)
            {
                return dataRecordsConf;
            }

            // ParameterDatenblock splits the whole block, from offset 0 over its full length, into
            // the individual datasets.
            var dataset = new ParameterDatenblock(recordSet, 0, recordSet.Length, 256);
            foreach (PnConfigLib.HWCNBL.ConfigParser.DeviceConfig.Dataset dataRecord in dataset.Datasets)
            {
                var data = new byte[dataRecord.ParaDS_Len];
                // The payload starts 8 bytes past each record's BlockOffset, so those 8 bytes are
                // left out and only ParaDS_Len bytes follow. For example, BlockOffset 20 with
                // ParaDS_Len 4 copies bytes 28 to 31.
                Array.Copy(dataRecord.Data, dataRecord.BlockOffset + 8, data, 0, dataRecord.ParaDS_Len);
                // Fields are added in dataset order, with the record number as index.
                dataRecordsConf.AddField(new Field(dataRecord.ParaDS_Nr, data));
            }

            return dataRecordsConf;
        }

        /// <summary>
        /// Gets attribute TransferSequence.
        /// </summary>
        /// <param name="objectToCompile">Module associate with TransferSequence attribute</param>
        /// <returns>CompositeVariable TransferSequence</returns>
        public static CompositeVariable GetDataRecordsTransferSequenceDecentral(PclObject objectToCompile)
        {
            // The variable is marked Scalar, and the byte sequence is stored as its Value instead
            // of as fields.
            var dataRecordsTransferSequence = new CompositeVariable(CompilerConstants.AttributeId.DataRecordsTransferSequence) { DataType = DataType.Scalar };

            // This throws ArgumentNullException when no controller interface has been stored, but
            // only if objectToCompile is non-null.
            byte[] transferSequece = GetDataRecordsTransferSequence(objectToCompile, s_ControllerInterface);

            // On null, Value and Length keep whatever the CompositeVariable constructor set.
            if (transferSequece != null)
            {
                dataRecordsTransferSequence.Value = transferSequece;
                dataRecordsTransferSequence.Length = (uint)transferSequece.Length;
            }

            return dataRecordsTransferSequence;
        }

        /// <summary>
        /// Gets attribute DeactivatedConfig.
        /// </summary>
        /// <param name="ioDevice">The IO device which contains the information</param>
        /// <returns>Attribute DeactivatedConfig</returns>
        public static IVariable GetDeactivatedConfig(DecentralDevice ioDevice)
        {
            // The flag depends only on the device's interface.
            var machineTailoringEnabled = MachineTailorUtility.IsMachineTailoringEnabledForIoDeviceInterface(ioDevice.GetInterface());
            return new SimpleVariable<bool>(CompilerConstants.AttributeId.DeactivatedConfig, machineTailoringEnabled);
        }

        /// <summary>
        /// Gets attribute IODevParamConfig.
        /// </summary>
        /// <param name="ioDevice">The decentral I/O device which contains the information</param>
        /// <returns>Attribute IODevParamConfig</returns>
        public static CompositeVariable GetIoDevParamConfig(DecentralDevice ioDevice)
        {
            // Collects every record of the device parameter block, followed by the isochronous
            // record.
            var ioDeviceParamConfig = new CompositeVariable(CompilerConstants.AttributeId.IODevParamConfig);

            // Find the controller interface by using the IO-Device information from the device
            var controllerInterface = NavigationUtilities.GetControllerInterfaceOfDeviceInterface(ioDevice.GetInterface());

            // Get parameterization from the interface (via the method)
            var refData = new MethodData { Name = "GetIoDevParam" };
            // The controller is found by navigating from the device interface, not from
            // s_ControllerInterface, so this method does not depend on compile order.
            refData.Arguments["IOControllerInterface"] = controllerInterface;

            ioDevice.GetInterface().BaseActions.CallMethod(refData);
            // `as` yields null for any other return type, which ends the method below.
            ParameterDataBlockStruct ioDevParam = refData.ReturnValue as ParameterDataBlockStruct;

            if (ioDevParam == null)
            {
                // Returns null, not an empty composite, when the interface supplies no parameter
                // block.
                return null;
            }

            // Uses the same splitting as GetDataRecordsConfDecentral. ToByteArray is read twice,
            // once for the data and once for the length.
            var datasetRecords = new ParameterDatenblock(ioDevParam.ToByteArray, 0, ioDevParam.ToByteArray.Length, 256);
            foreach (PnConfigLib.HWCNBL.ConfigParser.DeviceConfig.Dataset dataRecord in datasetRecords.Datasets)
            {
                var data = new byte[dataRecord.ParaDS_Len];
                Array.Copy(dataRecord.Data, dataRecord.BlockOffset + 8, data, 0, dataRecord.ParaDS_Len);
                ioDeviceParamConfig.AddField(new Field(dataRecord.ParaDS_Nr, data));
            }

            // The isochronous record is appended after all parameter records, under the dataset
            // number it carries itself. It may be null.
            Field isochronMode = GetIsochronModeDataDecentral(ioDevice.GetInterface());
            ioDeviceParamConfig.AddField(isochronMode);

            return ioDeviceParamConfig;
        }

        /// <summary>
        /// Returns the IoMapping for the specified PclObject
        /// </summary>
        /// <param name="ioSubmodule">The submodule for which the IOmapping shall be returned</param>
        /// <returns>A variable containing all attributes form an IOMapping</returns>
        public static CompositeVariable GetIoMapping(PnConfigLib.DataModel.PCLObjects.Submodule ioSubmodule)
        {
            // Each address value below defaults to 0 when its attribute is missing.
            if (ioSubmodule == null)
            {
                return null;
            }

            var iOmapping = new CompositeVariable(CompilerConstants.AttributeId.IOmapping);
            // The mapping is a struct of four scalar elements in fixed order: input base, input
            // length, output base, output length. Bases are typed UINT32 and lengths UINT16.
            iOmapping.DataType = DataType.Scalar;
            iOmapping.ValueType = ValueType.STRUCT;
            iOmapping.HasHexadecimalValues = false;

            var accessCode = new AttributeAccessCode();
            var inputBase = ioSubmodule.AttributeAccess.GetAnyAttribute<int>("InputStartAddress", accessCode, 0);
            iOmapping.AddElement(new Element(CompilerConstants.AttributeId.Ibase, inputBase) { DataType = DataType.Scalar, ValueType = ValueType.UINT32 });

            var inputLenth = ioSubmodule.AttributeAccess.GetAnyAttribute<int>("InAddressRange", accessCode.GetNew(), 0);
            iOmapping.AddElement(new Element(CompilerConstants.AttributeId.Ilength, inputLenth) { DataType = DataType.Scalar, ValueType = ValueType.UINT16 });

            var outputBase = ioSubmodule.AttributeAccess.GetAnyAttribute<int>("OutputStartAddress", accessCode, 0);
            iOmapping.AddElement(new Element(CompilerConstants.AttributeId.Qbase, outputBase) { DataType = DataType.Scalar, ValueType = ValueType.UINT32 });

            var outputLength = ioSubmodule.AttributeAccess.GetAnyAttribute<int>("OutAddressRange", accessCode.GetNew(), 0);
            iOmapping.AddElement(new Element(CompilerConstants.AttributeId.Qlength, outputLength) { DataType = DataType.Scalar, ValueType = ValueType.UINT16 });

            // A submodule with no input and no output range gives null even though the elements
            // were already built. InAddressRange 0 with OutAddressRange 0 gives null, while 0 with
            // 2 returns the mapping.
            if (inputLenth == 0 && outputLength == 0)
            {
                return null;
            }

            return iOmapping;
        }

        /// <summary>
        /// Gets attribute IOsysParamConfig.
        /// </summary>
        /// <param name="decentraIOSystem">IO system of module from which the attribute IOsysParamConfig is requested</param>
        /// <returns>Attribute IOsysParamConfig</returns>
        public static CompositeVariable GetIoSysParamConfig(IOSystem decentraIOSystem)
        {
            var ioSysParamConfig = new CompositeVariable(CompilerConstants.AttributeId.IOsysParamConfig);
            // The cast is explicit, so a parent of another type throws InvalidCastException. Only
            // a null parent reaches the early return.
            var controllerInterface = (PnConfigLib.DataModel.PCLObjects.Interface)decentraIOSystem.PnIoc.ParentObject;

            if (controllerInterface == null)
            {
                // An empty composite is returned when there is no controller interface.
                return ioSysParamConfig;
            }

            // Holds record 12352, or null when the controller supplies nothing.
            Field controllerProperties = GetControllerProperties(controllerInterface);
            ioSysParamConfig.AddField(controllerProperties);

            return ioSysParamConfig;
        }

        /// <summary>
        /// Gets the key of the specified kind.
        /// </summary>
        /// <param name="pclObject">Object which holds the key value</param>
        /// <param name="key">Kind of the key</param>
        /// <returns>Key variable</returns>
        public static Key GetKey(PclObject pclObject, CompilerConstants.Keys key)
        {
            // Keys other than the three handled below keep the value 0.
            int keyValue = 0;
            var accessCode = new AttributeAccessCode();

            switch (key)
            {
                case CompilerConstants.Keys.SlotNumber:
                    // Each lookup uses a fresh access code and defaults to 0.
                    keyValue = pclObject.AttributeAccess.GetAnyAttribute<int>("PositionNumber", accessCode.GetNew(), 0);
                    break;
                case CompilerConstants.Keys.SubslotNumber:
                    keyValue = pclObject.AttributeAccess.GetAnyAttribute<int>("PnSubslotNumber", accessCode.GetNew(), 0);
                    break;
                case CompilerConstants.Keys.StationNumber:
                    keyValue = pclObject.AttributeAccess.GetAnyAttribute<int>("PnStationNumber", accessCode.GetNew(), 0);
                    break;
            }

            // The enum value itself becomes the key id, paired with the attribute value.
            return new Key((int)key, keyValue);
        }

        /// <summary>
        /// Gets attribute LADDR.
        /// </summary>
        /// <param name="pclObject">Object which holds the logical address</param>
        /// <returns>Attribute LADDR</returns>
        public static IVariable GetLaddr(PclObject pclObject)
        {
            // A null object or a missing logical address gives 0. In an unchecked context the cast
            // keeps only the low 16 bits, so an address of 65537 becomes 1.
            SimpleVariable<ushort> laddr = pclObject?.LAddress == null
                ? new SimpleVariable<ushort>(CompilerConstants.AttributeId.LADDR, 0)
                : new SimpleVariable<ushort>(CompilerConstants.AttributeId.LADDR, (ushort)pclObject.LAddress.LAddressValue);
            laddr.ValueType = ValueType.UINT16;
            laddr.DataType = DataType.Scalar;
            return laddr;
        }

        /// <summary>
        /// Gets attribute Link.
        /// </summary>
        /// <param name="interfaceSubmodule">Interface module</param>
        /// <returns>Attribute Link</returns>
        public static Link GetLink(PnConfigLib.DataModel.PCLObjects.Interface interfaceSubmodule)
        {
            // Link and RID share GetIOSystemRuntimeId, so an interface's link equals the RID of
            // its IO system.
            uint link = GetIOSystemRuntimeId(interfaceSubmodule.PnIOC.IOSystem);
            return new Link(CompilerConstants.AttributeId.Link, link);
        }

        /// <summary>
        /// Gets attribute RID
        /// </summary>
        /// <param name="ioSystem">IO system</param>
        /// <returns>Attribute RID</returns>
        public static Rid GetRID(PnConfigLib.DataModel.PCLObjects.IOSystem ioSystem)
        {
            // Gives the same id that GetLink produces for an interface on this IO system.
            return new Rid(GetIOSystemRuntimeId(ioSystem));
        }

        #endregion Utility Methods

        #region Utility Methods

        /// <summary>
        /// Gets network parameters
        /// </summary>
        /// <param name="nodeObject">Node object</param>
        /// <param name="isDecentral">Controller or device</param>
        /// <param name="alignment">Alignment parameter</param>
        /// <returns>Returns dictionary of network parameters of the node object</returns>
        private static Dictionary<uint, byte[]> GetDecentralNetworkParameters(Node nodeObject, bool isDecentral, bool alignment)
        {
            // Unlike GetNetworkParameter, no SelectedDataset is given. The node is expected to
            // return every record as a dictionary keyed by record index.
            var refData = new MethodData { Name = "GetNetworkParameter" };

            refData.Arguments["Alignment"] = alignment;
            refData.Arguments["IsDecentral"] = isDecentral;

            nodeObject.BaseActions.CallMethod(refData);

            // The direct cast throws if ReturnValue has another type. A null passes through to the
            // caller, which checks for it.
            var networkParams = (Dictionary<uint, byte[]>)refData.ReturnValue;
            return networkParams;
        }

        /// <summary>
        /// Do we have to create P-Device submodules?
        /// </summary>
        /// <param name="interfaceSubmodule">Interface submodule</param>
        /// <returns>True/false</returns>
        public static bool CheckIfCreatePdevSubmodules(PnConfigLib.DataModel.PCLObjects.Interface interfaceSubmodule)
        {
            var accessCode = new AttributeAccessCode();
            // Three gates must all pass. Missing attributes default to false, false and 0, so
            // without PnIoSubmoduleModelSupp the answer is false.
            bool pnIoSubmoduleModelSupp = interfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>("PnIoSubmoduleModelSupp", accessCode, false);
            if (!pnIoSubmoduleModelSupp)
            {
                return false;
            }

            bool pnParameterizationDisallowed = interfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>("PnParameterizationDisallowed", accessCode.GetNew(), false);
            if (pnParameterizationDisallowed)
            {
                return false;
            }

            // A SharedIoAssignment of exactly 1 blocks creation. Any other value, including the
            // default 0, passes.
            if (interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>("SharedIoAssignment", new AttributeAccessCode(), 0) == 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets DataRecordsTransferSequence
        /// </summary>
        /// <param name="configObject">Ioc module or ioDevice module</param>
        /// <param name="controllerInterfaceSubmodule">Controller Interface submodule</param>
        /// <returns>Returns byte array of TransferSequence attribute</returns>
        internal static byte[] GetDataRecordsTransferSequence(PclObject configObject, PnConfigLib.DataModel.PCLObjects.Interface controllerInterfaceSubmodule)
        {
            // A null object is checked before the controller argument, so it returns null without
            // throwing.
            if (configObject == null)
            {
                return null;
            }

            if (controllerInterfaceSubmodule == null)
            {
                throw new ArgumentNullException(nameof(controllerInterfaceSubmodule));
            }

            var transferSequenceBytes = new List<byte>();

            string transferSequence = configObject.AttributeAccess.GetAnyAttribute<string>("DataRecordTransferSequence", new AttributeAccessCode(), string.Empty);
            if (string.IsNullOrEmpty(transferSequence))
            {
                // A missing or an empty sequence produces no bytes.
                return null;
            }

            // should we send it to the IO-contoller
            bool pnIoDataRecordsTransferSeqSupp = controllerInterfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>("PnIoDataRecordsTransferSeqSupp", new AttributeAccessCode(), false);
            // If the controller does not support transfer sequences, nothing is sent, even when
            // the object defines one.
            if (!pnIoDataRecordsTransferSeqSupp)
            {
                return null;
            }

            // Entries are separated by semicolons and parsed as invariant-culture integers.
            // Entries that fail, such as empty text after a trailing semicolon or values beyond
            // uint range, are skipped. If every entry fails, the result is an empty array, not
            // null.
            var transferSequenceNrs = transferSequence.Split(';');
            foreach (var transSeqNrString in transferSequenceNrs)
            {
                if (!uint.TryParse(transSeqNrString, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint transSeqNr))
                {
                    continue;
                }

                // Each number becomes four bytes, most significant first, for byteIdx 24, 16, 8
                // and 0. For "1;258" the output is 00 00 00 01 00 00 01 02.
                for (int byteIdx = 24; byteIdx >= 0; byteIdx -= 8)
                {
                    // Shift binds tighter than &, so the mask 0xFF << byteIdx selects one byte,
                    // which is then shifted down to the low end.
                    transferSequenceBytes.Add((byte)((transSeqNr & 0xFF << byteIdx) >> byteIdx));
                }
            }

            return transferSequenceBytes.ToArray();
        }

        /// <summary>
        /// Generates parameters of interface submodule.
        /// </summary>
        /// <param name="centralInterfaceSubmodule">IO controller submodule</param>
        /// <returns>Data records configuration</returns>
        private static CompositeVariable GenerateDataRecordsCentralInterface(PnConfigLib.DataModel.PCLObjects.Interface centralInterfaceSubmodule)
        {
            // Records are added in a fixed order. Each helper except GetSendClockParameterBlock
            // may return null, and that null is passed to AddField unchanged.
            var dataRecordsConf = new CompositeVariable(CompilerConstants.AttributeId.DataRecordsConf);

            // Get alignment from controller
            // In PN68 it is no longer necessary to maintain the alignment. Compiler flag is set accordingly.
            uint pnPackageVersion = s_ControllerInterface.AttributeAccess.GetAnyAttribute<uint>("PnBasicPackageVersion", new AttributeAccessCode(), 0);
            // This reads the controller set just before in GetDataRecordsCentral, so here it is
            // the same object as centralInterfaceSubmodule.
            bool alignment = pnPackageVersion >= 1282U; // >= stands for no alignment

            // get network parameters needed for IO-Device to link to the controller
            var networkParam4097 = GetNetworkParameter(4097U, centralInterfaceSubmodule.Node, alignment, 257 /* record version (DSVersion) */);
            dataRecordsConf.AddField(networkParam4097);

            var networkParam4096 = GetNetworkParameter(4096U, centralInterfaceSubmodule.Node, alignment);
            dataRecordsConf.AddField(networkParam4096);

            var networkParam4100 = GetNetworkParameter(4100U, centralInterfaceSubmodule.Node, alignment, 257 /* record version (DSVersion) */);
            dataRecordsConf.AddField(networkParam4100);

            var networkParam4099 = GetNetworkParameter(4099U, centralInterfaceSubmodule.Node, alignment);
            dataRecordsConf.AddField(networkParam4099);

            // PD-synchronization: DataSet 32813
            var pdSyncDataStructEntry = GetPdSyncDataCentral(centralInterfaceSubmodule);
            dataRecordsConf.AddField(pdSyncDataStructEntry);

            // PD-IR begin end data: datasetIndex 32812
            var pdIRDataStructEntry = GetPDIRDataCentral(centralInterfaceSubmodule);
            dataRecordsConf.AddField(pdIRDataStructEntry);

            // PDIR subframe data: 32800, SendClock: Dataset index: 65536
            var pdSendCloakStructEntry = GetPDIRSubFrameData(centralInterfaceSubmodule);
            dataRecordsConf.AddField(pdSendCloakStructEntry);

            // Dataset 65536 is always added as a Field, even when its block is null.
            var sendClockParameterBlock = GetSendClockParameterBlock(centralInterfaceSubmodule);
            dataRecordsConf.AddField(sendClockParameterBlock);

            // PD-Interface-Adjust: 32881
            var interfaceAdjust = GetPDInterfaceAdjust(centralInterfaceSubmodule);
            dataRecordsConf.AddField(interfaceAdjust);

            // Block-Identification: Datsetnr. 143616
            var blockIdentifications = GetBlockIdentifications(centralInterfaceSubmodule);
            dataRecordsConf.AddField(blockIdentifications);

            // Isochrone owned parameter record. Record index = 143615
            var isochrone = GetIsochronModeData(centralInterfaceSubmodule);
            dataRecordsConf.AddField(isochrone);

            // PD master tailor data. Record index = 94337
            var pdMasterTailordData = GetPDMasterTailorData(centralInterfaceSubmodule);
            dataRecordsConf.AddField(pdMasterTailordData);

            return dataRecordsConf;
        }

        /// <summary>
        /// Generates parameters of port submodule.
        /// </summary>
        /// <param name="centralPortSubmodule">Port module</param>
        /// <returns>Port parameters</returns>
        private static CompositeVariable GenerateDataRecordsPortSubmodule(PnConfigLib.DataModel.PCLObjects.Port centralPortSubmodule)
        {
            var dataRecordsConf = new CompositeVariable(CompilerConstants.AttributeId.DataRecordsConf);
            // Adjust record 32815 is added before check record 32811. Both are built for the IO
            // controller side, as records without header.
            Field pdPortDataCheckParameterBlockEntry = GetPDPortDataAdjustParameterBlock(centralPortSubmodule, PnInterfaceType.IOController, 32815U);
            dataRecordsConf.AddField(pdPortDataCheckParameterBlockEntry);

            Field portDataCheck = GetPDPortDataCheckParameterBlock(centralPortSubmodule, PnInterfaceType.IOController, 32811U);
            dataRecordsConf.AddField(portDataCheck);

            return dataRecordsConf;
        }

        /// <summary>
        /// Gets attribute IOsysParamConfig.
        /// </summary>
        /// <param name="controllerInterface">Controller interface</param>
        /// <returns>Attribute IOsysParamConfig</returns>
        private static Field GetControllerProperties(PnConfigLib.DataModel.PCLObjects.Interface controllerInterface)
        {
            // ReturnValue must be a byte array when non-null, and the cast throws otherwise.
            var refData = new MethodData { Name = "GetIosysParamConfig" };

            controllerInterface.BaseActions.CallMethod(refData);

            return refData.ReturnValue == null
              ? null
              : new Field(12352U, (byte[])refData.ReturnValue);
        }

        /// <summary>
        /// Gets configuration expected.
        /// </summary>
        /// <param name="centralDevice">CPU device</param>
        /// <returns>Expected Configuration</returns>
        private static Field GetExpectedConfig(CentralDevice centralDevice)
        {
            // The device returns its expected configuration, which is stored under record 4101. A
            // non-byte-array result makes the cast throw.
            var refData = new MethodData { Name = "GetDataRecordsConfCpu" };

            centralDevice.BaseActions.CallMethod(refData);

            return refData.ReturnValue == null
              ? null
              : new Field(4101U, (byte[])refData.ReturnValue);
        }

        /// <summary>
        /// Calculates unique id for each system
        /// </summary>
        /// <param name="ioSystem">io system</param>
        /// <returns>unique id</returns>
        private static uint GetIOSystemRuntimeId(PnConfigLib.DataModel.PCLObjects.IOSystem ioSystem)
        {
            // Systems without a logical address all get the bare base value.
            if (ioSystem.LAddress == null)
            {
                return 2296446976U;
            }

            // The id is the base plus the address, so an address of 5 gives the base plus 5. In an
            // unchecked context the uint sum wraps on overflow.
            return 2296446976U + (uint)ioSystem.LAddress.LAddressValue;
        }

        /// <summary>
        /// Gets network parameter depending on dataset.
        /// </summary>
        /// <param name="index">network parameter dataset</param>
        /// <param name="nodeObject">Node Object</param>
        /// <param name="alignment">parameter alignment</param>
        /// <param name="blockVersion">optional parameter block version</param>
        /// <returns>Network parameter</returns>
        private static Field GetNetworkParameter(uint index, PnConfigLib.DataModel.PCLObjects.Node nodeObject, bool alignment, int? blockVersion = null)
        {
            // SelectedDataset picks the single record to build. IsDecentral is false because this
            // path serves the controller.
            var refData = new MethodData { Name = "GetNetworkParameter" };
            refData.Arguments["SelectedDataset"] = index;
            refData.Arguments["Alignment"] = alignment;
            refData.Arguments["IsDecentral"] = false;

            // Blockversion is sent only when given, so callers that omit it leave the argument
            // absent rather than null.
            if (blockVersion != null)
            {
                refData.Arguments["Blockversion"] = blockVersion;
            }

            nodeObject.BaseActions.CallMethod(refData);
            // The direct cast throws if the node returns another type.
            var networkParameters = (byte[])refData.ReturnValue;

            return networkParameters == null ? null : new Field(index, networkParameters);
        }

        /// <summary>
        /// Gets attribute PdSyncDataStructEntry.
        /// </summary>
        /// <param name="centralInterface">Central interface submodule</param>
        /// <returns>Field PdSyncDataStructEntry</returns>
        private static Field GetPdSyncDataCentral(PnConfigLib.DataModel.PCLObjects.Interface centralInterface)
        {
            var refData = new MethodData { Name = "GetPdSyncDataParameters" };
            // Asks for the record without its header. The result comes back through the
            // PdSyncDataStructEntry argument, not ReturnValue.
            refData.Arguments["isRecordwithoutHeader"] = true;
            centralInterface.BaseActions.CallMethod(refData);
            var pdSyncDataStructEntry = (byte[])refData.Arguments["PdSyncDataStructEntry"];

            return pdSyncDataStructEntry == null ? null : new Field(32813, pdSyncDataStructEntry);
        }

        /// <summary>
        /// Gets PDIR data.
        /// </summary>
        /// <param name="centralInterface">Central interface</param>
        /// <returns>Field pdIRDataStructEntry</returns>
        private static Field GetPDIRDataCentral(PnConfigLib.DataModel.PCLObjects.Interface centralInterface)
        {
            var refData = new MethodData { Name = "GetConfig2002Pdev1ABlock" };
            // The dataset is chosen explicitly, and the data is read from ReturnValue. The
            // CallMethod result itself is not checked.
            refData.Arguments["SelectedDataset"] = 32812U;
            refData.Arguments["isRecordwithoutHeader"] = true;
            centralInterface.BaseActions.CallMethod(refData);
            var pdIRDataStructEntry = (byte[])refData.ReturnValue;
            return pdIRDataStructEntry == null ? null : new Field(32812, pdIRDataStructEntry);
        }

        /// <summary>
        /// Gets attribute PDIRSubFrameData.
        /// </summary>
        /// <param name="centralInterfaceSubmodule">Central interface submodule</param>
        /// <returns>Attribute PDIRSubFrameData</returns>
        private static Field GetPDIRSubFrameData(PnConfigLib.DataModel.PCLObjects.Interface centralInterfaceSubmodule)
        {
            var refData = new MethodData { Name = "GetPDIRSubframeData" };
            // The CallMethod result is not checked here either; only a null ReturnValue gives
            // null.
            centralInterfaceSubmodule.BaseActions.CallMethod(refData);
            var pdSendCloakStructEntry = (byte[])refData.ReturnValue;
            return pdSendCloakStructEntry == null ? null : new Field(32800, pdSendCloakStructEntry);
        }

        /// <summary>
        /// Gets SendClock parameter block.
        /// </summary>
        /// <param name="interfaceSubmodule">Interface submodule</param>
        /// <returns>Field pdIRDataStructEntry</returns>
        private static Field GetSendClockParameterBlock(PnConfigLib.DataModel.PCLObjects.Interface interfaceSubmodule)
        {
            var refData = new MethodData { Name = "GetSendClockParameterBlocks" };
            interfaceSubmodule.BaseActions.CallMethod(refData);
            byte[] pdIRDataStructEntry = (byte[])refData.ReturnValue;

            // Unlike its neighbours, this never returns null: a null block still yields
            // Field(65536, null).
            return new Field(65536U, pdIRDataStructEntry);
        }

        /// <summary>
        /// get Block Identification data record (Block-Identification: Datsetnr. 143616)
        /// </summary>
        /// <param name="interfaceSubmodule">Interface submodule</param>
        /// <returns>Returns Field Block-Identification</returns>
        private static Field GetBlockIdentifications(PnConfigLib.DataModel.PCLObjects.Interface interfaceSubmodule)
        {
            if (interfaceSubmodule == null)
            {
                return null;
            }

            IMethodData refData = new MethodData { Name = "GetBlockIdentifications" };

            // A failed call and a boolean false result both mean no record. Any other result is
            // accepted.
            if (!interfaceSubmodule.BaseActions.CallMethod(refData) ||
            (refData.ReturnValue is bool && !(bool)refData.ReturnValue))
            {
                return null;
            }

            byte[] pnIdentificationDataBlockEntry;
            // The block may come back either as ReturnValue or in the PNIdentificationBlockEntry
            // argument. ReturnValue wins when it is a byte array.
            if (refData.ReturnValue is byte[] returnValue)
            {
                pnIdentificationDataBlockEntry = returnValue;
            }
            else
            {
                pnIdentificationDataBlockEntry = refData.Arguments["PNIdentificationBlockEntry"] as byte[];
            }

            // The field is created even when the argument was missing or not a byte array, and in
            // that case its data is null.
            return new Field(143616U, pnIdentificationDataBlockEntry);
        }

        /// <summary>
        /// Returns the data record Interface Adjust (C-Device).
        /// </summary>
        /// <param name="interfaceSubmodule">Interface submodule</param>
        /// <returns>Returns the data record Interface Adjust (C-Device)</returns>
        private static Field GetPDInterfaceAdjust(PnConfigLib.DataModel.PCLObjects.Interface interfaceSubmodule)
        {
            if (interfaceSubmodule == null)
            {
                return null;
            }

            var refData = new MethodData { Name = "GetPDInterfaceAdjust" };
            // A false return from CallMethod means the interface did not produce the record.
            if (!interfaceSubmodule.BaseActions.CallMethod(refData))
            {
                return null;
            }

            var pdInterfaceAdjust = refData.ReturnValue as byte[];

            return pdInterfaceAdjust == null ? null : new Field(32881U, pdInterfaceAdjust);
        }

        /// <summary>
        /// This method gets the isochrone mode data.
        /// </summary>
        /// <param name="interfaceSubmodule">interface submodule</param>
        /// <returns>The field to parameterize the isochrone mode data.</returns>
        private static Field GetIsochronModeData(PnConfigLib.DataModel.PCLObjects.Interface interfaceSubmodule)
        {
            if (interfaceSubmodule == null)
            {
                return null;
            }

            var refData = new MethodData { Name = "GetIsochronModeDataBlock" };
            if (!interfaceSubmodule.BaseActions.CallMethod(refData))
            {
                return null;
            }

            // `as` turns any non-byte-array result into null, so the record is then left out.
            var isochronModeData = refData.ReturnValue as byte[];

            return isochronModeData == null ? null : new Field(143615U, isochronModeData);
        }

        /// <summary>
        /// Gets PD master tailored data plus
        /// </summary>
        /// <param name="interfaceSubmodule">Interface submodule</param>
        /// <returns>Byte Array PdMasterTailorDataPlus</returns>
        private static Field GetPDMasterTailorData(PnConfigLib.DataModel.PCLObjects.Interface interfaceSubmodule)
        {
            if (interfaceSubmodule == null)
            {
                return null;
            }

            var refData = new MethodData { Name = "GetPdMasterTailorDataStructPlus" };
            if (!interfaceSubmodule.BaseActions.CallMethod(refData))
            {
                return null;
            }

            // Record 94337 is returned only when the call succeeds and yields a byte array.
            byte[] pdMasterTailorData = refData.ReturnValue as byte[];

            return pdMasterTailorData == null ? null : new Field(94337U, pdMasterTailorData);
        }

        /// <summary>
        /// Gets attribute IsochronModeData.
        /// </summary>
        /// <param name="interfaceSubmodule">Interface submodule</param>
        /// <returns>Byte Array IsochronModeData</returns>
        private static Field GetIsochronModeDataDecentral(PnConfigLib.DataModel.PCLObjects.Interface interfaceSubmodule)
        {
            // Used on the device path by GetIoDevParamConfig. The central path uses
            // GetIsochronModeData instead, which calls a different method and uses the fixed index
            // 143615.
            if (interfaceSubmodule == null)
            {
                return null;
            }

            var refData = new MethodData { Name = "GetIsochronousModeData" };
            if (!interfaceSubmodule.BaseActions.CallMethod(refData))
            {
                return null;
            }

            // Here the interface returns a ParameterDatasetStruct that carries its own dataset
            // number. That number, not a fixed index, becomes the field index.
            var isochronModeData = refData.ReturnValue as ParameterDatasetStruct;

            return isochronModeData == null ? null : new Field((uint)isochronModeData.ParaDSNumber, isochronModeData.ToByteArray);
        }

        /// <summary>
        /// Gets PDPortData Parameter Block.
        /// </summary>
        /// <param name="portSubmodule">Port submodule</param>
        /// <param name="interfaceType">Interface type of port module</param>
        /// <param name="dataSet">Dataset</param>
        /// <returns>Field pdPortDataCheckParameterBlockEntry</returns>
        private static Field GetPDPortDataCheckParameterBlock(PnConfigLib.DataModel.PCLObjects.Port portSubmodule, PnInterfaceType interfaceType, uint dataSet)
        {
            var refData = new MethodData { Name = "GetPortParameterBlocks" };
            refData.Arguments["SelectedDataset"] = dataSet;
            refData.Arguments["InterfaceType"] = interfaceType;
            refData.Arguments["isRecordwithoutHeader"] = true;
            // Makes the same call as GetPDPortDataAdjustParameterBlock, but this variant reads its
            // result from the PdPortDataBlockEntry argument.
            if (!portSubmodule.BaseActions.CallMethod(refData))
            {
                return null;
            }

            // A non-byte-array value in that argument passes the null check and then becomes a
            // Field with null data, since `as` yields null.
            return refData.Arguments["PdPortDataBlockEntry"] == null ? null : new Field(dataSet, refData.Arguments["PdPortDataBlockEntry"] as byte[]);
        }

        /// <summary>
        /// Gets PDPortData Adjust Parameter Block.
        /// </summary>
        /// <param name="portSubmodule">Port submodule</param>
        /// <param name="interfaceType">Interface type of port module</param>
        /// <param name="dataSet">Dataset</param>
        /// <returns>Field pdPortDataCheckParameterBlockEntry</returns>
        private static Field GetPDPortDataAdjustParameterBlock(PnConfigLib.DataModel.PCLObjects.Port portSubmodule, PnInterfaceType interfaceType, uint dataSet)
        {
            var refData = new MethodData { Name = "GetPortParameterBlocks" };
            refData.Arguments["SelectedDataset"] = dataSet;
            refData.Arguments["InterfaceType"] = interfaceType;
            refData.Arguments["isRecordwithoutHeader"] = true;
            if (!portSubmodule.BaseActions.CallMethod(refData))
            {
                return null;
            }

            // The adjust variant takes its result from ReturnValue. A non-null value of another
            // type likewise gives a Field with null data.
            return refData.ReturnValue == null ? null : new Field(dataSet, refData.ReturnValue as byte[]);
        }
        #endregion
    }
}
