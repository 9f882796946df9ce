/*
 * Acts as the business logic of a central PROFINET IO controller interface, decorating another
 * interface logic object. The constructor registers named action handlers, a consistency check and
 * default attributes. Configure then copies the XML interface settings onto the interface, its IO
 * controller and its IO system: send clock factor, sync role, isochronous application cycle, node
 * settings and the first media redundancy ring. The handlers are invoked later by name with an
 * IMethodData. They read those attributes and return configuration blocks through ReturnValue or
 * named arguments. So Configure must run before the handlers for their results to reflect the XML
 * rather than the constructor defaults.
 */
using PnConfigLib.ConfigReader;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.ConfigParser;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.PnFrameGeneration;
using PnConfigLib.HWCNBL.Tailor.AddressTailoring.Options;
using PnConfigLib.HWCNBL.Utilities;
using PnConfigLib.HWCNBL.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PnConfigLib.HWCNBL.PNInterface
{
    /// <summary>
    /// PnIoInterfaceCentralBusinessLogic
    /// </summary>
    internal class PnIoInterfaceCentralBusinessLogic : IFDecorator
    {
        /// <summary>
        /// Class for the business logic of the Central Interface Submodule.
        /// </summary>
        /// <param name="decoratedInterface">The <see cref="IInterfaceBusinessLogic">IInterfaceBusinessLogic</see> to be decorated.</param>
        public PnIoInterfaceCentralBusinessLogic(IInterfaceBusinessLogic decoratedInterface) : base(decoratedInterface)
        {
            // Runs during construction, so the handlers and default attributes are in place before
            // Configure or any caller uses this object.
            InitBL();
        }

        /// <summary>
        /// Returns the synchronization domain
        /// </summary>
        public SyncDomain SyncDomain { get { return Interface.SyncDomain; } set { Interface.SyncDomain = value; } }

        /// <summary>
        /// 31.25 ns = 1 PN basic cycle (DIN)
        /// </summary>
        const float s_PNTimeBaseNs = 31.25f;

        /// <summary>
        /// Created on first access through FrameGenerator and reused afterwards, so repeated
        /// PrepareForPnPlanner calls work on the same generator and its collected frame data.
        /// </summary>
        private FrameGeneration m_FrameGenerator;

        /// <summary>
        /// Gets the frame generator of the Pn Io Interface.
        /// </summary>
        private FrameGeneration FrameGenerator
        {
            get
            {
                // Lazy creation ties the generator to the Interface that is current on first use;
                // later calls never rebuild it.
                if (m_FrameGenerator == null)
                {
                    m_FrameGenerator = new FrameGeneration(Interface);
                }

                return m_FrameGenerator;
            }
        }

        /// <summary>
        /// The init BL
        /// </summary>
        public override void InitBL()
        {
            // Actions are registered before attributes are seeded; neither step reads what the
            // other writes.
            InitActions();
            InitAttributes();
        }

        public override void Configure(IConfigInterface xmlDeviceInterface, SyncDomainType syncDomainType)
        {
            // The cast yields null for any other interface type, and the member accesses below
            // would then throw; callers must pass a central device interface.
            CentralDeviceTypeCentralDeviceInterface meInterface = xmlDeviceInterface as CentralDeviceTypeCentralDeviceInterface;
            base.Configure(xmlDeviceInterface, syncDomainType);
            FillGeneralAttributes(Interface, meInterface.General, meInterface.InterfaceRefID);
            // Convert.ToUInt32 of a bool stores 1 for true and 0 for false, replacing the default
            // of 1 seeded in InitAttributes.
            Interface.AttributeAccess.SetAnyAttribute<uint>("PnIoExchangeWithoutMMC", Convert.ToUInt32(meInterface.AdvancedOptions.InterfaceOptions.SupportDeviceReplacementWithoutExchangeableMedium, CultureInfo.InvariantCulture));
            // The attribute is written only when the option is true; otherwise the false default
            // from InitAttributes stays.
            if (meInterface.AdvancedOptions.InterfaceOptions.PermitOverwritingOfDeviceNamesOfAllAssignedIODevices)
            {
                Interface.AttributeAccess.SetAnyAttribute<bool>("PnAllowOverwriteNoIActive", meInterface.AdvancedOptions.InterfaceOptions.PermitOverwritingOfDeviceNamesOfAllAssignedIODevices);
            }
            Interface.AttributeAccess.SetAnyAttribute<bool>("PnLLDPLegacyEnforce", meInterface.AdvancedOptions.InterfaceOptions.UseIECV22LLDPMode);

            // A synchronized role takes the send clock from the sync domain, while an
            // unsynchronized one prefers the interface's own send clock.
            if (meInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole != SyncRole.Unsynchronized)
            {
                // Any synchronized role marks sync class 2 as the highest one, replacing the
                // default of 0.
                Interface.AttributeAccess.SetAnyAttribute<uint>("PnIrtHighestSyncClass", 2);

                // The factor is the send clock times 32, so a send clock of 1 gives 32, and 32 ×
                // 31.25 / 1000 = 1 turns it back. Both the configured and the transient factor get
                // the same value.
                long sendClockFactor = Convert.ToInt64(syncDomainType.SendClock * 32f, CultureInfo.InvariantCulture);
                Interface.AttributeAccess.SetAnyAttribute<long>("PnIoSendClockFactor", sendClockFactor);
                Interface.AttributeAccess.SetAnyAttribute<long>("PnSendClockFactorTransient", sendClockFactor);
            }
            else
            {
                // Stays 0 when neither the interface nor the sync domain specifies a send clock,
                // and 0 is then stored as the factor.
                long sendClockFactor = 0;

                // The interface's own IO communication send clock wins over the sync domain's when
                // both are specified.
                if (meInterface.AdvancedOptions.RealTimeSettings.IOCommunication.SendClockSpecified)
                {
                    float sendClock = meInterface.AdvancedOptions.RealTimeSettings.IOCommunication.SendClock;
                    sendClockFactor = Convert.ToInt64(sendClock * 32, CultureInfo.InvariantCulture);
                }
                else if (syncDomainType.SendClockSpecified)
                {
                    sendClockFactor = Convert.ToInt64(syncDomainType.SendClock * 32, CultureInfo.InvariantCulture);
                }

                Interface.AttributeAccess.SetAnyAttribute<long>("PnIoSendClockFactor", sendClockFactor);
                Interface.AttributeAccess.SetAnyAttribute<long>("PnSendClockFactorTransient", sendClockFactor);
            }

            // The application cycle of the controller's isochronous mode, in its send clocks, is the
            // IO system's application cycle factor (1 where the controller gives none).
            CentralAdvancedOptionsTypeIsochronousMode isochronousMode = meInterface.AdvancedOptions.IsochronousMode;
            // Reads back the factor written just above. The check for a value above zero guards
            // the division when an unsynchronized interface had no send clock and stored 0.
            long clockFactor = Interface.AttributeAccess.GetAnyAttribute<long>("PnIoSendClockFactor", new AttributeAccessCode(), 0);
            if (isochronousMode != null && isochronousMode.ApplicationCycleSpecified && clockFactor > 0 && Interface.PnIOC.IOSystem != null)
            {
                // Converts the application cycle into send clocks: cycle × 32 / factor. For
                // example, a cycle of 2 with factor 16 gives 64 / 16 = 4, and with factor 32 gives
                // 2.
                Interface.PnIOC.IOSystem.AttributeAccess.AddAnyAttribute("PnIsoCacf", Convert.ToInt32(isochronousMode.ApplicationCycle * 32 / clockFactor, CultureInfo.InvariantCulture));
            }

            // The same role chosen above for the send clock source also decides how the sync role
            // is stored.
            SyncRole syncRole = meInterface.AdvancedOptions.RealTimeSettings.Synchronization.SynchronizationRole;
            Constants.AttributeValues.PnIrtSyncRole pnSyncRole = AttributeUtilities.MapSyncRoleEnum(syncRole);
            // A primary sync master goes through the sync domain's logic. Every other role is
            // written as a byte straight onto the IO controller's PnIrtSyncRole.
            if (pnSyncRole == Constants.AttributeValues.PnIrtSyncRole.PrimarySyncMaster)
            {        //assign sync master directly as controller

                SyncDomain.SyncDomainBusinessLogic.AssignAsSyncMaster(Interface, PnInterfaceType.IOController);

            }
            else
            {
                Interface.PnIOC.AttributeAccess.SetAnyAttribute<byte>("PnIrtSyncRole", (byte)pnSyncRole);
            }

            // Central device has no station number, only one inetrface
            Interface.PnIOC.AttributeAccess.SetAnyAttribute<int>("PnStationNumber", 0);

            // transfer node settings 
            Interface.Node.NodeBusinessLogic.Configure(meInterface);

            // Only the first configured ring is taken over; any further entries in the list are
            // ignored.
            List<MrpRingType> mediaRedundancy = meInterface.AdvancedOptions.MediaRedundancy;

            // The null-conditional count makes a missing list behave like an empty one, so no MRP
            // domain instance is added.
            if (mediaRedundancy?.Count > 0)
            {
                // The element itself may be null, which is why its MrpDomainRefID is read with
                // null-conditional access below.
                MrpRingType firstRingDomain = mediaRedundancy.FirstOrDefault();
                // The instance covers every port of the interface with the role NotInRing.
                Interface.MrpDomainInstances.Add(new MrpDomainInstance(firstRingDomain?.MrpDomainRefID,
                                                                   firstRingDomain?.MrpDomainRefID,
                                                                   Constants.AttributeValues.PnMrpRole.NotInRing,
                                                                   Interface.GetPorts(),
                                                                   1));
            }
        }

        /// <summary>
        /// Creates IosysParamConfig block
        /// </summary>
        /// <returns>The IosysParamConfig block</returns>
        private byte[] CreateIosysParamConfig()
        {
            // The block is a fixed 20 bytes. The header holds type 0x3040 and the length after its
            // first 4 bytes, 20 − 4 = 16. Offsets 4–7 and 18–19 are never written and stay zero.
            byte[] ioSysParamConfig = new byte[20];
            // The header must be written first, because the fields below fill fixed offsets after
            // it.
            Transformator.WriteHeader(ioSysParamConfig, 0x3040, (ushort)(ioSysParamConfig.Length - 4));

            AttributeAccessCode code = new AttributeAccessCode();
            // When the parent object enables customization, both IDs come from its customized
            // attributes. Otherwise the vendor ID is a fixed value and the device ID comes from
            // the interface.
            if ((Interface.ParentObject != null) && (Interface.ParentObject.AttributeAccess.GetAnyAttribute<bool>("PnCustomizationEnabled", code, false)))
            {
                // Each read gets a fresh code from GetNew, so the outcome of one read does not
                // carry into the next.
                int vendorId = Interface.ParentObject.AttributeAccess.GetAnyAttribute<int>("PnVendorIdCustomized", code.GetNew(), 0);
                // The ushort cast keeps only the low 16 bits of the attribute value.
                Transformator.Write16(ioSysParamConfig, 8, (ushort)vendorId);

                int deviceId = Interface.ParentObject.AttributeAccess.GetAnyAttribute<int>("PnDeviceIdCustomized", code.GetNew(), 0);
                Transformator.Write16(ioSysParamConfig, 10, (ushort)deviceId);
            }
            else
            {
                // A fixed vendor ID is written whenever customization is off or there is no parent
                // object.
                Transformator.Write16(ioSysParamConfig, 8, 0x002A);

                int deviceId = Interface.AttributeAccess.GetAnyAttribute<int>("PnDeviceId", null, 0);
                Transformator.Write16(ioSysParamConfig, 10, (ushort)deviceId);
            }

            // Written at offset 12 after both IDs, ahead of the two fixed 16-bit values at offsets
            // 14 and 16.
            ushort instanceId = PnInstanceIdUtilities.GetInstanceIdForDecentralIoSystem(Interface);

            Transformator.Write16(ioSysParamConfig, 12, instanceId);
            // The two constants at offsets 14 and 16 are the same for every interface.
            Transformator.Write16(ioSysParamConfig, 14, 600);
            Transformator.Write16(ioSysParamConfig, 16, 300);
            return ioSysParamConfig;
        }

        /// <summary>
        /// The general method check consistency.
        /// </summary>
        private void GenericMethodCheckConsistency()
        {
            // The IO system name is resolved once and reused in several of the log messages below.
            string nameOfIoSystem = AttributeUtilities.GetName(Interface.ParentObject);

            // The address-tailoring options are built for this central interface, and their IO
            // system controller checks itself only when tailoring is enabled.
            AddressTailorOptionsCentral addrTailorOption = new AddressTailorOptionsCentral(null, Interface);
            if (addrTailorOption.AddressTailoringEnabled == true)
            {
                addrTailorOption.IoSystemController.CheckConsistency();
            }

            // A non-null result names a controller that lacks a common startup mode, and its
            // parent's name goes into the error.
            Interface controllerWithoutCommonStartup = Utility.ControllerHasCommonIoStartupMode(Interface);
            if (controllerWithoutCommonStartup != null)
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Interface, "NoCommonStartupFound", nameOfIoSystem, AttributeUtilities.GetName(controllerWithoutCommonStartup.ParentObject));
            }

            // Any positive return value counts as exceeded; the logged number is the configured
            // maximum, not the overflow.
            if (FastStartupUtility.FastStartupMaxCountExceeded(Interface) > 0)
            {
                // Falls back to 0 when the attribute cannot be read.
                uint fastStartupMaxCount = Interface.AttributeAccess.GetAnyAttribute<uint>("PnIoFastStartupMaxCount", new AttributeAccessCode(), 0);
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Interface, "FastStartupMaxCountExceeded", nameOfIoSystem, fastStartupMaxCount);
            }

            // A missing attribute reads as 0 and is cast straight to the sync role enum.
            Constants.AttributeValues.PnIrtSyncRole pnSyncRole = (Constants.AttributeValues.PnIrtSyncRole)Interface.PnIOC.AttributeAccess.GetAnyAttribute<byte>("PnIrtSyncRole", new AttributeAccessCode(), 0);
            // A factor of −1 means no valid transient factor was found; that case skips the uneven
            // check and is reported separately below.
            long sendClockFactor = AttributeUtilities.GetTransientPnSendClockFactor(Interface, 32);

            // Stays false when the factor is −1, so the uneven-send-clock error cannot fire for
            // that case.
            bool configuredSendClockInvalid = false;
            // Convert.ToBoolean of a uint treats any nonzero value as true, so decentral
            // parametrization counts as support for uneven send clocks.
            bool controllerSupportsUnevenSendClock = Convert.ToBoolean(Interface.AttributeAccess.GetAnyAttribute<uint>("PnPdevParametrizationDecentral", new AttributeAccessCode(), 0x0), CultureInfo.InvariantCulture);

            if (sendClockFactor != -1)
            {
                configuredSendClockInvalid = Utility.IsUnevenSendclock(Interface, sendClockFactor);
            }

            // An uneven send clock is an error only when the controller lacks decentral
            // parametrization and is not synchronized; synchronized controllers are exempt.
            if (configuredSendClockInvalid && (!controllerSupportsUnevenSendClock && (pnSyncRole == Constants.AttributeValues.PnIrtSyncRole.NotSynchronized)))
            {
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Interface, "IDeviceSendclockNotValid");
            }

            // With no valid transient factor, an unsynchronized controller reports its configured
            // send clock instead.
            if ((sendClockFactor == -1) && (pnSyncRole == Constants.AttributeValues.PnIrtSyncRole.NotSynchronized))
            {
                // Falls back to 0 when the attribute is missing, which then logs a send clock of
                // 0.
                long sendClockFactorOfInterface = Interface.AttributeAccess.GetAnyAttribute<long>("PnIoSendClockFactor", new AttributeAccessCode(), 0);
                // The factor is converted for the message: factor 32 gives 32 × 31.25 / 1000 = 1.
                float sendClockOfInterface = sendClockFactorOfInterface * s_PNTimeBaseNs / 1000;

                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Interface, "SendclockNotValid", sendClockOfInterface, nameOfIoSystem);
            }

            // Check DataLengt and Submodule length
            CheckConsistencyUtility.ConsistencyCheck_CentralDataLengthSubmoduleLength(Interface);

            // Check bandwidth determinations
            CheckConsistencyUtility.ConsistencyCheck_CyclicBandwidth(Interface, SyncDomain.SyncDomainBusinessLogic, SyncDomain.SyncDomainBusinessLogic.PNPlannerResults.CalculatedPartRt,
                              SyncDomain.SyncDomainBusinessLogic.PNPlannerResults.CalculatedPartIrt);

            // Runs last, and only adds a message about prioritized startup; it does not stop the
            // checks above.
            ConsistencyCheckPrioritizedStartup(Interface);
        }

        /// <summary>
        /// Generic method to return IosysParamConfig block
        /// </summary>
        /// <param name="methodData">The method data</param>
        private void GenericMethodGetIosysParamConfig(IMethodData methodData)
        {
            // Builds a fresh block on each call, so changed attributes show up in the next result.
            methodData.ReturnValue = CreateIosysParamConfig();
        }

        /// <summary>
        /// Generic method to return the IO system usage
        /// </summary>
        /// <param name="methodData">The method data</param>
        private void GenericMethodGetIoSysUsage(IMethodData methodData)
        {
            // Bit 0 of the usage value is the only flag this handler sets.
            const int IosysOperational = 0x1;
            // Stays 0 when the controller has no IO devices.
            int ioSysUsage = 0x0;

            // Check if the Interface instance is valid
            if (Interface == null)
            {
                // The guard runs before Interface.PnIOC is dereferenced.
                throw new ArgumentException("Interface submodule is null.");
            }

            // The devices are looked up through the interface's IO controller, not through the IO
            // system.
            PnIoc pnIoController = Interface.PnIOC;
            List<PnIod> ioDevicesOfIoSystem = NavigationUtilities.GetIoDevicesOfIoController(pnIoController);

            // One device is enough to set the flag, so the result is either 0 or 1.
            if (ioDevicesOfIoSystem.Count > 0)
            {
                ioSysUsage |= IosysOperational;
            }

            // The value is boxed as an int in ReturnValue.
            methodData.ReturnValue = ioSysUsage;
        }

        /// <summary>
        /// Checks if PDSyncData structure has to generated.
        /// 1. if RT-Class 1 is selecrted
        /// 2. if the Sync role is primary synchronization master or no synchronization master
        /// </summary>
        /// <param name="methodData">The method data</param>
        private void GenericMethodGetPdSyncDataStruct(IMethodData methodData)
        {
            // The property is read once into a local and used for the rest of the method.
            SyncDomain syncDomainObject = SyncDomain;
            // False is the result for every path that produces no block: no sync domain, or no RT
            // sync for the resolved interface type.
            methodData.ReturnValue = false;

            // Only the key's presence matters; its value is never read, so even a false value
            // switches to the raw record.
            bool isRecordwithoutHeader = false;
            // The loop compares each key with the flag name and keeps scanning after a match.
            for (int i = 0; i < methodData.Arguments.Count; i++)
            {
                if (methodData.Arguments.AllKeys[i] == "isRecordwithoutHeader")
                {
                    isRecordwithoutHeader = true;
                }
            }

            // Without a sync domain, no PdSyncData is produced and the result stays false.
            if (syncDomainObject != null)
            {
                //Resolve the type of the Pn Interface.
                PnInterfaceType pnInterfaceType = PnAttributeUtility.IsPnIoControllerOperatingModeActive(Interface) == true ? PnInterfaceType.IOController : PnInterfaceType.IODevice;

                // A failed fill only throws when RT sync applies; when it does not, the method
                // returns false quietly.
                if (ConfigUtility.IsRTSync(Interface, pnInterfaceType) == true)
                {
                    // the PnIOC or the PnIOD has to generate an PdSyncData block
                    if (CompileUtility.FillPdSyncDataStruct(methodData, Interface, syncDomainObject, pnInterfaceType))
                    {                                                           // PdSyncDataStruct could be filled succesfully
                        // The filler leaves its output in the PdSyncDataStructEntry argument; a
                        // value that is not a byte array is treated like no output.
                        byte[] pdSyncDataBytes = methodData.Arguments["PdSyncDataStructEntry"] as byte[];

                        // A null entry leaves ReturnValue false even though the fill reported
                        // success.
                        if (pdSyncDataBytes != null)
                        {
                            // Devices, and callers that set the flag, get the bare bytes as
                            // ReturnValue, a byte[] rather than a bool.
                            if ((isRecordwithoutHeader == true) || (pnInterfaceType == PnInterfaceType.IODevice))
                            {
                                methodData.ReturnValue = pdSyncDataBytes;
                            }
                            else
                            {

                                // A controller without the flag gets the record wrapped in a
                                // parameter dataset with the PdSyncData record number.
                                ParameterDatasetStruct parameterDatasetEntryStruct = new ParameterDatasetStruct();
                                parameterDatasetEntryStruct.ParaDSNumber = (int)Constants.AttributeValues.ConfigBlockType.Config2002_W_Record_PdSyncData;
                                parameterDatasetEntryStruct.AddParaBlock(pdSyncDataBytes);
                                // The wrapped bytes replace the raw ones under the same argument
                                // key, and ReturnValue becomes true.
                                methodData.Arguments["PdSyncDataStructEntry"] = parameterDatasetEntryStruct.ToByteArray;
                                methodData.ReturnValue = true;
                            }
                        }
                    }
                    else throw new PNFunctionsException("PdSyncData block (Config2002 0x802D) could not be generated at interfaceSubmodule: " + AttributeUtilities.GetName(Interface));
                }
            }
        }

        /// <summary>
        /// Generic method to return PDev1ABlock (Ds 0x802C or 0x8070)
        /// </summary>
        /// <param name="methodData">The method data</param>
        private void GenericMethodGetConfig2002Pdev1ABlock(IMethodData methodData)
        {
            // A null methodData leaves nothing to answer, so the handler returns without building
            // a record.
            if (methodData == null)
            {
                return;
            }
            // Convert.ToInt32 returns 0 for a missing SelectedDataset, which matches neither case
            // and leaves record null and cdif false.
            int datasetId = Convert.ToInt32(methodData.Arguments["SelectedDataset"], CultureInfo.InvariantCulture);
            // As in the PdSyncData handler, the flag is set by the key's presence, not its value.
            bool isRecordwithoutHeader = false;
            for (int i = 0; i < methodData.Arguments.Count; i++)
            {
                if (methodData.Arguments.AllKeys[i] == "isRecordwithoutHeader")
                {
                    isRecordwithoutHeader = true;
                }
            }

            // Stays null for any dataset ID other than 0x802C or 0x8070.
            byte[] record = null;
            // Set by the ConfigUtility call and also copied into ReturnValue, so true or false
            // there tells the caller whether a record exists.
            bool cdif = false;

            try
            {
                // Only the two listed dataset IDs are handled; any other ID leaves ReturnValue
                // untouched.
                switch (datasetId)
                {
                    case 0x802c:
                        record = ConfigUtility.GetConfig2002Pdev1ABlockDs802C(Interface, out cdif);
                        methodData.ReturnValue = cdif;
                        break;

                    case 0x8070:
                        record = ConfigUtility.GetConfig2002Pdev1ABlockDs8070(Interface, out cdif);
                        methodData.ReturnValue = cdif;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the record, including inside ConfigUtility, is
                // rethrown wrapped with this method's name.
                throw new PNFunctionsException(nameof(GenericMethodGetConfig2002Pdev1ABlock), ex);
            }

            // Here cdif decides both whether a record exists and where it goes.
            if (cdif)
            {
                if (isRecordwithoutHeader)
                {
                    // With the flag, the bool in ReturnValue is replaced by the raw record bytes.
                    methodData.ReturnValue = record;
                }
                else
                {
                    // Without the flag, ReturnValue stays true and the record, wrapped with the
                    // requested dataset number and identifier 0, goes to the ConfigBlock argument.
                    ParameterDatasetStruct parameterDatasetEntryStruct = new ParameterDatasetStruct();
                    parameterDatasetEntryStruct.ParaDSNumber = datasetId;
                    parameterDatasetEntryStruct.ParaDSIdentifier = 0;
                    parameterDatasetEntryStruct.AddParaBlock(record);
                    methodData.Arguments["ConfigBlock"] = parameterDatasetEntryStruct.ToByteArray;
                }
            }
            else
            {
                // With no record, flagged callers get null instead of false. Unflagged callers
                // keep false, or nothing at all for an unknown dataset ID.
                if (isRecordwithoutHeader)
                {
                    methodData.ReturnValue = null;
                }
            }
        }

        /// <summary>
        /// Generic method to return ResourcePartitioningBlock (Config 0x1002)
        /// </summary>
        /// <param name="methodData">The method data</param>
        private void GenericMethodGetConfig2002ResourcePartitioningBlock(IMethodData methodData)
        {
            // The same conditions as IsResourcePartitioningBlockRequired decide whether a block is
            // built; false means none.
            if (IsResourcePartitioningBlockRequired() == false)
            {
                methodData.ReturnValue = false;
                return;
            }

            // The IO system lookup repeats the one in IsResourcePartitioningBlockRequired and adds
            // the checks below when there is none.
            IOSystem ioSystem = NavigationUtilities.GetIoSystem(Interface);
            AttributeAccessCode code = new AttributeAccessCode();

            // A default of 0 is passed, so 0 here means no send clock factor was found.
            int sendclock = (int)AttributeUtilities.GetTransientPnSendClockFactor(Interface, 0);

            // Without an IO system, the block still needs a send clock factor and an IO
            // controller; otherwise no block is produced.
            if (ioSystem == null)
            {                                       // no decentral IO system is attached.
                if (sendclock == 0)                 // sendclock is not specified
                {
                    methodData.ReturnValue = false;
                    return;
                }

                // Resetting the code leaves the attribute reads of this method unaffected.
                code.Reset();

                // Interface.PnIOC is only checked for null here; it is not used further.
                PnIoc pnIoController = Interface.PnIOC;
                if (pnIoController == null)
                {
                    methodData.ReturnValue = false;
                    return;
                }
            }

            // The following section is about getting PNIO application informations

            ConfigUtility.GetApplicationPhases(PnIoRatio.OneToZero, out int[] numberOfPhasesIOApplicationCentral, out int[] numberOfPhasesCBA);

            // The block ID and length 28 are set before the fields, and ToByteArray at the end
            // serializes them all.
            ResourcePartitioningStruct resourcePartitioningBlock = new ResourcePartitioningStruct();
            resourcePartitioningBlock.SetParameterBlockId((int)Constants.AttributeValues.ConfigBlockType.Config2002_PNIO_ResourcePartitioningBlock);
            resourcePartitioningBlock.SetBlockLength(28);

            // 4 × 31.25 = 125, so only multiples of 4 give a whole number: factor 8 gives 250. A
            // factor such as 6 would give 187.5, so it uses format 1 and stores the raw factor 6.
            if (sendclock % 4 == 0)       // Sendclock factor is dividable by 4 -> use default format
            {
                resourcePartitioningBlock.SendClockFormat = 0;
                // The int cast is exact here because the factor is a multiple of 4.
                resourcePartitioningBlock.SendClock = (int)(sendclock * s_PNTimeBaseNs);
            }
            else                          // use uneven format
            {
                resourcePartitioningBlock.SendClockFormat = 1;
                resourcePartitioningBlock.SendClock = sendclock;
            }

            // The count of 2 matches the two applications filled in below: IO central/decentral
            // and CBA.
            resourcePartitioningBlock.SetNumberOfApplications(2);
            resourcePartitioningBlock.SetIOApplicationId((int)ApplicationIds.IOCentral_Decentral);
            resourcePartitioningBlock.IOApplicationPhases = numberOfPhasesIOApplicationCentral;

            resourcePartitioningBlock.SetCbaApplicationId((int)ApplicationIds.CBA);
            resourcePartitioningBlock.SetCbaApplicationPhases(numberOfPhasesCBA);

            // The block goes out through the ConfigBlock argument; ReturnValue only reports that
            // it was built.
            methodData.Arguments["ConfigBlock"] = resourcePartitioningBlock.ToByteArray;
            methodData.ReturnValue = true;
        }

        /// <summary>
        /// Checks whether ConfigBlock resourcePartitioningBlock has to generated.
        /// </summary>
        /// <returns>true, if resourcePartitioningBlock has to be generated otherwise false.</returns>
        private bool IsResourcePartitioningBlockRequired()
        {
            // Any attached IO system is enough to require the block, before the other tests.
            IOSystem ioSystem = NavigationUtilities.GetIoSystem(Interface);

            if (ioSystem != null)
            {
                return true;
            }

            // An interface that is an IDevice always needs the block.
            if (AttributeUtilities.IsIDevice(Interface))        // The interface is a IDevice?
            {
                return true;
            }

            // IO-Controller that has isochronous devices should generate resource partitioningBlock
            PnIoc pnIoController = Interface.PnIOC;
            // A controller needs the block only when its adjusted sync role is synchronized.
            // Without an IO controller, the result is false.
            if (pnIoController != null)
            {
                // The adjusted role is taken from GetAdjustedSyncRole, not from the raw
                // PnIrtSyncRole attribute.
                Constants.AttributeValues.PnIrtSyncRole pnSyncRole = PnAttributeUtility.GetAdjustedSyncRole(pnIoController);

                if (pnSyncRole != Constants.AttributeValues.PnIrtSyncRole.NotSynchronized)
                {
                    return true;
                }
            }

            // Reached only when no IO system is attached, the interface is not an IDevice and the
            // controller is unsynchronized or absent.
            return false;
        }

        /// <summary>
        /// Generic method to return SendClock parameter blocks (Config 0x1002)
        /// </summary>
        /// <exception cref="PNFunctionsException">Faild to get configuration of send clock parameter block</exception>
        /// <param name="methodData">The method data</param>
        private void GenericMethodGetSendClockParameterBlocks(IMethodData methodData)
        {
            // Every failure in here, including a missing sync domain logic in the frame query
            // below, is rethrown wrapped with this method's name.
            try
            {
                long sendClockFactor;
                SyncDomain syncDomain = Interface.SyncDomain;
                // The sync role is read from the IO connector and adjusted, not read from the
                // interface.
                Constants.AttributeValues.PnIrtSyncRole pnSyncRole = PnAttributeUtility.GetAdjustedSyncRole(Interface.GetIOConnector());

                // Only a synchronized interface with a sync domain uses the domain's factor;
                // everything else reads the interface attribute, defaulting to 32.
                if ((syncDomain != null) && (pnSyncRole != Constants.AttributeValues.PnIrtSyncRole.NotSynchronized))
                {
                    // A sync domain without its business logic falls back to the interface
                    // attribute as well.
                    if (syncDomain.SyncDomainBusinessLogic != null)
                    {
                        sendClockFactor = syncDomain.SyncDomainBusinessLogic.SendClockFactor;
                    }
                    else
                    {
                        sendClockFactor = Interface.AttributeAccess.GetAnyAttribute<long>("PnIoSendClockFactor", new AttributeAccessCode(), 32);
                    }
                }
                else
                {
                    sendClockFactor = Interface.AttributeAccess.GetAnyAttribute<long>("PnIoSendClockFactor", new AttributeAccessCode(), 32);
                }

                SendClock sendClockParameterBlock = new SendClock();
                // Convert.ToInt32 throws for factors outside the int range, and that lands in the
                // catch below.
                sendClockParameterBlock.SendClockFactor = Convert.ToInt32(sendClockFactor, CultureInfo.InvariantCulture);

                // collection of frames between this interface and IO-Controller
                IList<IPnFrameData> framesFromController = SyncDomain.SyncDomainBusinessLogic.GetFramesOfInterface(Interface);
                // Frames whose type is 3 are left out; a null list counts as zero frames.
                int numberOfNonAcyclicFramesBetweenControllerAndDevice = (framesFromController == null) ? 0 : framesFromController.Count(t => t.FrameType != 3);

                // The decentral parametrization attribute is compared against 1 exactly here,
                // while the consistency check treats any nonzero value as support.
                uint decentralParamSLogic = Interface.AttributeAccess.GetAnyAttribute<uint>("PnPdevParametrizationDecentral", new AttributeAccessCode(), 0);
                // Properties are 1 only when decentral parametrization is 1 and no counted frames
                // exist; every other case gives 3.
                sendClockParameterBlock.SendClockProperties =
                    ((decentralParamSLogic == 1) && (numberOfNonAcyclicFramesBetweenControllerAndDevice == 0)) ? 1 : 3;

                // The block carries no extra data, and its length field is the fixed 8.
                sendClockParameterBlock.ExtraDataLength = 0;
                sendClockParameterBlock.ParaBlockLength = 8;

                // The serialized block is the ReturnValue; no arguments are written.
                methodData.ReturnValue = sendClockParameterBlock.ToByteArray;
            }
            catch (Exception ex)
            {
                throw new PNFunctionsException(nameof(GenericMethodGetSendClockParameterBlocks), ex);
            }
        }

        /// <summary>
        /// Generic method to prepare scfs in case of central PN-Interface
        /// </summary>
        /// <param name="methodData">The method data</param>
        private void GenericMethodPrepareForPnPlanner(IMethodData methodData)
        {
            // The unboxing cast throws if IsCompile is missing or is not a bool.
            bool isCompile = (bool)methodData.Arguments["IsCompile"];
            // Preparation must run before the two collections are read, so the outputs reflect
            // this run.
            FrameGenerator.MethodPrepareForPnPlannerScf(isCompile);
            // The generator's collections are handed over as they are, after preparation.
            methodData.Arguments["FrameLengthColl"] = FrameGenerator.FrameLengthColl;
            methodData.Arguments["PnFrameDataList"] = FrameGenerator.PnFrameDataList;
        }

        /// <summary>
        /// The controller interface's isochronous mode data block, with the times of its first
        /// isochronous IO device; nothing when it has none.
        /// </summary>
        private void GenericMethodGetIsochronModeDataBlock(IMethodData methodData)
        {
            // Devices are scanned in the order GetDevicesOfController returns them, and the first
            // with PnIsochron true wins.
            Interface isochronousDevice = NavigationUtilities.GetDevicesOfController(Interface)
                .FirstOrDefault(device => device.AttributeAccess.GetAnyAttribute(PnConstants.AttributeNamePnIsochron, new AttributeAccessCode(), false));
            // With no isochronous device, ReturnValue is left as the caller set it.
            if (isochronousDevice != null)
            {
                // The block is built from that one device's data together with this controller
                // interface.
                methodData.ReturnValue = PNIsochronIFDecentralBL.GetIsochronousModeDataBlock(isochronousDevice, Interface);
            }
        }

        /// <summary>
        /// The init actions.
        /// </summary>
        private void InitActions()
        {
            // initialize and overwrite actions here
            PclObject.Actions actions = Interface.BaseActions;

            // register methods under the used action-key
            actions.RegisterMethod("PrepareForPnPlanner", GenericMethodPrepareForPnPlanner);
            // Each handler is stored under a string key, and callers invoke it by that key with an
            // IMethodData carrying Arguments and ReturnValue.
            actions.RegisterMethod("GetConfig2002ResourcePartitioningBlock", GenericMethodGetConfig2002ResourcePartitioningBlock);
            // The usage handler reports whether the controller has any IO devices.
            actions.RegisterMethod("GetIOsysUsage", GenericMethodGetIoSysUsage);
            // The key name differs from the handler name; callers must use the key string.
            actions.RegisterMethod("GetPdSyncDataParameters", GenericMethodGetPdSyncDataStruct);
            // The handler reads the dataset ID from the SelectedDataset argument.
            actions.RegisterMethod("GetConfig2002Pdev1ABlock", GenericMethodGetConfig2002Pdev1ABlock);
            // The send clock block comes from the same factor attributes that Configure writes.
            actions.RegisterMethod("GetSendClockParameterBlocks", GenericMethodGetSendClockParameterBlocks);
            // The handler is a thin wrapper around CreateIosysParamConfig.
            actions.RegisterMethod("GetIosysParamConfig", GenericMethodGetIosysParamConfig);
            // This key comes from a shared constant rather than a string literal.
            actions.RegisterMethod(Constants.Methods.GetIsochronModeDataBlock.Name, GenericMethodGetIsochronModeDataBlock);

            // The check runs as part of consistency checking for this interface, with the given
            // priority value.
            ConsistencyManager.RegisterConsistencyCheck(Interface, GenericMethodCheckConsistency, -1);
        }

        /// <summary>
        /// The init attributes.
        /// </summary>
        private void InitAttributes()
        {
            // The operating mode is set, not added, and Configure does not change it later.
            Interface.AttributeAccess.SetAnyAttribute<uint>("PnIoOperatingMode", (uint)PnIoControllerOperatingMode.Central);
            // Configure writes these same attribute names, so these values only remain when
            // Configure is not called or skips them.
            Interface.AttributeAccess.AddAnyAttribute<uint>("PnIoExchangeWithoutMMC", 1);

            // Configure sets this one to true only when overwriting device names is permitted.
            Interface.AttributeAccess.AddAnyAttribute<bool>("PnAllowOverwriteNoIActive", false);
            // Configure sets this one from the IEC V2.2 LLDP mode option.
            Interface.AttributeAccess.AddAnyAttribute<bool>("PnLLDPLegacyEnforce", false);

            // Configure raises this to 2 for any synchronized role.
            Interface.AttributeAccess.AddAnyAttribute<uint>("PnIrtHighestSyncClass", 0);

            // Both factors start at 1024 and are replaced together by Configure.
            Interface.AttributeAccess.AddAnyAttribute<long>("PnIoSendClockFactor", 1024);
            // The transient factor mirrors the configured one after Configure.
            Interface.AttributeAccess.AddAnyAttribute<long>("PnSendClockFactorTransient", 1024);
        }

        /// <summary>
        /// Checks for consistency if PrioritizedStartup in the driver is permitted
        /// </summary>
        /// <param name="controllerInterfaceSubmodule">The interface submodule of the controller</param>
        private void ConsistencyCheckPrioritizedStartup(Interface controllerInterfaceSubmodule)
        {
            // A missing attribute reads as 0 and is cast to the startup mode enum.
            Constants.AttributeValues.PnSuppControllerStartupMode supportedStartupModes = (Constants.AttributeValues.PnSuppControllerStartupMode)controllerInterfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>("PnIoSuppStartupModes", new AttributeAccessCode(), 0);

            // The check runs only when the attribute explicitly asks for it.
            if (controllerInterfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>("PnIoPrioritizedStartupConsistencyCheckRequired", new AttributeAccessCode(), false) == false)
            {
                return;
            }

            // Only an exact match with NSU skips the check; any other value goes on to the device
            // scan.
            if (supportedStartupModes == Constants.AttributeValues.PnSuppControllerStartupMode.NSU)
            {
                return;
            }

            // All devices of the controller are scanned in list order.
            List<Interface> iodevice = NavigationUtilities.GetDevicesOfController(controllerInterfaceSubmodule);

            foreach (Interface device in iodevice)
            {
                // Devices without FSU priority never produce a message.
                bool priorityStartup = device.AttributeAccess.GetAnyAttribute<bool>("PnIoDeviceFSUPriority", new AttributeAccessCode(), false);
                if (!priorityStartup)
                {
                    continue;
                }

                // Connected is tested before connectable, so a pair matching both yields the
                // error, not the warning.
                if (CheckInterfacesTopologicalConnected(controllerInterfaceSubmodule, device))
                {
                    // The first prioritized device directly linked to the controller ends the
                    // check with an error, so at most one message is logged per run.
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, Interface, "PNDriverPrioStartupNotAllowedError");
                    return;
                }
                else if (CheckInterfacesTopologicalConnectable(controllerInterfaceSubmodule, device))
                {
                    // The warning carries the controller interface's Id and also ends the check.
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Warning, Interface, "PNDriverPrioStartupNotAllowedWarning", controllerInterfaceSubmodule.Id);
                    return;
                }
            }
        }

        /// <summary>
        /// Checks for consistency if PrioritizedStartup in the driver is permitted.
        /// Checks if two interface submodules are directly (topologically) connected.
        /// Checks only for one-to-one connection with no intermediate partner-ports.
        /// </summary>
        /// <param name="controllerInterface">interface submodule of the controller</param>
        /// <param name="deviceInterface">interface submodule of the device</param>
        /// <returns>true, if controller and device interface subModules are connected otherwise false.</returns>
        private static bool CheckInterfacesTopologicalConnected(Interface controllerInterface, Interface deviceInterface)
        {
            // Both port lists are fetched, but the device list is used only for the null check.
            List<Port> portsOfController = NavigationUtilities.GetPortModules(controllerInterface);
            List<Port> portsOfDevice = NavigationUtilities.GetPortModules(deviceInterface);

            // A null list on either side means no direct connection.
            if (portsOfController == null || portsOfDevice == null)
            {
                return false;
            }

            foreach (Port controllerPort in portsOfController)
            {
                // Only the immediate partners of each controller port are examined, so a device
                // reached through another device's ports does not count.
                List<Port> partnerPorts = NavigationUtilities.GetPartnerPorts(controllerPort);
                foreach (Port partnerPort in partnerPorts)
                {
                    Interface partnerInterface = NavigationUtilities.GetInterfaceOfPort(partnerPort);
                    // Reference equality requires the partner port to belong to this very device
                    // interface object.
                    if (ReferenceEquals(partnerInterface, deviceInterface))
                    {
                        return true;
                    }
                }
            }

            // Reached when no controller port has a partner on the device, including when the
            // controller has no ports.
            return false;
        }

        /// <summary>
        /// Checks for consistency if PrioritizedStartup in the driver is permitted.
        /// Checks if two interface submodules are indirectly (topologically) connected.
        /// </summary>
        /// <param name="controllerInterface">interface submodule of the controller</param>
        /// <param name="deviceInterface">interface submodule of the device</param>
        /// <returns>true, if controller and device interface subModules are connected otherwise false.</returns>
        private static bool CheckInterfacesTopologicalConnectable(Interface controllerInterface, Interface deviceInterface)
        {
            // Unlike the connected check, these lists are used without a null check.
            List<Port> portsOfController = NavigationUtilities.GetPortModules(controllerInterface);
            List<Port> portsOfDevice = NavigationUtilities.GetPortModules(deviceInterface);
            // Each flag turns true at the first port without any partner.
            bool connectionControllerNotTerminated = false;
            bool connectionDeviceNotTerminated = false;

            // The loop stops at the first controller port without a partner, as one free port is
            // enough.
            foreach (Port controllerPort in portsOfController)
            {
                List<Port> partnerPorts = NavigationUtilities.GetPartnerPorts(controllerPort);
                if (partnerPorts.Count != 0)
                {
                    continue;
                }

                connectionControllerNotTerminated = true;
                break;
            }

            // A controller whose ports all have partners, or that has no ports, cannot be
            // connected later, so the result is false.
            if (connectionControllerNotTerminated == false)
            {
                return false;
            }

            // The device side gets the same test, so both sides need at least one free port for a
            // true result.
            foreach (Port devicePort in portsOfDevice)
            {
                List<Port> partnerPorts = NavigationUtilities.GetPartnerPorts(devicePort);
                if (partnerPorts.Count != 0)
                {
                    continue;
                }

                connectionDeviceNotTerminated = true;
                break;
            }

            // True only when both the controller and the device have a port without a partner, for
            // example one unconnected port each.
            return connectionDeviceNotTerminated;
        }
    }
}
