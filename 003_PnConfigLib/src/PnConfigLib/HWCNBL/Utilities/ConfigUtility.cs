/*
 * Builds the binary records and sub-blocks that a PROFINET configuration carries for interfaces
 * and ports, and decides which of them are needed. Port check data follows a two-step flow:
 * IsPDPortDataCheckToGenerate collects sub-block flags and values in a PDPortData object, and the
 * Create*Block methods then emit bytes only for flagged sub-blocks, so the decision call must come
 * first. The PDIR record is assembled from global data, frame data and begin/end data. All three
 * come from the sync domain's planner results, with block versions chosen by forwarding mode and
 * startup mode. MRP adjust and check blocks hand over to the multiple-MRP utility when the V11
 * format is active. Address helpers sort an object's data addresses by start address or IO
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.DataModel.DataAddresses;
using PnConfigLib.HWCNBL.Common;
using System.Linq;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Tailor.AddressTailoring;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.HWCNBL.DomainManagement;
using PnConfigLib.HWCNBL.Mrp;
using System.Text;
using PnConfigLib.HWCNBL.MultipleMrp;
using PnConfigLib.HWCNBL.Utilities.AddressTailor;
using PnConfigLib.HWCNBL.Utilities.Enums;
using System.Globalization;


namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// All members are static. The only shared mutable state is what callers pass in, such as a
    /// PDPortData instance or the visited list used by the LLDP NoD walk.
    /// </summary>
    internal static class ConfigUtility
    {
        #region Internal Fields

        internal const int m_IdPortAutomaticSettings = 8;

        #endregion

        #region Internal Methods

        /// <summary>
        /// ORs the bit at position bitNr into actualConfiguration. Accepted positions are 0 up to
        /// maxBit - 1, and anything else throws InvalidOperationException. Because it only ORs,
        /// passing false adds nothing and leaves a bit that is already set still set. Example:
        /// actualConfiguration 0b0001, maxBit 8, bitNr 3 and value true give 0b1001.
        /// </summary>
        internal static void SetBit(ref int actualConfiguration, int maxBit, int bitNr, bool value)
        {
            if (bitNr >= maxBit || bitNr < 0)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Not supported bit number {0} ! (bitNr = (min)1 - (max){1})", bitNr, maxBit));
            }

            actualConfiguration |= ((value ? 1 : 0) << bitNr);
        }

        /// <summary>
        /// Returns the check-peers sub-block bytes for one port, or an empty array. Nothing is
        /// built unless IsPDPortDataCheckToGenerate has set the CheckPeersSubBlock flag on
        /// pdPortData. With programmable peers enabled it emits a placeholder with one empty peer.
        /// Otherwise it needs exactly one partner port, and it writes that partner's port ID and
        /// name of station as length-prefixed ASCII strings, padded to a 4-byte boundary.
        /// </summary>
        internal static byte[] CreateCheckPeersBlock(Port port, PDPortData pdPortData, List<Port> connectedPorts)
        {
            if ((pdPortData.SubBlockToGenerate & PDSubBlocks.CheckPeersSubBlock) == 0)
            {
                return new byte[0];
            }

            // PD Port Data Check: CheckPeersSubBlock (see PB.40.Kap.07.5, 05.08.05 / 07.06.6 DS802E - true for IRT)
            if (MachineTailor.MachineTailorUtility.IsProgrammablePeerEnabled(port))
            {
                // The programmable-peer test comes before the partner count, so the placeholder
                // block is produced even with zero or several partners.
                return GenerateEmptyCheckPeersBlock();
            }
            else if (connectedPorts.Count != 1)
            {
                // Zero or several partners cannot be written as the single peer entry this block
                // holds, so no block is produced.
                return new byte[0];
            }
            else
            {
                // Both stay null if no interface is found for the partner, which leads to the
                // empty result at the end.
                string portIdOfPartnerPort = null;
                string nameOfStation = null;

                // The count check above leaves exactly one element, so this loop runs once and
                // both values describe that single partner.
                foreach (Port connectedPort in connectedPorts)
                {
                    portIdOfPartnerPort = GetPeerPortID(connectedPort);
                    Interface connectedInterfaceSubmodule = NavigationUtilities.GetInterfaceOfPort(connectedPort);
                    if (connectedInterfaceSubmodule != null)
                    {
                        try
                        {
                            // The local port is passed for the tailoring check. When partner-port
                            // tailoring applies, the name comes back as an empty string, and the
                            // block then carries a zero-length station name.
                            GetPnNameOfStationWithAddressTailorCheck(port, connectedInterfaceSubmodule, out nameOfStation);
                        }
                        catch (Exception ex)
                        {
                            // Debug builds stop here and show the message and stack trace. The
                            // exception is rethrown unchanged in every build.
                            Debug.Assert(false, ex.Message + "\r\n" + ex.StackTrace);
                            throw;
                        }
                    }
                }

                CheckPeersSubBlockStruct peersSubBlock = new CheckPeersSubBlockStruct();
                // Always 1 at this point, because of the count check.
                peersSubBlock.NumberOfPeerPorts = connectedPorts.Count;
                if (nameOfStation != null && portIdOfPartnerPort != null)
                {
                    List<byte> peersContentList = new List<byte>();
                    // Each string is preceded by its ASCII byte count stored as a single byte, so
                    // a length above 255 wraps when cast. Example: partner ID port-002 gives the
                    // length byte 8 followed by its 8 characters.
                    byte tempLengthOfPortId = (byte)Encoding.ASCII.GetByteCount(portIdOfPartnerPort);
                    peersContentList.Add(tempLengthOfPortId);
                    peersContentList.AddRange(Encoding.ASCII.GetBytes(portIdOfPartnerPort));
                    byte tempLengthOfStationName = (byte)Encoding.ASCII.GetByteCount(nameOfStation);
                    peersContentList.Add(tempLengthOfStationName);
                    // An empty name writes only its zero length byte and no characters.
                    if (!string.IsNullOrEmpty(nameOfStation))
                    {
                        peersContentList.AddRange(Encoding.ASCII.GetBytes(nameOfStation));
                    }

                    peersSubBlock.AddSubblock(peersContentList.ToArray());

                    // Alignment gives the number of bytes missing to reach the next multiple of 4
                    // for the current block length. That many zero bytes are appended as a further
                    // sub-block, so the serialized block ends on a 4-byte boundary.
                    int alignmentPadding = BufferManager.Alignment(peersSubBlock.ParaBlockLength, 4);
                    if (alignmentPadding != 0)
                    {
                        byte[] paddingBytes = new byte[alignmentPadding];
                        peersSubBlock.AddSubblock(paddingBytes);
                    }

                    return peersSubBlock.ToByteArray;
                }

                // Reached when the partner's interface could not be found, because the station
                // name then stays null.
                return new byte[0];
            }
        }

        /// <summary>
        /// Builds the check-line-delay sub-block when its flag is set. The line delay is the sum of
        /// this port's signal delay, the partner port's transmit delay, this port's receive delay
        /// and a fixed 50. Missing attributes count as 0. Example: signal delay 100, partner TX
        /// delay 30 and own RX delay 40 give 100 + 30 + 40 + 50 = 220. The ref parameters are only
        /// read, never reassigned.
        /// </summary>
        internal static byte[] CreateLineDelayBlock(ref PDPortData pdPortData, ref Port portModule, ref List<Port> connectedPorts)
        {
            if ((pdPortData.SubBlockToGenerate & PDSubBlocks.CheckLineDelaySubBlock) == 0)
            {
                return new byte[0];
            }

            // PD Port Data Check: CheckLineDelaySubBlock see PB.40.Kap.07.5, 05.08.05 / 07.06.5 DS802E - true geprüft for Diagnose IRT
            CheckLineDelaySubBlockStruct checkLineDelaySubBlock = new CheckLineDelaySubBlockStruct();

            // the profinetdevice sends this value to the controller; this controller compares this value with the
            // corresponding value coming from the profinetdevice;
            uint tempRxDelay = portModule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtPortRxDelay, new AttributeAccessCode(), 0);

            // portTxDelay is the peer port's transmit delay;
            uint portTxDelay = 0;
            // The partner's transmit delay is added only when there is exactly one partner.
            // Otherwise it stays 0 and the sum uses the local values alone.
            if (connectedPorts.Count == 1)
            {
                portTxDelay = connectedPorts[0].AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtPortTxDelay, new AttributeAccessCode(), 0);
            }

            // the profinetdevice sends this value to the controller
            uint tempSignalDelay = portModule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtSignalDelayTime, new AttributeAccessCode(), 0);
            checkLineDelaySubBlock.LineDelay = tempSignalDelay + portTxDelay + tempRxDelay + 50;
            return checkLineDelaySubBlock.ToByteArray;
        }

        /// <summary>
        /// When the link-state flag is set, emits a sub-block built on the MAU type struct with
        /// block type 540 and a field value fixed to 1. No port attribute enters it.
        /// </summary>
        internal static byte[] CreateLinkStateBlock(ref PDPortData pdPortData)
        {
            if ((pdPortData.SubBlockToGenerate & PDSubBlocks.CheckLinkStateSubBlock) == 0)
            {
                return new byte[0];
            }

            // PD Port Data Check: CheckLinkStateSubBlock
            CheckMauTypeSubBlockStruct checkMauTypeSubBlock = new CheckMauTypeSubBlockStruct();
            checkMauTypeSubBlock.ParaBlockType = 540;
            checkMauTypeSubBlock.MAUType = 1;
            return checkMauTypeSubBlock.ToByteArray;
        }

        /// <summary>
        /// Emits the check-MAU-type sub-block with block type 524 carrying pdPortData.MauType.
        /// IsPDPortDataCheckToGenerate fills that value when it sets this flag: 0x10 for PDEV 1.1
        /// interfaces, otherwise the port's duplex attribute value.
        /// </summary>
        internal static byte[] CreateMauTypeBlock(ref PDPortData pdPortData)
        {
            if ((pdPortData.SubBlockToGenerate & PDSubBlocks.CheckMauTypeSubBlock) == 0)
            {
                return new byte[0];
            }

            CheckMauTypeSubBlockStruct checkMauTypeSubBlock = new CheckMauTypeSubBlockStruct();
            checkMauTypeSubBlock.ParaBlockType = 524;
            checkMauTypeSubBlock.MAUType = pdPortData.MauType;
            return checkMauTypeSubBlock.ToByteArray;
        }

        /// <summary>
        /// Uses the same struct as the MAU type block, but with block type 543 and a fixed field
        /// value of 1. It is produced only when the MAU type difference flag is set.
        /// </summary>
        internal static byte[] CreateMauTypeDifferenceBlock(ref PDPortData pdPortData)
        {
            if ((pdPortData.SubBlockToGenerate & PDSubBlocks.CheckMauTypeDiffSubBlock) == 0)
            {
                return new byte[0];
            }

            CheckMauTypeSubBlockStruct checkMauTypeSubBlock = new CheckMauTypeSubBlockStruct();
            checkMauTypeSubBlock.ParaBlockType = 543;
            checkMauTypeSubBlock.MAUType = 1;
            return checkMauTypeSubBlock.ToByteArray;
        }

        /// <summary>
        /// Writes the cable delay and sync master values collected by CheckSyncDifference. In one
        /// of that method's paths the flag is set without assigning them, so the block then carries
        /// whatever the PDPortData instance already held, which is 0 for a fresh instance.
        /// </summary>
        internal static byte[] CreateSyncDifferenceBlock(ref PDPortData pdPortData)
        {
            if ((pdPortData.SubBlockToGenerate & PDSubBlocks.CheckSyncDiffSubBlock) == 0)
            {
                return new byte[0];
            }

            // PD Port Data Check: CheckSyncDifferenceSubBlock
            CheckSyncDifferenceSubBlockStruct checkSyncBlock = new CheckSyncDifferenceSubBlockStruct();
            checkSyncBlock.SetCableDelay(pdPortData.CableDelay);
            checkSyncBlock.SetSyncMaster(pdPortData.SyncMaster);
            return checkSyncBlock.ToByteArray;
        }

        /// <summary>
        /// Assembles the begin/end record for an interface from the sync domain's planner output:
        /// the required frame ID range, the port count, and for each port in sorted order its
        /// begin/end assignments followed by its phase assignments. A phase assignment with no
        /// planner match points to an index equal to the number of real assignments. A zero-filled
        /// begin/end assignment is then appended so that this index exists. Example: two planner
        /// assignments give index 2, so a third, empty assignment is added.
        /// </summary>
        internal static PdIrBeginEndData GeneratePdirBeginEndData(Interface interfaceSubmodule)
        {
            PdIrBeginEndData beginEndData = new PdIrBeginEndData();
            int smallestFrameIDOfInterface;
            int biggestFrameIDOfInterface;
            // Without a sync domain or frames the range stays at start 65535 and end 0, so start
            // is above end.
            GetStartEndOfReqFrameIDsList(interfaceSubmodule, out smallestFrameIDOfInterface, out biggestFrameIDOfInterface);
            List<Port> ports = interfaceSubmodule.GetPorts();

            beginEndData.SetStartOfReqFrameID(smallestFrameIDOfInterface);
            beginEndData.SetEndOfReqFrameID(biggestFrameIDOfInterface);
            // The count covers all ports returned by GetPorts, while the loop below uses
            // GetPortModulesSorted. The per-port entries follow that sorted order.
            beginEndData.SetPortCount(Convert.ToUInt32(ports.Count));

            // The order of the BeginEnd assignments within the current BeginEndData class is transferred into PNIO-DS.
            // For this reason, the port sequence is sorted before
            List<Port> portsSorted = interfaceSubmodule.GetPortModulesSorted();

            foreach (Port port in portsSorted)
            {
                //Get assignments information for every port
                List<PdIrBeginEndAssignment> assignmentsData = GetPdirBeginEndAssignments(interfaceSubmodule, port);

                bool dummyAssignmentNeeded;

                // The current assignment count is passed so that placeholder phase entries point
                // at the slot the dummy begin/end assignment will take if it is appended next.
                List<PdIrPhaseAssignment> phaseAssignmentsData = GetPdirPhaseAssignments(interfaceSubmodule, port, out dummyAssignmentNeeded, assignmentsData.Count);

                // Appending only after GetPdirPhaseAssignments keeps the real assignments at their
                // planner indices and puts the dummy exactly at the index the placeholders use.
                if (dummyAssignmentNeeded)
                {
                    assignmentsData.Add(GetEmptyBeginEndAssignment());
                }

                // The count is written before the assignment bytes, and the phase count before the
                // phase bytes. The serialized layout depends on this order.
                beginEndData.SetAssignmentCount((uint)assignmentsData.Count);
                foreach (PdIrBeginEndAssignment assignment in assignmentsData)
                {
                    beginEndData.Add(assignment.ToByteArray);
                }

                beginEndData.SetPhaseCount((uint)phaseAssignmentsData.Count);
                foreach (PdIrPhaseAssignment phaseAssignment in phaseAssignmentsData)
                {
                    beginEndData.Add(phaseAssignment.ToByteArray);
                }
            }

            return beginEndData;
        }

        /// <summary>
        /// Builds the frame data record (block type 519) with the given block version. For
        /// Version257 a properties sub-block comes first; it encodes forwarding mode, multicast
        /// forwarding mode and fragmentation mode from the sync domain logic. Then comes one
        /// sub-block per planner frame from GetPdirFrameDataMain. Null is returned only when
        /// Version257 is requested and the sync domain or its logic is missing. For other versions
        /// a missing domain yields a record with no frame sub-blocks.
        /// </summary>
        internal static ParameterDSStruct GeneratePdirFrameData(Interface interfaceSubmodule, int version)
        {
            ParameterDSStruct parameterDSstruct = new ParameterDSStruct();
            parameterDSstruct.ParaBlockType = 519;
            parameterDSstruct.ParaBlockVersion = version;

            //for device only:
            AttributeAccessCode code = new AttributeAccessCode();
            Enumerated forwardingModeEnumerated = interfaceSubmodule.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PnIrtForwardingMode, code, default(Enumerated));
            // The enumerated value is dereferenced only when the attribute was read. Otherwise the
            // mode is None, which turns relative time mode off.
            PnIrtForwardingMode pnIrtForwardingMode = code.IsOkay ? (PnIrtForwardingMode)(int)forwardingModeEnumerated.DefaultValue : PnIrtForwardingMode.None;
            bool relativeTimeMode = pnIrtForwardingMode == PnIrtForwardingMode.Relative;

            if (version == (int)RecordBlockVersion.Version257)
            {
                //only if PNIO-DS version = 2 we need this block
                PdIrFrameDataProperties pdIrFrameData = new PdIrFrameDataProperties();
                pdIrFrameData.ForwardingMode = relativeTimeMode ? 1 : 0;
                SyncDomain syncDomain = interfaceSubmodule.SyncDomain;
                if (syncDomain == null)
                {
                    Debug.Fail("SyncDomain of the interface cannot be found");
                    return null;
                }

                SyncDomainBusinessLogic syncDomainBusinessLogic = syncDomain.SyncDomainBusinessLogic;
                if (syncDomainBusinessLogic == null)
                {
                    Debug.Fail("SyncDomainBusinessLogic cannot be retrieved.");
                    return null;
                }

                // Fast forwarding takes precedence over advanced startup. FFW gives 2, advanced
                // startup alone gives 1, and neither gives 0.
                if (syncDomainBusinessLogic.IsFFWActive)
                {
                    pdIrFrameData.FastForwardingMulticastMACAdd = 2;
                }
                else if (syncDomainBusinessLogic.IsAdvancedStartupModeActive)
                {
                    pdIrFrameData.FastForwardingMulticastMACAdd = 1;
                }
                else
                {
                    pdIrFrameData.FastForwardingMulticastMACAdd = 0;
                }

                // Fragmentation off gives 0. Fragmentation on gives 1 with a send clock factor of
                // 1 or 2, and 2 with any other factor, for example 4.
                if (!syncDomainBusinessLogic.IsFragmentationActive)
                {
                    pdIrFrameData.FragmentationMode = 0;
                }
                else if (syncDomainBusinessLogic.SendClockFactor == 1 || syncDomainBusinessLogic.SendClockFactor == 2)
                {
                    pdIrFrameData.FragmentationMode = 1;
                }
                else
                {
                    pdIrFrameData.FragmentationMode = 2;
                }

                parameterDSstruct.AddSubblock(pdIrFrameData.ToByteArray);
            }

            // In relative time mode, GetPdirFrameDataMain drops frames that have a receive port
            // and are not local.
            List<PdIrFrameDataMain> value = GetPdirFrameDataMain(interfaceSubmodule, relativeTimeMode);
            if (value != null)
            {
                foreach (PdIrFrameDataMain pdIrFrameDataMain in value)
                {
                    parameterDSstruct.AddSubblock(pdIrFrameDataMain.ToByteArray);
                }
            }
            return parameterDSstruct;
        }

        /// <summary>
        /// Builds the global IR data record: the IRDataID from the planner fingerprint, the
        /// interface bridge delay, and one entry per sorted port with its TX and RX delays.
        /// Version258 entries add the port's maximum line RX delay from the sync domain logic and
        /// the domain's yellow time. Null is returned without a sync domain or its logic. A record
        /// with no port entries is returned when the sorted port list is null.
        /// </summary>
        internal static PdIrGlobalData GeneratePdirGlobalData(Interface interfaceSubmodule, int version)
        {
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
            PdIrGlobalData pdIrGlobalData = new PdIrGlobalData();

            pdIrGlobalData.ParaBlockVersion = version;

            SyncDomain syncDomain = interfaceSubmodule.SyncDomain;
            if (syncDomain == null)
            {
                Debug.Fail("SyncDomain of the interface cannot be found");
                return null;
            }

            SyncDomainBusinessLogic syncDomainBusinessLogic = syncDomain.SyncDomainBusinessLogic;
            if (syncDomainBusinessLogic == null)
            {
                Debug.Fail("AcfSyncDomain cannot be retrieved.");
                return null;
            }

            // accepted values of IRDataID
            pdIrGlobalData.IRDataID = GetIRDataIDOfInterface(interfaceSubmodule);
            pdIrGlobalData.BridgeDelay = interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtSwitchActualBridgingDelay, attributeAccessCode.GetNew(), 0);

            List<Port> portsSorted = interfaceSubmodule.GetPortModulesSorted();
            if (portsSorted == null)
            {
                return pdIrGlobalData;
            }

            // The yellow time is the same for the whole domain, so it is read once and repeated in
            // every Version258 port entry.
            uint yellowTime = DomainManagementUtility.GetYellowTime(syncDomainBusinessLogic);
            foreach (Port port in portsSorted)
            {
                //Get all data
                uint txDelay = port.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtPortTxDelay, attributeAccessCode.GetNew(), 0);
                uint rxDelay = port.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtPortRxDelay, attributeAccessCode.GetNew(), 0);

                if (version == (int)RecordBlockVersion.Version258)
                {
                    // The port number keys the per-port maximum line RX delay lookup. A missing
                    // number reads as 0.
                    int portNumber = port.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnPortNumber, attributeAccessCode.GetNew(), 0);
                    int max2008LineRxDelays = syncDomainBusinessLogic.GetConfig2008MaxLineRxDelays(interfaceSubmodule, portNumber);

                    pdIrGlobalData.AddPortData(txDelay, rxDelay, (uint)max2008LineRxDelays, yellowTime);
                }
                else
                {
                    pdIrGlobalData.AddPortData(txDelay, rxDelay);
                }
            }

            return pdIrGlobalData;
        }

        // Determines recursively if every interface supports LLDP NoD
        internal static bool GetAllConnectedInterfacesSupportLldpNoD(Interface interfaceSubmodule, ref List<Interface> allInterfaces)
        {
            // allow items that are no interface (may be null)
            if (interfaceSubmodule == null)
            {
                // A null interface counts as not supporting NoD, which makes the caller's overall
                // result false.
                return false;
            }

            // allInterfaces is a visited list passed by reference and shared by every recursive
            // call. Each interface is added before the call recurses into it, so cycles end. The
            // method returns false at the first visited interface that lacks LLDP NoD support or
            // enforces legacy LLDP, and true when the walk finishes without one.
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

            // determine subnet of the given interface
            Subnet subnet = interfaceSubmodule.Node.Subnet;
            List<Interface> subnetInterfaces;

            // only interfaces in a subnet have connected devices / controller / supervisor
            if (subnet == null)
            {
                // avoid never ending loop with devices that connect to eachother without knowledge of the defice that connect to these two
                if (allInterfaces.Contains(interfaceSubmodule))
                {
                    // An interface that was already visited counts as supporting NoD, so this path
                    // unwinds without a negative verdict.
                    return true;
                }

                // call recursively for own interface
                List<Interface> interfacesToCheck = new List<Interface> { interfaceSubmodule };

                // The list holds only the interface itself, so this loop checks one element.
                foreach (Interface interfaceToCheck in interfacesToCheck)
                {
                    // get type name to determine valid protocols
                    string typeName = interfaceToCheck.AttributeAccess.GetAnyAttribute<String>(AttributeNames.TypeName, attributeAccessCode, String.Empty);

                    // allow other interfaces (like virtual ethernet interfaces)
                    if (!typeName.Contains("PROFINET")
                        && !typeName.Contains("IE General"))
                    {
                        continue;
                    }

                    // prevent never ending loop
                    if (allInterfaces.Contains(interfaceToCheck))
                    {
                        continue;
                    }

                    // The interface is marked visited before the recursive call below, so that
                    // nested call stops at its visited check.
                    allInterfaces.Add(interfaceToCheck);

                    // break if LLDP NoD is not supported
                    if (!interfaceToCheck.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnLLDPNoDSupported, attributeAccessCode.GetNew(), false)
                        || interfaceToCheck.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnLLDPLegacyEnforce, attributeAccessCode.GetNew(), false))
                    {
                        // Either flag decides. NoD unsupported fails, and a missing attribute
                        // counts as unsupported. Legacy enforcement set also fails, and a missing
                        // attribute counts as not set.
                        return false;
                    }

                    // call recursively for erver interfaces (of the device)
                    if (!GetAllConnectedInterfacesSupportLldpNoD(interfaceToCheck, ref allInterfaces))
                    {
                        return false;
                    }
                }

                if (!allInterfaces.Contains(interfaceSubmodule))
                {
                    allInterfaces.Add(interfaceSubmodule);
                }

                return true;
            }

            // get all interfaces of the subnet
            subnetInterfaces = NavigationUtilities.GetInterfacesOfSubnet(subnet);

            // check interfaces recursively
            foreach (Interface interfaceOfSubnet in subnetInterfaces)
            {
                // prevent never ending loop
                if (allInterfaces.Contains(interfaceOfSubnet))
                {
                    continue;
                }

                // Each subnet interface is marked visited before its flags are checked, so an
                // interface already reached through another subnet is not checked twice.
                allInterfaces.Add(interfaceOfSubnet);

                // break if LLDP NoD is not supported
                if (!interfaceOfSubnet.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnLLDPNoDSupported, attributeAccessCode.GetNew(), false)
                    || interfaceOfSubnet.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnLLDPLegacyEnforce, attributeAccessCode.GetNew(), false))
                {
                    return false;
                }

                // call recursively for other devices in the subnet (except controller / supervisor)
                List<Interface> interfacesToCheck = new List<Interface> { interfaceSubmodule };

                // Again only the starting interface is listed. Once it is in the visited list it
                // is skipped, so the checks in this block run at most once per starting call.
                foreach (Interface interfaceToCheck in interfacesToCheck)
                {
                    // get type name to determine valid protocols
                    string typeName = interfaceToCheck.AttributeAccess.GetAnyAttribute<String>(AttributeNames.TypeName, attributeAccessCode, String.Empty);

                    // allow other interfaces (like virtual ethernet interfaces)
                    if (!typeName.Contains("PROFINET")
                        && !typeName.Contains("IE General"))
                    {
                        continue;
                    }

                    // prevent never ending loop
                    if (allInterfaces.Contains(interfaceToCheck))
                    {
                        continue;
                    }

                    allInterfaces.Add(interfaceToCheck);

                    // break if LLDP NoD is not supported
                    if (!interfaceToCheck.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnLLDPNoDSupported, attributeAccessCode.GetNew(), false)
                        || interfaceToCheck.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnLLDPLegacyEnforce, attributeAccessCode.GetNew(), false))
                    {
                        return false;
                    }

                    // call recursively for erver interfaces (of the device)
                    if (!GetAllConnectedInterfacesSupportLldpNoD(interfaceToCheck, ref allInterfaces))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Exactly one output array gets phases 1 to 8, and the other is null. The IO array is
        /// filled for OneToZero, and the CBA array for every other ratio. Callers must handle null
        /// for the array that was not selected.
        /// </summary>
        internal static void GetApplicationPhases(PnIoRatio pnIORatio, out int[] ioApplicationPhases, out int[] cbaApplicationPhases)
        {
            switch (pnIORatio)
            {
                case PnIoRatio.OneToZero:
                    ioApplicationPhases = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                    cbaApplicationPhases = null;
                    break;
                default:
                    ioApplicationPhases = null;
                    cbaApplicationPhases = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                    break;
            }
        }

        /// <summary>
        /// Serializes an identification block of vendor ID, device ID and instance ID. When the
        /// interface's parent has customization enabled, the customized IDs are read from the
        /// parent. Otherwise the interface's own IDs are used. Missing IDs read as 0, and a null
        /// interface gives null.
        /// </summary>
        internal static byte[] GetBlockIdentifications(Interface interfaceSubmodule)
        {
            if (interfaceSubmodule == null)
            {
                return null;
            }

            int vendorId;
            int deviceId;

            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

            // The parent null check short-circuits before the customization attribute is read.
            if (interfaceSubmodule.ParentObject != null && interfaceSubmodule.ParentObject.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnCustomizationEnabled, attributeAccessCode, false))
            {
                vendorId = interfaceSubmodule.ParentObject.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnVendorIdCustomized, attributeAccessCode.GetNew(), 0);
                deviceId = interfaceSubmodule.ParentObject.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnDeviceIdCustomized, attributeAccessCode.GetNew(), 0);
            }
            else
            {
                vendorId = interfaceSubmodule.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnVendorId, attributeAccessCode.GetNew(), 0);
                deviceId = interfaceSubmodule.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnDeviceId, attributeAccessCode.GetNew(), 0);
            }

            int pnInstanceId = PnInstanceIdUtilities.GetInstanceIdForPnIdentificationBlock(interfaceSubmodule);

            IdentificationBlock idBlock = new IdentificationBlock();
            idBlock.VendorID = vendorId;
            idBlock.DeviceID = deviceId;
            idBlock.InstanceID = pnInstanceId;
            return idBlock.ToByteArray;
        }

        /// <summary>
        /// Returns the sync protocols that appear both in the controller's supported list and in
        /// this interface's own list, in the controller's order. The result is empty when there is
        /// no controller or the controller's attribute is unset. The interface's own list is
        /// rebuilt for every controller entry.
        /// </summary>
        internal static List<PnIrtSupportedSyncProtocols> GetCommonSyncProtocols(Interface interfaceSubmodule)
        {
            List<PnIrtSupportedSyncProtocols> ret = new List<PnIrtSupportedSyncProtocols>();
            Interface controller = NavigationUtilities.GetControllerOfDevice(interfaceSubmodule);
            if (controller != null)
            {
                AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
                Enumerated junctionResult = controller.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PnIrtSupportedSyncProtocols, attributeAccessCode, null);

                //if the attribute of the controller is not initialized, the protocol assignment is not in effect
                if (attributeAccessCode.IsOkay)
                {
                    foreach (int enumName in junctionResult.List)
                    {
                        // List entries are integers. Parsing their invariant text with Enum.Parse
                        // yields the enum member with that numeric value.
                        PnIrtSupportedSyncProtocols currentProtocol = (PnIrtSupportedSyncProtocols)Enum.Parse(typeof(PnIrtSupportedSyncProtocols), enumName.ToString(CultureInfo.InvariantCulture), true);
                        if (GetSuppSyncProtocols(interfaceSubmodule).Contains(currentProtocol))
                        {
                            ret.Add(currentProtocol);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the interface's IRDataID only when the device's first frame is class 3. A null
        /// or empty frame list, or any other class for the first frame, gives null. Only element 0
        /// is examined.
        /// </summary>
        internal static byte[] GetIRDataIDOfDevice(Interface deviceInterfaceSubmodule)
        {
            List<IPnFrameData> allFrames = NavigationUtilities.GetPnFrameDataListOfIODevice(deviceInterfaceSubmodule.PnIOD);
            if (allFrames == null ||
                allFrames.Count <= 0 ||
                allFrames[0].FrameClass != (long)PnIoFrameClass.Class3Frame)
            {
                // no class 3 frame so the IRDATA is not used.
                return null;
            }

            return GetIRDataIDOfInterface(deviceInterfaceSubmodule);
        }

        /// <summary>
        /// Builds the IR info block. Its UUID comes from GetIRDataIDOfDevice, which is null unless
        /// the device runs class 3 frames, and then one DFP IOCR entry is added per DFP frame of
        /// the device. UpdateBlockLength must run after the entries are added, so that the header
        /// length matches the serialized body.
        /// </summary>
        internal static byte[] GetIrInfoBlockPlus(Interface interfaceSubmodule, Interface controllerInterfaceSubmodule)
        {
            IRInfoBlockStructPlus irInfoStructPlus = new IRInfoBlockStructPlus();
            irInfoStructPlus.irInfoStructBody.IRDataUUID = GetIRDataIDOfDevice(interfaceSubmodule);

            //Generation of IO Device entries on application relation level
            GetDFPIOCREntries(irInfoStructPlus.irInfoStructBody, controllerInterfaceSubmodule, interfaceSubmodule);

            irInfoStructPlus.UpdateBlockLength();
            return irInfoStructPlus.ToByteArray;
        }

        /// <summary>
        /// Walks the frames that the controller's sync domain assigns to the device interface and
        /// adds an entry for each DFP frame, skipping frames of other kinds. The entry's IOCR
        /// reference is 1 for direction 0 and 2 otherwise. Its position and length come from the
        /// subframe that belongs to this interface, and its offset comes from GetSubframeOffset.
        /// </summary>
        internal static void GetDFPIOCREntries(IRInfoBlockStructBody irInfoBlockStructBody, Interface controllerInterfaceSubmodule, Interface interfaceSubmodule)
        {
            // The controller's sync domain and its logic are used without a null check, so the
            // controller must belong to a sync domain that has business logic.
            List<IPnFrameData> allFrames = (List<IPnFrameData>)controllerInterfaceSubmodule.SyncDomain.SyncDomainBusinessLogic.GetFramesOfInterface(interfaceSubmodule);
            if (allFrames != null)
            {
                foreach (IPnFrameData frame in allFrames)
                {
                    IPnDfpFrameData dfpFrameData = frame as IPnDfpFrameData;
                    if (dfpFrameData == null)
                    {
                        continue;
                    }

                    IPnSubframeData subframe = Utility.GetSubframeOfInterface(interfaceSubmodule, dfpFrameData);

                    //Generation of IRInfoBlock entries
                    DfpIocrEntryStruct dfpIocrEntryData = new DfpIocrEntryStruct();
                    dfpIocrEntryData.IOCRReference = dfpFrameData.FrameDirection == 0 ? (ushort)1 : (ushort)2;
                    dfpIocrEntryData.SubframeOffset = GetSubframeOffset(dfpFrameData, subframe.SubframeId);
                    dfpIocrEntryData.SubFrameData.Position = subframe.SubframeId;
                    dfpIocrEntryData.SubFrameData.DataLength = subframe.SubframeLength;
                    irInfoBlockStructBody.AddDfpIocrEntry(dfpIocrEntryData);
                }
            }
        }

        /// <summary>
        /// Computes the byte offset of a subframe inside a DFP frame. Each earlier subframe adds 6
        /// bytes of overhead plus its data length, and the target adds its own 6. For direction 0
        /// the earlier subframes are IDs 1 up to subframeId - 1. For direction 1 they are the IDs
        /// above subframeId, counted down from the highest key. Example, direction 0, subframeId 3,
        /// subframes 1 and 2 with lengths 10 and 20: (2 + 1) * 6 + 30 = 48. Any other direction
        /// gives 6.
        /// </summary>
        private static ushort GetSubframeOffset(IPnDfpFrameData dfpFrame, int subframeId)
        {
            int dataSizeOffset = 0;
            int numberOfPreviousSubframes = 0;
            int subframeGap = 0;

            switch (dfpFrame.FrameDirection)
            {
                case 0:
                    for (int i = 1; i < subframeId; i++)
                    {
                        Debug.Assert(dfpFrame.Subframes[i] != null, "Subframes are built incorrectly.");
                        if (dfpFrame.Subframes[i] == null)
                        {
                            continue;
                        }

                        numberOfPreviousSubframes++;
                        dataSizeOffset += dfpFrame.Subframes[i].SubframeLength;
                    }
                    break;
                case 1:
                    // Subframes is keyed by ID in ascending order, so the last key is the highest
                    // ID. The loop steps down to the target but excludes it.
                    int maximumSubframeId = dfpFrame.Subframes.Keys[dfpFrame.Subframes.Count - 1];
                    for (int i = maximumSubframeId; i > subframeId; i--)
                    {
                        Debug.Assert(dfpFrame.Subframes[i] != null, "Subframes are built incorrectly.");
                        if (dfpFrame.Subframes[i] == null)
                        {
                            continue;
                        }

                        numberOfPreviousSubframes++;
                        dataSizeOffset += dfpFrame.Subframes[i].SubframeLength;
                    }
                    break;
            }

            // Optional Option
            int subframeSpace = 0;
            // The gap and space terms are both 0 here, and the cast to ushort keeps only the low
            // 16 bits of the sum.
            int offset = ((numberOfPreviousSubframes + 1) * 6) + dataSizeOffset + subframeGap + subframeSpace;

            return (ushort)offset;
        }

        /// <summary>
        /// Returns null with returnValue false when the interface lacks LLDP NoD support. Otherwise
        /// returnValue is true. The adjust block's multi-interface name-of-device mode is 1 only
        /// when the whole reachable network passes GetAllConnectedInterfacesSupportLldpNoD, and 0
        /// otherwise.
        /// </summary>
        internal static byte[] GetPDInterfaceAdjustBlock(Interface interfaceSubmodule, out bool returnValue)
        {
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

            // PD Interface Data Adjust (see PB.40.Kap.07.5, 05.08.05 / 07.06.1 DS802E - true HasRtMechanism(apiData))
            returnValue = false;
            if (!interfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnLLDPNoDSupported, attributeAccessCode, false))
            {
                return null;
            }

            PDInterfaceAdjustStruct pdInterfaceAdjust = new PDInterfaceAdjustStruct();

            // Each call gets a fresh visited list, because the walk treats interfaces already in
            // the list as supporting NoD.
            List<Interface> allInterfaces = new List<Interface>();
            bool returnBool = GetAllConnectedInterfacesSupportLldpNoD(interfaceSubmodule, ref allInterfaces);

            pdInterfaceAdjust.MultiInterfaceModeNameOfDevice = returnBool ? 1 : 0;
            returnValue = true;
            return pdInterfaceAdjust.ToByteArray;
        }

        /// <summary>
        /// Produces the interface MRP adjust block, or an empty array when MRP is not configured.
        /// returnValueOk mirrors HasPDInterfaceMrpDataAdjust. When the V11 MRP block format is
        /// selected, the multiple-MRP utility builds the block instead. Otherwise block type 529 is
        /// filled with the domain UUID, the domain name and the role, plus client or manager
        /// parameter sub-blocks.
        /// </summary>
        internal static byte[] GetPDInterfaceMrpDataAdjust(Interface interfaceSubmodule, out bool returnValueOk)
        {
            returnValueOk = false;
            if (interfaceSubmodule == null)
            {
                // empty, no MRP support
                return new byte[0];
            }

            PnMrpRole pnMrpRole = PnMrpRole.NotInRing;
            returnValueOk = HasPDInterfaceMrpDataAdjust(interfaceSubmodule, ref pnMrpRole);
            if (returnValueOk)
            {
                bool mrpBlocksV11 = MultipleMrpUtilities.IsMrpBlocksV11(interfaceSubmodule);
                if (mrpBlocksV11)
                {
                    // call the new V11 for this.
                    return MultipleMrpConfigUtility.GetPDInterfaceMultipleMrpDataAdjust(interfaceSubmodule);
                }

                AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
                PDInterfaceMrpDataAdjustStruct pdInterfaceMrpDataAdjust = new PDInterfaceMrpDataAdjustStruct();

                pdInterfaceMrpDataAdjust.ParaBlockType = 529;

                // from the interfaceSubmodule get the MRP Domain name.
                pdInterfaceMrpDataAdjust.MrpDomainUUID = MultipleMrpConfigUtility.GenerateMrpUuid(interfaceSubmodule);
                MrpDomainInstance mrpDomain = null;
                // Only the first MRP domain instance supplies the name. Further instances are not
                // consulted in this format.
                if (interfaceSubmodule.MrpDomainInstances != null && interfaceSubmodule.MrpDomainInstances.Count > 0)
                {
                    mrpDomain = interfaceSubmodule.MrpDomainInstances.First();
                }

                if (mrpDomain == null)
                {
                    pdInterfaceMrpDataAdjust.MrpDomainName = "mrpdomain-1";
                }
                else
                {
                    // the config attribute tells whether names may start with a number
                    bool allowLeadingNumber = interfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>("PnAllowLeadingNumInNoI", new AttributeAccessCode(), false);

                    string convertedName;
                    // Converts the domain name to the name-of-station encoding. On failure,
                    // Debug.Fail fires in debug builds and the output value is still used. The
                    // default name applies whenever the result is null or empty.
                    if (PnNameOfStationConverter.EncodePnNameOfStation(AttributeUtilities.GetName(mrpDomain), null, null, out convertedName, allowLeadingNumber) != 0)
                    {
                        Debug.Fail("unconvertible Domain Name.");
                    }

                    pdInterfaceMrpDataAdjust.MrpDomainName = string.IsNullOrEmpty(convertedName) ? "mrpdomain-1" : convertedName;
                }

                // Role codes written: NotInRing 0, Client 1, Manager 2, NormManagerAuto 3. Any
                // other role value yields an empty array, even though returnValueOk is already
                // true.
                switch (pnMrpRole)
                {
                    case PnMrpRole.NotInRing:
                        pdInterfaceMrpDataAdjust.MrpRole = 0;
                        break;
                    case PnMrpRole.Client:
                        pdInterfaceMrpDataAdjust.MrpRole = 1;
                        MrpClientParamsSubBlockStruct pdInterfaceClientParams = new MrpClientParamsSubBlockStruct();
                        // The client timing parameters are fixed values, not read from the model.
                        pdInterfaceClientParams.MrpLNKdownT = 20;
                        pdInterfaceClientParams.MrpLNKupT = 20;
                        pdInterfaceClientParams.MrpLNKNRmax = 4;
                        pdInterfaceMrpDataAdjust.AddSubblock(pdInterfaceClientParams.ToByteArray);
                        break;
                    case PnMrpRole.Manager:
                    case PnMrpRole.NormManagerAuto:
                        pdInterfaceMrpDataAdjust.MrpRole = pnMrpRole == PnMrpRole.Manager ? 2 : 3;
                        MrpManagerParamsSubBlockStruct pdInterfaceManagerParams = new MrpManagerParamsSubBlockStruct();

                        // read the Manager Priority
                        pdInterfaceManagerParams.MrpPrio = interfaceSubmodule.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnMrpManagerPriority, attributeAccessCode.GetNew(), 32768);
                        // The priority falls back to 32768 when its attribute is unread. In that
                        // case the vendor ID is checked against 42, and a missing vendor ID also
                        // reads as 42. If it matches, the IO operating mode decides: 2 gives
                        // 40960, and any other readable mode gives 36864. An unreadable mode keeps
                        // 32768.
                        if (!attributeAccessCode.IsOkay)
                        {
                            // support for the constrained networks.
                            int vendorId = interfaceSubmodule.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnVendorId, new AttributeAccessCode(), 42);
                            if (vendorId == 42)
                            {
                                attributeAccessCode.Reset();
                                uint ioOperatingMode = interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIoOperatingMode, attributeAccessCode, 0);
                                if (attributeAccessCode.IsOkay)
                                {
                                    if (ioOperatingMode == 2)
                                    {
                                        pdInterfaceManagerParams.MrpPrio = 40960;
                                    }
                                    else
                                    {
                                        pdInterfaceManagerParams.MrpPrio = 36864;
                                    }
                                }
                            }
                        }

                        // Fixed manager timing values and repeat counts, written into every
                        // manager sub-block.
                        pdInterfaceManagerParams.MrpTOPchgT = 1;
                        pdInterfaceManagerParams.MrpTOPNRmax = 3;
                        pdInterfaceManagerParams.MrpTSTshortT = 10;
                        pdInterfaceManagerParams.MrpTSTdefaultT = 20;
                        pdInterfaceManagerParams.MrpTSTNRmax = 3;
                        pdInterfaceMrpDataAdjust.AddSubblock(pdInterfaceManagerParams.ToByteArray);
                        break;
                    default:
                        // empty, no MRP support
                        return new byte[0];
                }

                return pdInterfaceMrpDataAdjust.ToByteArray;
            }
            else
            {
                // empty, no MRP support
                return new byte[0];
            }
        }

        /// <summary>
        /// Produces the MRP check block (block type 531) when MRP is configured and the MRP
        /// diagnosis attribute is readable. The role decides which checks are enabled. NotInRing
        /// enables none. Client enables only the domain UUID check, and only with diagnosis on.
        /// Manager roles enable both checks when diagnosis is on. Other roles give an empty array.
        /// </summary>
        internal static byte[] GetPDInterfaceMrpDataCheck(Interface interfaceSubmodule, out bool returnValueOk)
        {
            PnMrpRole pnMrpRole = PnMrpRole.NotInRing;
            bool mrpDiagnosis = false;
            returnValueOk = HasPDInterfaceMrpDataCheck(interfaceSubmodule, ref pnMrpRole, ref mrpDiagnosis);
            if (returnValueOk)
            {
                bool mrpBlocksV11 = MultipleMrpUtilities.IsMrpBlocksV11(interfaceSubmodule);
                if (mrpBlocksV11)
                {
                    return MultipleMrpConfigUtility.GetPDInterfaceMultipleMrpDataCheck(interfaceSubmodule, mrpDiagnosis);
                }

                PDInterfaceMrpDataCheckStruct pdInterfaceMrpDataCheck = new PDInterfaceMrpDataCheckStruct();
                pdInterfaceMrpDataCheck.ParaBlockType = 531;

                pdInterfaceMrpDataCheck.MrpDomainUUID = MultipleMrpConfigUtility.GenerateMrpUuid(interfaceSubmodule);

                switch (pnMrpRole)
                {
                    case PnMrpRole.NotInRing:
                        pdInterfaceMrpDataCheck.MrpCheckMediaRedundancyManager = false;
                        pdInterfaceMrpDataCheck.MrpCheckMrpDomainUUID = false;
                        break;
                    case PnMrpRole.Client:
                        pdInterfaceMrpDataCheck.MrpCheckMediaRedundancyManager = false;
                        pdInterfaceMrpDataCheck.MrpCheckMrpDomainUUID = mrpDiagnosis;
                        break;
                    case PnMrpRole.Manager:
                    case PnMrpRole.NormManagerAuto:
                        pdInterfaceMrpDataCheck.MrpCheckMediaRedundancyManager = mrpDiagnosis;
                        pdInterfaceMrpDataCheck.MrpCheckMrpDomainUUID = mrpDiagnosis;
                        break;
                    default:
                        // empty, no MRP support
                        return new byte[0];
                }

                return pdInterfaceMrpDataCheck.ToByteArray;
            }
            else
            {
                // empty, no MRP support
                return new byte[0];
            }
        }

        /// <summary>
        /// Builds the PDIR subframe record from DFP frames. For an interface whose parent is a
        /// CentralDevice, the frames come from GetFramesOfController on that interface. Otherwise
        /// the interface's controller must exist, and the frames come from GetFramesOfInterface on
        /// the interface itself. Null is returned when that controller is missing, the frame list
        /// is null, or no DFP frame produced a block.
        /// </summary>
        internal static byte[] GetPDIRSubframeData(Interface interfaceSubmodule)
        {
            PdirSubframeData pdirSubframeData = new PdirSubframeData();

            // Determine, if the interface is a profinetdevice or a profinetcontroller
            bool isDevice = interfaceSubmodule.ParentObject is CentralDevice;

            // For profinetcontrollers, only the output subframes will be added;
            // For profinetdevices, all subframes of the source interface will be added;
            Interface deviceInterface = isDevice ? interfaceSubmodule : NavigationUtilities.GetControllerOfDevice(interfaceSubmodule);
            if (deviceInterface == null)
            {
                return null;
            }

            List<IPnFrameData> frames;
            if (!isDevice)
            {
                frames = (List<IPnFrameData>)interfaceSubmodule.SyncDomain.SyncDomainBusinessLogic.GetFramesOfInterface(interfaceSubmodule);
            }
            else
            {
                frames = (List<IPnFrameData>)deviceInterface.SyncDomain.SyncDomainBusinessLogic.GetFramesOfController(deviceInterface);
            }

            if (frames == null)
            {
                return null;
            }

            FillOutputBlocks(interfaceSubmodule, pdirSubframeData, frames);
            // The byte array is produced only when at least one subframe block was added.
            return pdirSubframeData.NumberOfSubframeBlocks > 0 ? pdirSubframeData.ToByteArray : null;
        }

        /// <summary>
        /// Adds one subframe block per DFP frame, copying the frame ID, the watchdog and restart
        /// factors and the CRC, and listing every subframe's position and length. DFPMode holds the
        /// ID of the subframe that belongs to this interface, or 0 if none does. DFPType is 0 for
        /// direction 0 and 1 otherwise.
        /// </summary>
        private static void FillOutputBlocks(Interface interfaceSubmodule, PdirSubframeData pdirSubframeData, List<IPnFrameData> frames)
        {
            foreach (IPnFrameData frame in frames)
            {
                // only DFP frames are written
                IPnDfpFrameData dfpFrameData = frame as IPnDfpFrameData;
                if (dfpFrameData == null)
                {
                    continue;
                }

                SubframeBlock subframeBlock = new SubframeBlock();
                subframeBlock.FrameID = (int)dfpFrameData.FrameID;

                SfiocrProperties sfProperties = subframeBlock.Properties;

                sfProperties.DistributedWatchDogFactor = (int)dfpFrameData.DistributedWdFactor;
                sfProperties.RestartFactorForDistributedWD = (int)dfpFrameData.DistributedRestartFactor;

                IPnSubframeData subframeOfInterface = Utility.GetSubframeOfInterface(interfaceSubmodule, dfpFrameData);
                sfProperties.DFPMode = subframeOfInterface == null ? 0 : subframeOfInterface.SubframeId;
                sfProperties.DFPRedundantPathLayout = dfpFrameData.DfpRedundantPathLayout ? 1 : 0;
                sfProperties.DFPType = dfpFrameData.FrameDirection == 0 ? 0 : 1;

                sfProperties.SFCRC16 = Convert.ToInt32(dfpFrameData.SfCrc16, CultureInfo.InvariantCulture);

                IList<IPnSubframeData> loopSubframes = dfpFrameData.Subframes.Values;
                // For direction 1 the subframes are listed from the highest ID down, matching the
                // reverse order GetSubframeOffset uses for that direction. Other directions keep
                // ascending ID order.
                if (dfpFrameData.FrameDirection == 1)
                {
                    loopSubframes = new List<IPnSubframeData>();
                    for (int i = dfpFrameData.Subframes.Values.Count - 1; i >= 0; i--)
                    {
                        loopSubframes.Add(dfpFrameData.Subframes.Values[i]);
                    }
                }

                foreach (IPnSubframeData subframe in loopSubframes)
                {
                    SubframeData data = new SubframeData
                    {
                        Position = subframe.SubframeId,
                        DataLength = subframe.SubframeLength
                    };
                    subframeBlock.AddSubframeData(data);
                }

                pdirSubframeData.AddSubframeBlock(subframeBlock);
            }
        }

        /// <summary>
        /// Returns the port MRP adjust block when HasPDPortMrpDataAdjust accepts the port, else an
        /// empty array with returnValueOk false. In V11 mode the multiple-MRP variant produces the
        /// block and may reset returnValueOk. The classic block holds only version 256 and the
        /// domain UUID shared with the interface blocks.
        /// </summary>
        internal static byte[] GetPDPortMrpDataAdjust(Port portSubmodule, out bool returnValueOk)
        {
            Interface interfaceSubmodule = NavigationUtilities.GetInterfaceOfPort(portSubmodule);

            returnValueOk = HasPDPortMrpDataAdjust(portSubmodule, interfaceSubmodule);
            if (returnValueOk)
            {
                bool mrpBlocksV11 = MultipleMrpUtilities.IsMrpBlocksV11(interfaceSubmodule);
                if (mrpBlocksV11)
                {
                    // use the multiple MRP variant of the block
                    return MultipleMrpConfigUtility.GetPDPortMrpDataAdjust(portSubmodule, out returnValueOk);
                }

                // Write the PROFINET Interface Port Data Adjust PDIR Data
                PDPortMrpDataAdjustStruct pdInterfacePortMrpData = new PDPortMrpDataAdjustStruct();

                // read the standard version.
                pdInterfacePortMrpData.ParaBlockVersion = (int)RecordBlockVersion.Version256;

                // Write MRP Domain UUID
                pdInterfacePortMrpData.MrpDomainUUID = MultipleMrpConfigUtility.GenerateMrpUuid(interfaceSubmodule);
                return pdInterfacePortMrpData.ToByteArray;
            }
            else
            {
                // empty, no MRP support
                return new byte[0];
            }
        }

        /// <summary>
        /// True only for a port of an MRP-capable interface that takes part in a ring. With a
        /// nonzero interface role, where a missing role counts as 2, the port must be a default
        /// ring port or support ring configuration. It must also appear in the list returned by the
        /// interface's GetSelectedRingPorts method. With role 0, multiple MRP instances must be
        /// active, and the port's instance must be positive and have a nonzero role.
        /// </summary>
        internal static bool HasPDPortMrpDataAdjust(Port portSubmodule, Interface interfaceSubmodule)
        {
            bool returnValueOk = false;
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

            if (interfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnMrpSupported, attributeAccessCode, false))
            {
                if (interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnMrpRole, attributeAccessCode.GetNew(), 2) != 0)
                {
                    // Either property makes the port a candidate. The selected ring port list
                    // below decides.
                    if (portSubmodule.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnMrpIsDefaultRingPort, attributeAccessCode, false) ||
                                            portSubmodule.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnMrpSupportsRingConfig, attributeAccessCode, false))
                    {
                        // The method call returns its result through the Arguments dictionary
                        // under the key SelectedRingPorts. A null list rejects the port.
                        Basics.IMethodData methodData = new MethodData { Name = "GetSelectedRingPorts" };
                        interfaceSubmodule.BaseActions.CallMethod(methodData);
                        List<Port> selectedRingPorts = (List<Port>)methodData.Arguments["SelectedRingPorts"];

                        if (selectedRingPorts != null && selectedRingPorts.Contains(portSubmodule))
                        {
                            returnValueOk = true;
                        }
                    }
                }
                else if (MultipleMrpUtilities.IsMultipleInstancesActive(interfaceSubmodule))
                {
                    // need to know if this port is part of any instance
                    int portInstance = MultipleMrpUtilities.GetInstanceOfPort(portSubmodule);
                    if (portInstance > 0 && MultipleMrpUtilities.GetMultipleRole(interfaceSubmodule, portInstance) != 0)
                    {
                        returnValueOk = true;
                    }
                }
            }

            return returnValueOk;
        }

        /// <summary>
        /// Builds a name of the form port-NNN, optionally followed by -MMMMM, -DDDDD and .station,
        /// for partnerPort. NNN is its 3-digit port number, which defaults to 1. MMMMM is the
        /// 5-digit position of its parent if that parent is a Module. DDDDD is the 5-digit device
        /// position if IsModularScalance holds for the device and the port sits directly on the
        /// interface. The station is the partner's name of station, added after a dot when not
        /// empty. Example: port 2 on a module at position 4 with station dev1 gives
        /// port-002-00004.dev1.
        /// </summary>
        internal static string GetPortName(Port port, Port partnerPort)
        {
            StringBuilder stringBuilder = new StringBuilder("port-");
            int value = partnerPort.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnPortNumber, new AttributeAccessCode(), 1);
            stringBuilder.Append(value.ToString("000", CultureInfo.InvariantCulture));
            if (partnerPort.ParentObject is Module)
            {
                int value2 = partnerPort.ParentObject.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PositionNumber, new AttributeAccessCode(), 0);
                stringBuilder.Append("-");
                stringBuilder.Append(value2.ToString("00000", CultureInfo.InvariantCulture));
            }
            PclObject parentObject = partnerPort.GetDevice();
            if (IsModularScalance(parentObject) && partnerPort.ParentObject is Interface)
            {
                int value2 = parentObject.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PositionNumber, new AttributeAccessCode(), 0);
                stringBuilder.Append("-");
                stringBuilder.Append(value2.ToString("00000", CultureInfo.InvariantCulture));
            }
            Interface interfaceOfPort = partnerPort.GetInterface();
            string value3;
            // The local port goes to the tailoring check, while the name is read from the
            // partner's interface.
            GetPnNameOfStationWithAddressTailorCheck(port, interfaceOfPort, out value3);
            if (!string.IsNullOrEmpty(value3))
            {
                stringBuilder.Append(".");
                stringBuilder.Append(value3);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns Rt for an interface that is not synchronized as an IO device. A synchronized
        /// device must have frame data, or PNFunctionsException is thrown. Its first frame then
        /// decides: class 3 maps to enum value 2, and anything else to value 1.
        /// </summary>
        internal static PnRtClass GetRtClassfromFrameDataList(Interface interfaceSubmodule)
        {
            if (!IsSynchronized(interfaceSubmodule, PnInterfaceType.IODevice))
            {
                return PnRtClass.Rt;
            }

            List<IPnFrameData> allFrames = NavigationUtilities.GetPnFrameDataListOfIODevice(interfaceSubmodule.PnIOD);
            if (allFrames == null || allFrames.Count <= 0)
            {
                throw new PNFunctionsException("Could not found any PnFrameData objects aggregated on the device interface submodule.");
            }
            return (PnRtClass)(allFrames[0].FrameClass == (long)PnIoFrameClass.Class3Frame ? 2 : 1);
        }

        /// <summary>
        /// Assembles the PDIR data record for an interface whose highest sync class is IrtTop. It
        /// combines global data, frame data and begin/end data, in that order, behind the slot and
        /// subslot numbers. ok is false and null is returned when the interface is not IrtTop, has
        /// no sync domain or logic, or the planner produced no frames. Advanced mode raises the
        /// global data version from 257 to 258 and the frame data version from 256 to 257. It is
        /// set by a non-None forwarding mode or by support for the Advanced startup mode.
        /// </summary>
        internal static byte[] GetConfig2002Pdev1ABlockDs802C(Interface ieInterface, out bool ok)
        {
            ok = IsControllerIrtTop(ieInterface);
            if (!ok)
            {
                return null;
            }

            SyncDomain syncDomain = ieInterface.SyncDomain;
            if (syncDomain == null)
            {
                Debug.Fail("SyncDomain of the interface cannot be found");
                ok = false;
                return null;
            }

            if (syncDomain.SyncDomainBusinessLogic == null)
            {
                Debug.Fail("SyncDomainBL cannot be loaded");
                ok = false;
                return null;
            }
            // The frame list is used without a null check. An empty list ends with ok false before
            // any record part is built.
            List<IPnPlannerOutputFrame> allFrames = (List<IPnPlannerOutputFrame>)syncDomain.SyncDomainBusinessLogic.GetConfig2008FrameBlocks(ieInterface);
            if (allFrames.Count == 0)
            {
                ok = false;
                return null;
            }
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
            Enumerated junctionResult = ieInterface.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PnIrtForwardingMode, attributeAccessCode, null);
            // Here any forwarding mode other than None counts, whereas GeneratePdirFrameData looks
            // only for Relative.
            PnIrtForwardingMode forwardingMode = attributeAccessCode.IsOkay ? (PnIrtForwardingMode)junctionResult.DefaultValue : PnIrtForwardingMode.None;
            bool relativeDelayMode = forwardingMode != PnIrtForwardingMode.None;
            bool isAdvanced = relativeDelayMode;

            if (!isAdvanced)
            {
                List<PnIrtArStartupMode> supportedStartupModes = Utility.GetSupportedIrtArStartupModes(ieInterface);
                isAdvanced = supportedStartupModes.Contains(PnIrtArStartupMode.Advanced);
            }

            int version2008PdirRecordDataPDirGlobData = isAdvanced
                ? (int)RecordBlockVersion.Version258
                : (int)RecordBlockVersion.Version257;

            // Each of the three parts is appended below only when its generator returned a value.
            PdIrGlobalData pDirGlobalData = GeneratePdirGlobalData(ieInterface, version2008PdirRecordDataPDirGlobData);

            int version2008PdirRecordDataPDirFrameData = isAdvanced
                ? (int)RecordBlockVersion.Version257
                : (int)RecordBlockVersion.Version256;

            ParameterDSStruct pDirFrameData = GeneratePdirFrameData(ieInterface, version2008PdirRecordDataPDirFrameData);
            PdIrBeginEndData pDirBeginEndData = GeneratePdirBeginEndData(ieInterface);

            PdIrData pDirData = new PdIrData();

            var deviceHead = ieInterface.GetDevice();
            Debug.Assert(deviceHead != null, "Head module of the interface cannot be retrieved.");
            // The head's position number is the default slot. A readable CpuRtSlotNumber attribute
            // replaces it with whatever value that attribute holds.
            pDirData.SlotNumber = deviceHead == null ? 0 : deviceHead.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PositionNumber, attributeAccessCode.GetNew(), 0);

            if (deviceHead != null)
            {
                // if attribute "CpuRtSlotNumber" not exist or value is 0, PositionNumber is used instead, this is the same like the "old" behaviour
                int cpuRtSlotNumber =
                    deviceHead.AttributeAccess.GetAnyAttribute<int>(
                        "CpuRtSlotNumber", attributeAccessCode.GetNew(), 0);

                if (attributeAccessCode.IsOkay)
                {
                    pDirData.SlotNumber = cpuRtSlotNumber;
                }
            }
            pDirData.SubSlotNumber = ieInterface.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnSubslotNumber, attributeAccessCode.GetNew(), 0);

            if (pDirGlobalData != null)
            {
                pDirData.AddRecordData(pDirGlobalData.ToByteArray);
            }
            if (pDirFrameData != null)
            {
                pDirData.AddRecordData(pDirFrameData.ToByteArray);
            }
            if (pDirBeginEndData != null)
            {
                pDirData.AddRecordData(pDirBeginEndData.ToByteArray);
            }
            return pDirData.ToByteArray;
        }

        /// <summary>
        /// Returns the network component diagnosis check block only when the interface supports
        /// that diagnosis. The three drop budgets are fixed constants, not model values. ok reports
        /// whether a block was produced.
        /// </summary>
        internal static byte[] GetConfig2002Pdev1ABlockDs8070(Interface ieInterface, out bool ok)
        {
            string attributeName = AttributeNames.PnNetworkComponentDiagnosisSupported;
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
            ok = ieInterface.AttributeAccess.GetAnyAttribute<bool>(attributeName, attributeAccessCode, false);
            if (!ok)
            {
                return null;
            }

            PdncDataCheckStruct pDncDataCheck = new PdncDataCheckStruct();
            pDncDataCheck.MaintenanceRequiredDropBudget = 0x80000003;
            pDncDataCheck.MaintenanceDemandedDropBudget = 0x8000000A;
            pDncDataCheck.ErrorDropBudget = 0x00000000;
            return pDncDataCheck.ToByteArray;
        }

        /// <summary>
        /// Returns -1 when the port's interface or its container cannot be found. The container's
        /// slot number is the default. For PROFINET device interfaces, the port's media module
        /// position overrides it, reading -1 if that attribute is missing. Without a media module,
        /// the container's PnIoSlotNumberForDecentralPDevDatasets attribute is used, falling back
        /// to the container slot.
        /// </summary>
        internal static int GetSlotNumberOfPort(Port portSubmodule)
        {
            var interfaceSubmodule = NavigationUtilities.GetInterfaceOfPort(portSubmodule);
            if (interfaceSubmodule == null)
            {
                Debug.Fail("Interfacesubmodule can not be reached from Port:" + portSubmodule);
                return -1;
            }

            var container = NavigationUtilities.GetContainer(interfaceSubmodule);
            if (container == null)
            {
                Debug.Fail("Container can not be reached from Interfacesubmodule:" + interfaceSubmodule);
                return -1;
            }

            // Slotnumber kann auch pro Device sein ( z.B. Scalance M ) bzw pro Mediamodul fuer die PortUID bei
            // der Generierung der PortInterfaceMrpDatenAnpassen-Block in Log-Datei
            var slotNumber = Utility.GetSlotNumber(container);
            if (Utility.IsProfinetDeviceInterfaceSubmodule(interfaceSubmodule))
            {
                var mediaModule = PnNavigationUtility.GetMediaModuleOfPort(portSubmodule);
                if (mediaModule != null)
                {
                    slotNumber = mediaModule.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PositionNumber,
                        new AttributeAccessCode(),
                        -1);
                }
                else
                {
                    slotNumber = container.AttributeAccess.GetAnyAttribute<int>("PnIoSlotNumberForDecentralPDevDatasets",
                        new AttributeAccessCode(),
                        slotNumber);
                }
            }

            return slotNumber;
        }

        /// <summary>
        /// Finds the smallest and largest planner frame IDs of the interface. Start begins at 65535
        /// and end at 0, so without a sync domain, logic or frames the result is start 65535 and
        /// end 0. Example: IDs 256 and 128 give start 128 and end 256. A null interface throws
        /// ArgumentNullException.
        /// </summary>
        internal static void GetStartEndOfReqFrameIDsList(Interface interfaceSubmodule,
            out int startOfReqFrameID,
            out int endOfReqFrameID)
        {
            if (interfaceSubmodule == null)
            {
                throw new ArgumentNullException(nameof(interfaceSubmodule));
            }

            startOfReqFrameID = ushort.MaxValue;
            endOfReqFrameID = 0;

            SyncDomain syncDomain = interfaceSubmodule.SyncDomain;
            if (syncDomain == null)
            {
                return;
            }
            SyncDomainBusinessLogic syncDomainBusinessLogic = syncDomain.SyncDomainBusinessLogic;
            if (syncDomainBusinessLogic == null)
            {
                return;
            }
            List<IPnPlannerOutputFrame> mbsOutputFrames = (List<IPnPlannerOutputFrame>)syncDomainBusinessLogic.GetConfig2008FrameBlocks(interfaceSubmodule);
            foreach(IPnPlannerOutputFrame mbsFrame in mbsOutputFrames)
            {
                if (mbsFrame.FrameID < startOfReqFrameID)
                {
                    startOfReqFrameID = mbsFrame.FrameID;
                }
                if (mbsFrame.FrameID > endOfReqFrameID)
                {
                    endOfReqFrameID = mbsFrame.FrameID;
                }
            }
        }

        /// <summary>
        /// Parses each entry of the object's supported sync protocols list into the enum, skipping
        /// entries whose text does not parse. An unset attribute gives an empty list. Numeric text
        /// parses to the member with that value.
        /// </summary>
        internal static List<PnIrtSupportedSyncProtocols> GetSuppSyncProtocols(PclObject pclObj)
        {
            List<PnIrtSupportedSyncProtocols> ret = new List<PnIrtSupportedSyncProtocols>();
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

            Enumerated junctionResult = pclObj.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PnIrtSupportedSyncProtocols, attributeAccessCode, null);
            if (attributeAccessCode.IsOkay)
            {
                foreach (object enumName in junctionResult.List)
                {
                    PnIrtSupportedSyncProtocols currentProtocol;
                    if (Enum.TryParse(enumName.ToString(), out currentProtocol))
                    {
                        ret.Add(currentProtocol);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads a big-endian 16-bit value at offset. It swaps the two bytes before BitConverter,
        /// which decodes in host order. On a little-endian host, bytes 0x12, 0x34 give 0x1234.
        /// offset + 1 must lie inside the array.
        /// </summary>
        internal static ushort GetSwappedUInt16(byte[] value, int offset)
        {
            byte[] tempArray = new byte[2];
            tempArray[0] = value[offset + 1];
            tempArray[1] = value[offset];
            return BitConverter.ToUInt16(tempArray, 0);
        }

        /// <summary>
        /// True if the object has at least one whole-byte address, meaning a bit offset of 0 or
        /// less, whose IO type equals Input, Output or Diagnosis exactly. Bit-level sub addresses
        /// are ignored. A null object, or one with no addresses, gives false.
        /// </summary>
        internal static bool HasModuleInOutOrDiagAddress(PclObject addressee)
        {
            if (addressee == null)
            {
                return false;
            }

            foreach (var dataAddress in addressee.DataAddresses)
            {
                var bitOffset = dataAddress.GetBitOffset(0);
                if (bitOffset > 0)
                {
                    // skip sub addresses
                    continue;
                }

                var ioType = dataAddress.IoType;
                if (ioType == IoTypes.Output)
                {
                    return true;
                }
                if (ioType == IoTypes.Input)
                {
                    return true;
                }
                if (ioType == IoTypes.Diagnosis)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The sync domain boundary sub-block is needed only when all of these hold: the interface
        /// has more than one port, this port is active, the supported sync protocols attribute
        /// exists and includes RTSync, and the interface's supported frame classes include class 2.
        /// </summary>
        internal static bool IsAdjustDomainBoundaryToGenerate(Port portModule)
        {
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

            Interface interfaceSubmodule = NavigationUtilities.GetInterfaceOfPort(portModule);
            int numberOfPortsInInterface = interfaceSubmodule.GetPorts().Count;
            bool portDeactivated = portModule.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnPortDeactivated, attributeAccessCode.GetNew(), false);
            bool portHasFrameClass2 = false;
            Boolean isRtSync;
            AttributeAccessCode attributeAccessCode2 = new AttributeAccessCode();

            // Only the read status of this attribute matters here. Its value is parsed again by
            // GetSuppSyncProtocols below.
            interfaceSubmodule.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PnIrtSupportedSyncProtocols, attributeAccessCode2, null);
            isRtSync = attributeAccessCode2.IsOkay;
            attributeAccessCode2.Reset();

            Enumerated supportedFrameClasses = interfaceSubmodule.AttributeAccess.GetAnyAttribute<Enumerated>("PnIoSuppFrameClass", attributeAccessCode2, null);

            if (attributeAccessCode2.IsOkay)
            {
                foreach (object enumName in supportedFrameClasses.List)
                {
                    PnIoFrameClass frameClass;
                    if (Enum.TryParse<PnIoFrameClass>(enumName.ToString(), out frameClass) &&
                        frameClass == PnIoFrameClass.Class2Frame)
                    {
                        portHasFrameClass2 = true;
                        break;
                    }
                }
            }

            List<PnIrtSupportedSyncProtocols> tempSyncProtocols = GetSuppSyncProtocols(interfaceSubmodule);
            Boolean protocolRTSync = tempSyncProtocols.Contains(PnIrtSupportedSyncProtocols.RTSync);

            Boolean doGenerate = numberOfPortsInInterface > 1 && !portDeactivated;
            doGenerate &= isRtSync && portHasFrameClass2 && protocolRTSync;
            return doGenerate;
        }

        /// <summary>
        /// A fixed MAU type is written only when all of these hold: the duplex attribute is
        /// readable and not 8, the auto-negotiation attribute is false, and the port is active. A
        /// missing auto-negotiation attribute reads as true, so the result is then false.
        /// </summary>
        internal static bool IsAdjustMauTypeSubBlockToGenerate(Port portSubmodule)
        {
            if (portSubmodule == null)
            {
                throw new ArgumentNullException(nameof(portSubmodule));
            }

            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

            uint portEthernetMediumDuplex = portSubmodule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnEthernetMediumDuplex, attributeAccessCode, 0);
            bool tempIsAdjustMauTypeSubBlockToGenerate = attributeAccessCode.IsOkay && (portEthernetMediumDuplex != 8);
            bool isPortAutoNegotiationEnabled = !portSubmodule.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnPortAutoNegotiation, attributeAccessCode.GetNew(), true);
            bool isPortDeactivated = portSubmodule.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnPortDeactivated, attributeAccessCode.GetNew(), false);
            bool returnValue = tempIsAdjustMauTypeSubBlockToGenerate && isPortAutoNegotiationEnabled && !isPortDeactivated;
            return (returnValue);
        }

        // Determines if in connection with port enabled PnInterface LinkStateDiagnosis, portState and PDPortData Check need to be generated.
        // With this methode 4 variables are determined. PortDisabled could also be controlled with PnLinkStateDiagnosis.Evaluation of MauType and PeerPorts would not 
        // be possible, though.
        private static bool IsCheckMauTypeSubBlockToBeGenerated(Port portSubmodule, bool isPdev11, out uint portEthernetMediumDuplex)
        {
            // portEthernetMediumDuplex is always set for the caller, which writes it into
            // pdPortData.MauType. The decision depends on whether PnCheckMAUTypeRecordSupported is
            // readable. If it is, the block needs a readable duplex value other than 8, link state
            // diagnosis on, and that attribute true. If it is not, a readable duplex other than 8
            // with link state diagnosis suffices. For a PDEV 1.1 interface, the check-peers
            // condition alone also suffices.
            AttributeAccessCode pnLinkStateDiagnosisCode = new AttributeAccessCode();
            AttributeAccessCode ethernetMediumDuplexCode = new AttributeAccessCode();

            // This parameter determines if the device supports deactivating ports 
            // always true if PortDeactivationIsSupported = false
            // true also if PortDeactivationIsSupported not set (null) but OptionHandling-Flag "Port deactivation" is selected
            bool portDeactivationSupported = portSubmodule.AttributeAccess.GetAnyAttribute<Boolean>(
                "PnCheckMAUTypeRecordSupported", pnLinkStateDiagnosisCode, false);
            bool isPortDeactivatable =
                PortUtility.GetPortDeactivationCapability(portSubmodule);

            bool linkStateDiagnosis = portSubmodule.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnLinkStateDiagnosis,
                new AttributeAccessCode(), false);

            bool checkMauTypeSubBlockToBeGenerated = false;

            portEthernetMediumDuplex = portSubmodule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnEthernetMediumDuplex, ethernetMediumDuplexCode, 0);

            if (ethernetMediumDuplexCode.IsOkay
                && portEthernetMediumDuplex != 8)
            {
                checkMauTypeSubBlockToBeGenerated = true;
            }

            // we need to block the only connection between a PN device and a PN Control. In that case
            // the other PN device connected to PN Device with the LDC block blocked is generating the 
            // block instead.
            if (pnLinkStateDiagnosisCode.IsOkay)
            {
                if (checkMauTypeSubBlockToBeGenerated && linkStateDiagnosis &&
                   (portDeactivationSupported || !pnLinkStateDiagnosisCode.IsOkay && isPortDeactivatable))
                {
                    return true;
                }
            }
            else
            {
                if (checkMauTypeSubBlockToBeGenerated && linkStateDiagnosis
                    || isPdev11 && IsCheckPeersSubBlockToGenerate(portSubmodule))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Requires exactly one active partner port and a line length supported between the two
        /// ports. Then either a nonzero signal delay or a readable line delay selection of 1
        /// enables the block.
        /// </summary>
        private static bool IsCheckLineDelaySubBlockToGenerate(Port portModule)
        {
            IList<Port> connectedPorts = portModule.GetPartnerPorts();

            //def check Line Delay Sub Block
            if (connectedPorts != null && connectedPorts.Count == 1 && !PortUtility.IsPortDeactivated(connectedPorts[0]))
            {
                if (PortUtility.LineLengthSupportedBetweenPorts(portModule, connectedPorts[0]))
                {
                    // if signal delay has a value > 0
                    if (portModule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtSignalDelayTime, new AttributeAccessCode(), 0) != 0)
                    {
                        return true;
                    }

                    AttributeAccessCode code = new AttributeAccessCode();
                    // if line delay selection is calculated 
                    uint tempLineDelaySelection = portModule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtLineDelaySelection, code, 0);
                    if (code.IsOkay && tempLineDelaySelection == 1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Without exactly one active partner, the block is wanted only when programmable peers are
        /// enabled, and CreateCheckPeersBlock answers that case with a placeholder. With one
        /// partner, both this port's interface and the partner's must be PDEV interfaces. In
        /// addition, the partner's node must leave PnPnNoSViaOtherPath unset or false, or the local
        /// interface must have address tailoring or programmable peers enabled.
        /// </summary>
        private static bool IsCheckPeersSubBlockToGenerate(Port portModule)
        {
            List<Port> connectedPorts = portModule.GetPartnerPorts();

            bool isProgrammablePeerEnabled = MachineTailor.MachineTailorUtility.IsProgrammablePeerEnabled(portModule);

            if (!(connectedPorts != null && connectedPorts.Count == 1 && !PortUtility.IsPortDeactivated(connectedPorts[0])))
            {
                // there are connected ports or these ports are deactivated
                // but for programmable peer there we need to generate the block
                if (isProgrammablePeerEnabled)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            Interface ownInterface = NavigationUtilities.GetInterfaceOfPort(portModule);
            if (!Utility.IsPdevInterface(ownInterface))
            {
                return false;
            }

            Interface connectedInterface = NavigationUtilities.GetInterfaceOfPort(connectedPorts[0]);
            PclObject node = connectedInterface.Node;

            bool pnNoSupportedOtherPath = false;
            if (node != null)
            {
                pnNoSupportedOtherPath = node.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnPnNoSViaOtherPath, new AttributeAccessCode(), false);
            }
            bool addressTailoringEnabled = AddressTailorUtility.IsAddressTailoringEnabledforInterface(ownInterface);

            return Utility.IsPdevInterface(connectedInterface)
                  && (!pnNoSupportedOtherPath || addressTailoringEnabled || isProgrammablePeerEnabled);
        }

        /// <summary>
        /// Reads the highest sync class as a number and compares it with IrtTop. A missing
        /// attribute reads as 0.
        /// </summary>
        internal static bool IsControllerIrtTop(Interface interfaceSubmodule)
        {
            PnRtClass controllerRtClass = (PnRtClass)(int)interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtHighestSyncClass, new AttributeAccessCode(), 0);

            return controllerRtClass == PnRtClass.IrtTop;
        }

        /// <summary>
        /// A port counts only when the fiber-optic attribute is readable; its value is ignored.
        /// Such a port is active when it has no readable deactivation attribute or when that
        /// attribute is false.
        /// </summary>
        internal static bool IsFoPortActivated(Port portModule)
        {
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

            //only a port with a fiberoptic Module
            portModule.AttributeAccess.GetAnyAttribute<Int64>(AttributeNames.PnFiberOptic, attributeAccessCode, 0);
            if (attributeAccessCode.IsOkay)
            {
                AttributeAccessCode attributeAccessCode2 = new AttributeAccessCode();
                Boolean portDeactivated = portModule.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnPortDeactivated, attributeAccessCode2, false);

                if (!attributeAccessCode2.IsOkay)
                {
                    //the device supports or supports not the port deactivation:
                    return true;
                }

                if (!portDeactivated)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests the lowest bit of the capability mask. A null object or a missing attribute gives
        /// false.
        /// </summary>
        internal static bool IsModularScalance(PclObject headModule)
        {
            if (headModule != null)
            {
                // bit 1 = modular Device capability
                if ((headModule.AttributeAccess.GetAnyAttribute<UInt64>("ScalanceDeviceCapabilities", new AttributeAccessCode(), 0) & 0x0001) == 0x0001)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only interfaces whose container is a CentralDevice qualify. Others return false without
        /// reading the model attribute.
        /// </summary>
        private static bool IsPdev11(PclObject pnInterface)
        {
            PclObject devinc = NavigationUtilities.GetContainer(pnInterface);
            if (devinc != null && devinc is CentralDevice)
            {
                AttributeAccessCode attrAccode = new AttributeAccessCode();
                uint selectedPeMode = pnInterface.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnPdevSupportedModel,
                    attrAccode, 0);

                // The attribute has to exist, and its model value has to be in 0..3.
                return attrAccode.IsOkay && selectedPeMode <= 3;
            }

            return false;
        }

        /// <summary>
        /// The adjust record is needed if any one of these holds: the port is deactivated, a fixed
        /// MAU type applies, a sync domain boundary is set and qualifies, a DCP or PTP boundary is
        /// nonzero, or the preamble length flag is set. The preamble flag defaults to false, so a
        /// missing attribute does not trigger the record.
        /// </summary>
        internal static bool IsPDPortDataAdjustToGenerate(Port portModule)
        {
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

            bool portDeactivated = portModule.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnPortDeactivated, attributeAccessCode.GetNew(), false);

            bool isAdjustMauTypeSubBlockToGenerate = IsAdjustMauTypeSubBlockToGenerate(portModule);

            uint syncDomainBoundaryValue = portModule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnIrtPortSyncDomainBoundary, new AttributeAccessCode(), 0);
            bool doGenerateSyncDoBo = syncDomainBoundaryValue > 0 && IsAdjustDomainBoundaryToGenerate(portModule);

            uint dcpBoundaryValue = portModule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnDCPBoundary, new AttributeAccessCode(), 0);
            bool dcpBoundaryActive = dcpBoundaryValue != 0;

            uint ptpBoundaryValue = portModule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnPTPBoundary, new AttributeAccessCode(), 0);
            bool ptpBoundaryActive = ptpBoundaryValue != 0;

            bool preambleActive = true;
            preambleActive &= portModule.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnIrtGenerateAdjustPreambleLengthV14, attributeAccessCode.GetNew(), false);

            bool doGeneratePdPortDataAdjust = portDeactivated
                || isAdjustMauTypeSubBlockToGenerate
                || doGenerateSyncDoBo
                || ptpBoundaryActive
                || dcpBoundaryActive
                || preambleActive;

            if (doGeneratePdPortDataAdjust)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides whether a port needs the check record. As a side effect it ORs each needed
        /// sub-block flag into pdPortData and fills MauType, CableDelay and SyncMaster, which the
        /// Create*Block methods read later, so this call must come first. Flags are only added,
        /// never cleared, so a reused PDPortData instance keeps earlier flags. A deactivated port
        /// returns false without touching pdPortData.
        /// </summary>
        internal static bool IsPDPortDataCheckToGenerate(Port portModule, PnInterfaceType interfaceType, PDPortData pdPortData)
        {
            if (PortUtility.IsPortDeactivated(portModule))
            {
                return false;
            }

            if (IsCheckPeersSubBlockToGenerate(portModule))
            {
                pdPortData.SubBlockToGenerate |= PDSubBlocks.CheckPeersSubBlock;
            }

            if (IsCheckLineDelaySubBlockToGenerate(portModule))
            {
                pdPortData.SubBlockToGenerate |= PDSubBlocks.CheckLineDelaySubBlock;
            }

            AttributeAccessCode portDeactivatedCode = new AttributeAccessCode();
            AttributeAccessCode pnLinkStateDiagnosisCode = new AttributeAccessCode();
            bool linkStateDiagnosis = portModule.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnLinkStateDiagnosis,
                pnLinkStateDiagnosisCode, false);

            Interface interfaceSubmodule = NavigationUtilities.GetInterfaceOfPort(portModule);
            // portDeactivatedCode receives the read status of the supported frame classes.
            // CheckSyncDifference and the MAU type difference test below use that status.
            Enumerated supportedFrameClasses = interfaceSubmodule.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PnIoSuppFrameClass, portDeactivatedCode, null);

            uint portEthernetMediumDuplex;
            bool isPdev11 = IsPdev11(interfaceSubmodule);

            if (IsCheckMauTypeSubBlockToBeGenerated(portModule, isPdev11, out portEthernetMediumDuplex))
            {
                // PDEV 1.1 interfaces always get MAU type 0x10. Others get the port's duplex
                // attribute value.
                pdPortData.MauType = isPdev11 ? 0x10 : Convert.ToInt32(portEthernetMediumDuplex, CultureInfo.InvariantCulture);
                pdPortData.SubBlockToGenerate |= PDSubBlocks.CheckMauTypeSubBlock;
            }

            AttributeAccessCode linkStateDiagnosisCapabilityCode = new AttributeAccessCode();
            portModule.AttributeAccess.GetAnyAttribute<UInt32>(AttributeNames.PnLinkStateDiagnosisCapability, linkStateDiagnosisCapabilityCode, 0);

            // Link state checking needs a readable capability attribute plus link state diagnosis.
            // The capability value itself is not examined here.
            if (linkStateDiagnosisCapabilityCode.IsOkay && linkStateDiagnosis)
            {
                pdPortData.SubBlockToGenerate |= PDSubBlocks.CheckLinkStateSubBlock;
            }

            bool isFrameClass2Supported;
            bool endOfTopologyDiscovery;
            PclObject ioConnector;

            CheckSyncDifference(portModule, pdPortData, portDeactivatedCode.IsOkay, linkStateDiagnosis, interfaceSubmodule,
                supportedFrameClasses, out isFrameClass2Supported, out endOfTopologyDiscovery, out ioConnector);

            bool isPortDeactivatable = PortUtility.GetPortDeactivationCapability(portModule);

            bool checkMauTypeDifferenceSupported = portModule.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnCheckMAUTypeDifferenceSupported,
                new AttributeAccessCode(), true);
            // The MAU type difference check requires link state diagnosis and no PTP boundary.
            // Then, if the frame classes were readable, PnCheckMAUTypeDifferenceSupported decides,
            // reading true when missing. Otherwise the port's deactivation capability decides.
            if (linkStateDiagnosis && !endOfTopologyDiscovery && (portDeactivatedCode.IsOkay ? checkMauTypeDifferenceSupported : isPortDeactivatable))
            {
                pdPortData.SubBlockToGenerate |= PDSubBlocks.CheckMauTypeDiffSubBlock;
            }

            // LinkStateCheck can make the record required even when no sub-block flag was set.
            if (LinkStateCheck(portModule, ioConnector, linkStateDiagnosis, isPortDeactivatable, isFrameClass2Supported))
            {
                return true;
            }

            return pdPortData.SubBlockToGenerate > 0;
        }

        /// <summary>
        /// Both the power budget control attribute and the link state diagnosis attribute must be
        /// true. Missing ones count as false.
        /// </summary>
        internal static bool IsPDPortFoDataCheckToGenerate(Port portModule)
        {
            AttributeAccessCode code = new AttributeAccessCode();

            bool isPowerBudgetControlSupported = portModule.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnPowerBudgetControlSupported, code, false);
            code.Reset();
            bool isLinkStateDiagnosisSupported = portModule.AttributeAccess.GetAnyAttribute<Boolean>(AttributeNames.PnLinkStateDiagnosis, code, false);

            if (isPowerBudgetControlSupported && isLinkStateDiagnosisSupported)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An unsynchronized interface is never RTSync. A synchronized IO device needs RTSync among
        /// the protocols it shares with its controller. A synchronized controller needs it only in
        /// its own list.
        /// </summary>
        internal static bool IsRTSync(Interface interfaceSubmodule, PnInterfaceType interfaceType)
        {
            // Determine, if the interface is a profinetdevice or a profinetcontroller
            if (IsSynchronized(interfaceSubmodule, interfaceType))
            {
                if (interfaceType == PnInterfaceType.IODevice)
                {
                    //this is a device!!
                    //First: find out if this device  supports IrtFlex:
                    if (GetCommonSyncProtocols(interfaceSubmodule).Contains(PnIrtSupportedSyncProtocols.RTSync))
                    {
                        return true;
                    }
                }
                else
                {
                    if (GetSuppSyncProtocols(interfaceSubmodule).Contains(PnIrtSupportedSyncProtocols.RTSync))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the IO connector by role: the controller's PnIOC, or the device's IO device
        /// object. It then reports whether that connector's adjusted sync role is anything other
        /// than None. Other interface types and a missing connector give false.
        /// </summary>
        internal static bool IsSynchronized(Interface interfaceSubmodule, PnInterfaceType interfaceType)
        {
            PclObject ioConnector;
            if (interfaceType == PnInterfaceType.IOController)
            {
                ioConnector = interfaceSubmodule.PnIOC;
            }
            else if (interfaceType == PnInterfaceType.IODevice)
            {
                ioConnector = NavigationUtilities.GetIODevice(interfaceSubmodule, null);
            }
            else
            {
                return false;
            }

            if (ioConnector != null)
            {
                // this is the sync role in the LDF file, and is different from the PNIRTConfigHandler implementation.
                PnIrtSyncRole ioConnectorSyncRole = PnAttributeUtility.GetAdjustedSyncRole(ioConnector);
                if (ioConnectorSyncRole != PnIrtSyncRole.None)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For a PDEV interface, the result is true when no controller is found, and otherwise true
        /// only if the controller's PDEV supported model is nonzero. Non-PDEV interfaces give
        /// false. A null interface also gives false, because the second branch then fails its own
        /// null test.
        /// </summary>
        internal static bool PdevCheckForPDPortData(Interface interfaceSubmodule)
        {
            if (interfaceSubmodule != null)
            {
                if (!Utility.IsPdevInterface(interfaceSubmodule))
                {
                    return false;
                }

                Interface controllerInterfaceSubmodule = NavigationUtilities.GetControllerOfDevice(interfaceSubmodule);
                if (controllerInterfaceSubmodule == null)
                {
                    return true;
                }

                return controllerInterfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnPdevSupportedModel, new AttributeAccessCode(), 0) != 0;
            }
            else
            {
                return interfaceSubmodule != null && interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnPdevSupportedModel, new AttributeAccessCode(), 0) != 0;
            }
        }

        /// <summary>
        /// Returns the low 16 bits of val as two bytes, high byte first, on a little-endian host.
        /// Example: 0x1234 gives 0x12, 0x34. Debug builds assert that the upper 16 bits are zero;
        /// in release builds they are dropped.
        /// </summary>
        internal static byte[] SwapBytes(int val)
        {
            // the type of val is int, because of strange reasons.
            Debug.Assert((val & 0xFFFF0000) == 0);

            byte[] tempByte = BitConverter.GetBytes(val);
            byte[] tempByteByteSwapped = new byte[2];

            tempByteByteSwapped[0] = tempByte[1];
            tempByteByteSwapped[1] = tempByte[0];

            return tempByteByteSwapped;
        }

        //=========================== private methodes ==========================

        /// <summary>
        /// Check Sync Difference
        /// </summary>
        /// <param name="portModule">portModule object</param>
        /// <param name="pdPortData">pdPortData object</param>
        /// <param name="isOkay">Flag to know the Port deactivation information in ports device is available or not</param>
        /// <param name="linkStateDiagnosis">this is OHD option</param>
        /// <param name="interfaceSubmodule">interface</param>
        /// <param name="suppFrameClasses">frame class</param>
        /// <param name="isFrameClass2Supported">Frame Class 2 support flag</param>
        /// <param name="endOfTopologyDiscovery">PTP boundary value; when this is != 0, it means we should not use it for topology discovery</param>
        /// <param name="ioConnector">The device interface object</param>
        private static void CheckSyncDifference(Port portModule, PDPortData pdPortData, bool isOkay, bool linkStateDiagnosis,
            Interface interfaceSubmodule, Enumerated suppFrameClasses, out bool isFrameClass2Supported, out bool endOfTopologyDiscovery,
            out PclObject ioConnector)
        {
            // FrameClass 2 is the only one that supports the SyncMechanism
            isFrameClass2Supported = suppFrameClasses != null && suppFrameClasses.List != null && suppFrameClasses.List.Any(suppFrameClass => Convert.ToInt32(suppFrameClass, CultureInfo.InvariantCulture) == (int)PnIoFrameClass.Class2Frame);

            // A nonzero PTP boundary ends topology discovery at this port. That suppresses cable
            // delay and sync master here, and the caller uses it to skip the MAU type difference
            // check.
            endOfTopologyDiscovery = portModule.AttributeAccess.GetAnyAttribute<UInt32>(AttributeNames.PnPTPBoundary, new AttributeAccessCode(), 0) != 0;

            ioConnector = NavigationUtilities.GetIOConnector(interfaceSubmodule);

            // Nothing is flagged when the interface has no supported frame classes. Otherwise
            // there are two cases. Class 2 frames without sync protocol value 3 flag the block
            // only for an IrtTop device with a synchronized connector, leaving CableDelay and
            // SyncMaster untouched. All other combinations compute the two values and flag the
            // block when either one is 1.
            if (suppFrameClasses != null && suppFrameClasses.List != null && suppFrameClasses.List.Count > 0)
            {
                Enumerated junctionResult = interfaceSubmodule.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PnIrtSupportedSyncProtocols, new AttributeAccessCode(), null);
                bool isRTClass3Supported = junctionResult != null && junctionResult.List != null &&
                    junctionResult.List.Count > 0 &&
                    junctionResult.List.Any(supportedSyncProtocol => Convert.ToInt32(supportedSyncProtocol, CultureInfo.InvariantCulture) == 3);

                if (isFrameClass2Supported && !isRTClass3Supported)
                {
                    if (Utility.IsIrtTopDevice(interfaceSubmodule) && IsSyncronized(ioConnector))
                    {
                        pdPortData.SubBlockToGenerate |= PDSubBlocks.CheckSyncDiffSubBlock;
                    }
                }
                else
                {
                    //determine Cable Delay Block Values
                    int portCableDelay = 0;

                    // Cable delay becomes 1 only when topology discovery is not ended, link state
                    // diagnosis is on and protocol value 3 is supported. Under the same outer
                    // condition, class 2 support with readable frame classes and a nonempty
                    // supported sync role list flags the block on its own.
                    if (!endOfTopologyDiscovery && linkStateDiagnosis)
                    {
                        if (isFrameClass2Supported && isOkay)
                        {
                            Enumerated roleSupportedEnum = interfaceSubmodule.AttributeAccess.GetAnyAttribute<Enumerated>(AttributeNames.PnIrtSyncRoleSupp,
                              new AttributeAccessCode(), null);
                            if (roleSupportedEnum != null && roleSupportedEnum.List != null && roleSupportedEnum.List.Count > 0)
                            {
                                pdPortData.SubBlockToGenerate |= PDSubBlocks.CheckSyncDiffSubBlock;
                            }
                        }
                        portCableDelay = isRTClass3Supported ? 1 : portCableDelay;
                    }

                    // Sync master is 1 when the connector is synchronized and no PTP boundary is
                    // set. Example: synchronized, no boundary, diagnosis off gives cable delay 0
                    // and sync master 1, and the block is flagged.
                    int portSyncMaster = !IsSyncronized(ioConnector) || endOfTopologyDiscovery ? 0 : 1;

                    if (portCableDelay == 1 || portSyncMaster == 1)
                    {
                        pdPortData.CableDelay = portCableDelay;
                        pdPortData.SyncMaster = portSyncMaster;
                        pdPortData.SubBlockToGenerate |= PDSubBlocks.CheckSyncDiffSubBlock;
                    }
                }
            }
        }

        /// <summary>
        /// If the peers-block is needed but there is no partnerport (and maybe no device), we must insert an empty peers-block.
        /// Otherwise the DCP-enabled switch (or maybe other devices) are not able to parse the block correctly.
        /// </summary>
        /// <returns></returns>
        private static byte[] GenerateEmptyCheckPeersBlock()
        {
            // One peer entry made of two zero length bytes, one for the port ID and one for the
            // station name. The ASCII bytes of the empty strings add nothing. Padding then follows
            // the same 4-byte rule as the populated block.
            CheckPeersSubBlockStruct peersSubBlock = new CheckPeersSubBlockStruct { NumberOfPeerPorts = 1 };

            List<byte> peersContentList = new List<byte>();
            const byte tempLengthOfPortId = 0;
            peersContentList.Add(tempLengthOfPortId);
            peersContentList.AddRange(Encoding.ASCII.GetBytes(string.Empty));
            const byte tempLengthOfStationName = 0;
            peersContentList.Add(tempLengthOfStationName);
            peersContentList.AddRange(Encoding.ASCII.GetBytes(string.Empty));

            peersSubBlock.AddSubblock(peersContentList.ToArray());

            int alignmentPadding = BufferManager.Alignment(peersSubBlock.ParaBlockLength, 4);
            if (alignmentPadding != 0)
            {
                byte[] paddingBytes = new byte[alignmentPadding];
                peersSubBlock.AddSubblock(paddingBytes);
            }

            return peersSubBlock.ToByteArray;
        }

        /// <summary>
        /// All six begin/end times are zero. GeneratePdirBeginEndData appends this as the dummy
        /// slot, and GetPdirBeginEndAssignments uses it when the planner returns no list.
        /// </summary>
        private static PdIrBeginEndAssignment GetEmptyBeginEndAssignment()
        {
            PdIrBeginEndAssignment assignment = new PdIrBeginEndAssignment();
            assignment.RX_RedPeriodBegin = 0;
            assignment.RX_OrangePeriodBegin = 0;
            assignment.RX_RedOrangePeriodEnd = 0;

            assignment.TX_RedPeriodBegin = 0;
            assignment.TX_OrangePeriodBegin = 0;
            assignment.TX_RedOrangePeriodEnd = 0;

            return assignment;
        }

        /// <summary>
        /// The RX and TX phases are 0, and every reserved and orange field holds assignmentIndex,
        /// so the placeholder points at the begin/end assignment with that index.
        /// </summary>
        private static PdIrPhaseAssignment GetEmptyPhaseAssignment(int assignmentIndex)
        {
            PdIrPhaseAssignment phaseAssignmentEmpty = new PdIrPhaseAssignment();
            phaseAssignmentEmpty.RX_Phase = 0;
            phaseAssignmentEmpty.RX_ReservedEnd = assignmentIndex;
            phaseAssignmentEmpty.RX_OrangeBegin = assignmentIndex;
            phaseAssignmentEmpty.RX_ReservedBegin = assignmentIndex;

            phaseAssignmentEmpty.TX_Phase = 0;
            phaseAssignmentEmpty.TX_ReservedEnd = assignmentIndex;
            phaseAssignmentEmpty.TX_OrangeBegin = assignmentIndex;
            phaseAssignmentEmpty.TX_ReservedBegin = assignmentIndex;
            return phaseAssignmentEmpty;
        }

        /// <summary>
        /// Turns the planner's 32-character hex fingerprint into 16 bytes in reverse pair order.
        /// Byte 0 comes from the last two characters and byte 15 from the first two, each pair
        /// parsed as base 16. Example: a fingerprint ending in 7F gives 0x7F as byte 0. A null or
        /// wrong-length fingerprint leaves the array zero-filled. Null is returned only when there
        /// is no sync domain or no logic.
        /// </summary>
        private static byte[] GetIRDataIDOfInterface(Interface interfaceSubmodule)
        {
            SyncDomain syncDomain = interfaceSubmodule.SyncDomain;
            if (syncDomain == null)
            {
                return null;
            }

            SyncDomainBusinessLogic syncDomainBusinessLogic = syncDomain.SyncDomainBusinessLogic;
            if (syncDomainBusinessLogic == null)
            {
                return null;
            }
            byte[] irDataId = new byte[16];

            string pnPlannerOutputFingerprint = syncDomainBusinessLogic.PNPlannerResults.PnPlannerOutputFingerprint;
            Debug.Assert(pnPlannerOutputFingerprint == null || pnPlannerOutputFingerprint.Length == 32, "IRDataId should be 32 bytes long");

            if (pnPlannerOutputFingerprint != null && pnPlannerOutputFingerprint.Length == 32)
            {
                //reverse the string and turn it into bytearray
                for (int i = 0; i < 16; i++)
                {
                    if (pnPlannerOutputFingerprint.Length >= i * 2)
                        irDataId[i] = Convert.ToByte(pnPlannerOutputFingerprint.Substring(30 - (i * 2), 2), 16);
                }
            }
            return irDataId;
        }

        /// <summary>
        /// Group 0 covers fewer than 8 ports, and from 8 ports on further groups are added.
        /// Examples: 4 ports give 1, 8 ports give (1 / 8) + 2 = 2, and 15 ports give (8 / 8) + 2 =
        /// 3. SplitPortsToTxPortGroups relies on this count being large enough for the highest port
        /// number.
        /// </summary>
        private static int GetNumberOfTxPortGroups(Interface interfaceSubmodule)
        {
            const int maximumPortsGroup0 = 8;
            const int maximumPortsPerGroup = 8;

            int totalPorts = interfaceSubmodule.GetPorts().Count;
            return totalPorts < maximumPortsGroup0 ? 1 : ((totalPorts - maximumPortsGroup0 + 1) / maximumPortsPerGroup) + 2;
        }

        /// <summary>
        /// Copies the planner's begin/end assignments for this port number into record structs. No
        /// sync domain or logic gives an empty list. A null planner list gives one zero-filled
        /// assignment, so the port still has an entry.
        /// </summary>
        private static List<PdIrBeginEndAssignment> GetPdirBeginEndAssignments(Interface interfaceSubmodule, Port port)
        {
            List<PdIrBeginEndAssignment> assignmentsData = new List<PdIrBeginEndAssignment>();
            int portNr = port.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnPortNumber, new AttributeAccessCode(), 0);
            SyncDomain syncDomain = interfaceSubmodule.SyncDomain;
            if (syncDomain == null)
            {
                return assignmentsData;
            }

            SyncDomainBusinessLogic syncDomainBusinessLogic = syncDomain.SyncDomainBusinessLogic;
            if (syncDomainBusinessLogic == null)
            {
                return assignmentsData;
            }

            List<IPnPlannerOutputBeginEndAssignment> beginEndAssigns = (List<IPnPlannerOutputBeginEndAssignment>)syncDomainBusinessLogic.GetConfig2008BeginEndAssignmentBlocks(interfaceSubmodule, portNr);
            if (beginEndAssigns != null)
            {
                foreach (IPnPlannerOutputBeginEndAssignment beginEndAssign in beginEndAssigns)
                {
                    PdIrBeginEndAssignment assignment = new PdIrBeginEndAssignment();
                    assignment.RX_RedPeriodBegin = beginEndAssign.RX_RedPeriodBegin;
                    assignment.RX_OrangePeriodBegin = beginEndAssign.RX_OrangePeriodBegin;
                    assignment.RX_RedOrangePeriodEnd = beginEndAssign.RX_RedOrangePeriodEnd;

                    assignment.TX_RedPeriodBegin = beginEndAssign.TX_RedPeriodBegin;
                    assignment.TX_OrangePeriodBegin = beginEndAssign.TX_OrangePeriodBegin;
                    assignment.TX_RedOrangePeriodEnd = beginEndAssign.TX_RedOrangePeriodEnd;

                    assignmentsData.Add(assignment);
                }
            }
            else
            {
                assignmentsData.Add(GetEmptyBeginEndAssignment());
            }

            return assignmentsData;
        }

        /// <summary>
        /// Converts each planner frame of the interface into a frame data sub-block and splits its
        /// transmit ports into port groups. Returns null when there is no sync domain, no logic or
        /// no frame. In relative time mode, a frame is kept only if it has no receive port or is
        /// local.
        /// </summary>
        private static List<PdIrFrameDataMain> GetPdirFrameDataMain(Interface interfaceSubmodule, bool relativeTimeMode)
        {
            SyncDomain syncDomain = interfaceSubmodule.SyncDomain;
            if (syncDomain == null)
            {
                return null;
            }

            SyncDomainBusinessLogic syncDomainBusinessLogic = syncDomain.SyncDomainBusinessLogic;
            if (syncDomainBusinessLogic == null)
            {
                return null;
            }

            List<IPnPlannerOutputFrame> allFrames = (List<IPnPlannerOutputFrame>)syncDomainBusinessLogic.GetConfig2008FrameBlocks(interfaceSubmodule);
            // The planner list is used without a null check. An empty list yields null rather than
            // an empty list.
            if (allFrames.Count == 0)
            {
                return null;
            }

            const int mediaRedundancyWatchdog = 0;// not supported / used at the moment
            List<PdIrFrameDataMain> allFramesData = new List<PdIrFrameDataMain>();
            int numberOfTxPortGroups = GetNumberOfTxPortGroups(interfaceSubmodule);

            foreach (IPnPlannerOutputFrame frame in allFrames)
            {
                if (relativeTimeMode && frame.RxPort != 0 && frame.Local != 1)
                {
                    // in real-time mode, get all.
                    // for the relative mode: if the frame is a sync frame we need this too.
                    continue;
                }

                PdIrFrameDataMain frameData = new PdIrFrameDataMain();
                frameData.FrameSendOffset = frame.FrameSendOffset;
                frameData.DataLength = frame.Length;
                frameData.ReductionRatio = frame.ReductionRatio;
                frameData.Phase = frame.Phase;
                // Frame ID 160 is written as 128, and every other ID is copied unchanged.
                frameData.FrameID = frame.FrameID == 160 ? 128 : frame.FrameID; //should be 128 and not 160! 
                frameData.EtherType = frame.EtherType;
                frameData.RxPort = frame.RxPort;
                frameData.SyncFrame = frame.SyncFrame;
                //We do not support any red frame monitoring machine at the moment:
                if (frame.FrameID >= 0x0700 &&
                    frame.FrameID <= 0x0FFF &&
                    frame.Local == 1)
                {
                    frameData.MediaRedundancyWatchdog = mediaRedundancyWatchdog;
                }
                else
                {
                    frameData.MediaRedundancyWatchdog = 0;
                }
                frameData.MeaningFrameSendOffset = frame.MeaningFrameSendOffset;

                frameData.NumTxPortGroups = numberOfTxPortGroups;
                // The group count is per interface, so every frame gets the same number of groups
                // even if some stay empty. Only group 0 carries the frame's Local flag.
                List<List<int>> txPortGroups = SplitPortsToTxPortGroups(frame.Ports, numberOfTxPortGroups);
                for (int i = 0; i < txPortGroups.Count; i++)
                {
                    PdIrFrameTxPortGroups txPortGroup = new PdIrFrameTxPortGroups();
                    txPortGroup.SetPorts(txPortGroups[i]);
                    if (i == 0)
                    {
                        txPortGroup.Local = frame.Local;
                    }

                    frameData.AddPortData(txPortGroup);
                }

                allFramesData.Add(frameData);
            }

            return allFramesData;
        }

        /// <summary>
        /// Produces one phase entry for each phase from 1 to MaxReductionRatio for the port.
        /// Planner assignments are sorted by phase and looked up by binary search. A missing phase
        /// gets a placeholder pointing at dummyAssignmentIndex and sets dummyAssignmentNeeded; a
        /// real entry whose RX or TX reserved end equals that index also sets it. Example: ratio 4
        /// with planner phases 1 and 3 gives real, placeholder, real, placeholder. A null planner
        /// list gives one placeholder with index 0 and no dummy request.
        /// </summary>
        private static List<PdIrPhaseAssignment> GetPdirPhaseAssignments(Interface interfaceSubmodule, Port port, out bool dummyAssignmentNeeded, int dummyAssignmentIndex)
        {
            dummyAssignmentNeeded = false;
            List<PdIrPhaseAssignment> phaseAssignmentsData = new List<PdIrPhaseAssignment>();
            SyncDomain syncDomain = interfaceSubmodule.SyncDomain;
            if (syncDomain == null)
            {
                return phaseAssignmentsData;
            }

            if (syncDomain.SyncDomainBusinessLogic == null)
            {
                return phaseAssignmentsData;
            }

            int portNr = port.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnPortNumber, new AttributeAccessCode(), 0);
            List<IPnPlannerOutputPhaseAssignment> phaseAssignmentsUnordered = (List<IPnPlannerOutputPhaseAssignment>)syncDomain.SyncDomainBusinessLogic.GetConfig2008PhaseAssignmentBlocks(interfaceSubmodule, portNr);

            if (phaseAssignmentsUnordered == null)
            {
                phaseAssignmentsData.Add(GetEmptyPhaseAssignment(0));
                return phaseAssignmentsData;
            }

            // Sorting is needed so that BinarySearch on the phase list works, and so that the
            // phase list and the sorted assignments share indices.
            phaseAssignmentsUnordered.Sort(delegate (IPnPlannerOutputPhaseAssignment assignment1, IPnPlannerOutputPhaseAssignment assignment2)
                {
                    return assignment1.Phase.CompareTo(assignment2.Phase);
                });

            List<int> phases = new List<int>(phaseAssignmentsUnordered.Count);
            foreach (IPnPlannerOutputPhaseAssignment phaseAssignment in phaseAssignmentsUnordered)
            {
                phases.Add(phaseAssignment.Phase);
            }

            for (int i = 1; i <= syncDomain.SyncDomainBusinessLogic.PNPlannerResults.MaxReductionRatio; i++)
            {
                // A negative result means the phase is absent. With duplicate phases, any one
                // matching position may be returned.
                int pos = phases.BinarySearch(i);
                if (pos < 0)
                {
                    //no phase assignment for this reduction ratio
                    dummyAssignmentNeeded = true;
                    phaseAssignmentsData.Add(GetEmptyPhaseAssignment(dummyAssignmentIndex));
                }
                else
                {
                    IPnPlannerOutputPhaseAssignment tempOutputPhaseAssignment = phaseAssignmentsUnordered[pos];
                    PdIrPhaseAssignment phaseAssignment = new PdIrPhaseAssignment();
                    // The phase fields are written as 0, whatever the planner phase is.
                    phaseAssignment.RX_Phase = 0;
                    phaseAssignment.RX_ReservedEnd = tempOutputPhaseAssignment.RX_ReservedEnd;
                    phaseAssignment.RX_OrangeBegin = tempOutputPhaseAssignment.RX_OrangeBegin;
                    phaseAssignment.RX_ReservedBegin = tempOutputPhaseAssignment.RX_ReservedBegin;
                    phaseAssignment.TX_Phase = 0;
                    phaseAssignment.TX_ReservedEnd = tempOutputPhaseAssignment.TX_ReservedEnd;
                    phaseAssignment.TX_OrangeBegin = tempOutputPhaseAssignment.TX_OrangeBegin;
                    phaseAssignment.TX_ReservedBegin = tempOutputPhaseAssignment.TX_ReservedBegin;
                    phaseAssignmentsData.Add(phaseAssignment);
                    if (phaseAssignment.RX_ReservedEnd == dummyAssignmentIndex || phaseAssignment.TX_ReservedEnd == dummyAssignmentIndex)
                    {
                        dummyAssignmentNeeded = true;
                    }
                }
            }

            return phaseAssignmentsData;
        }

        /// <summary>
        /// Builds port-NNN from the partner's port number, truncated to a byte before formatting,
        /// so 300 becomes 044. If the port's grandparent is a DecentralDevice that
        /// IsModularScalance accepts, a 5-digit position follows. It is the container module's
        /// position, or the device's position when the container is an interface. A null port gives
        /// an empty string.
        /// </summary>
        private static String GetPeerPortID(Port connectedPortModule)
        {
            if (connectedPortModule == null)
            {
                return string.Empty;
            }
            StringBuilder portIdBuilder = new StringBuilder("port-");
            int portIdModule = 0;
            byte portNumber = (byte)connectedPortModule.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PnPortNumber, new AttributeAccessCode(), 1);
            portIdBuilder.Append(portNumber.ToString("000", CultureInfo.InvariantCulture));

            DecentralDevice deviceObject = connectedPortModule.ParentObject.ParentObject as DecentralDevice;

            //test if Device is a scalance X or a modular scalance
            if (IsModularScalance(deviceObject))
            {
                PclObject moduleObject = NavigationUtilities.GetContainer(connectedPortModule);
                if (moduleObject == null)
                {
                    // Without a container, the ID ends after the port number.
                    return portIdBuilder.ToString();
                }
                //if medie Module
                if (moduleObject is Module)
                {
                    portIdModule = moduleObject.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PositionNumber, new AttributeAccessCode(), 00);
                }//it is an Interface submodule
                else if (moduleObject is Interface && deviceObject != null)
                {
                    portIdModule = deviceObject.AttributeAccess.GetAnyAttribute<int>(AttributeNames.PositionNumber, new AttributeAccessCode(), 00);
                }

                portIdBuilder.Append("-");
                portIdBuilder.Append(portIdModule.ToString("00000", CultureInfo.InvariantCulture));
            }

            return portIdBuilder.ToString();
        }

        /// <summary>
        /// The name of station comes from the partner's node, unless
        /// PartnerPortBlocksAddressTailorLogic reports that the partner-port block must be
        /// tailored; in that case it stays empty.
        /// </summary>
        private static void GetPnNameOfStationWithAddressTailorCheck(Port port, Interface connectedInterfaceSubmodule, out string nameOfStation)
        {
            nameOfStation = string.Empty;
            PartnerPortBlocksAddressTailorLogic addressTailor = new PartnerPortBlocksAddressTailorLogic(port, connectedInterfaceSubmodule);
            //Are data for the assignment chain present? If yes, then take the name of station from tailor, otherwise from the model.
            if (!addressTailor.HasToTailorPartnerPortBlock())
            {
                nameOfStation = connectedInterfaceSubmodule.Node.AttributeAccess.GetAnyAttribute<String>(
                   AttributeNames.PnNameOfStation, new AttributeAccessCode(), String.Empty);
            }
        }

        /// <summary>
        /// Convenience overload that discards the role.
        /// </summary>
        internal static bool HasPDInterfaceMrpDataAdjust(Interface interfaceSubmodule)
        {
            PnMrpRole pnMrpRole = PnMrpRole.NotInRing;
            return HasPDInterfaceMrpDataAdjust(interfaceSubmodule, ref pnMrpRole);
        }

        /// <summary>
        /// True when MRP is supported and the role attribute is readable. The role is written to
        /// pnMrpRole only when MRP is supported; otherwise the caller's value stays.
        /// </summary>
        private static bool HasPDInterfaceMrpDataAdjust(Interface interfaceSubmodule, ref PnMrpRole pnMrpRole)
        {
            bool returnValueOk = false;
            AttributeAccessCode attributeAccessCode = new AttributeAccessCode();
            if (interfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnMrpSupported, attributeAccessCode, false))
            {
                pnMrpRole = (PnMrpRole)(int)interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnMrpRole, attributeAccessCode.GetNew(), 0);

                if (attributeAccessCode.IsOkay)
                {
                    returnValueOk = true;
                }
            }
            return returnValueOk;
        }

        internal static bool HasPDInterfaceMrpDataCheck(Interface interfaceSubmodule)
        {
            PnMrpRole pnMrpRole = PnMrpRole.NotInRing;
            bool mrpDiagnosis = false;
            return HasPDInterfaceMrpDataCheck(interfaceSubmodule, ref pnMrpRole, ref mrpDiagnosis);
        }

        /// <summary>
        /// Requires everything HasPDInterfaceMrpDataAdjust requires, plus a readable MRP diagnosis
        /// attribute, whose value is returned through mrpDiagnosis.
        /// </summary>
        private static bool HasPDInterfaceMrpDataCheck(Interface interfaceSubmodule, ref PnMrpRole pnMrpRole, ref bool mrpDiagnosis)
        {
            bool hasMrpDataCheck = HasPDInterfaceMrpDataAdjust(interfaceSubmodule, ref pnMrpRole);

            if (hasMrpDataCheck)
            {
                AttributeAccessCode attributeAccessCode = new AttributeAccessCode();

                mrpDiagnosis = interfaceSubmodule.AttributeAccess.GetAnyAttribute<bool>(AttributeNames.PnMrpDiagnosis, attributeAccessCode, false);

                if (!attributeAccessCode.IsOkay)
                {
                    hasMrpDataCheck = false;
                }
            }
            return hasMrpDataCheck;
        }

        /// <summary>
        /// True for any adjusted sync role other than None.
        /// </summary>
        private static bool IsSyncronized(PclObject ioConnector)
        {
            // this sync role preferes the value in the LDF file, ant not that one found in the PNIRTConfigHandler class
            // because this allows manual configurations using ldf files when they are bad formated.
            PnIrtSyncRole ioConnectorSyncRole = PnAttributeUtility.GetAdjustedSyncRole(ioConnector);
            if (ioConnectorSyncRole != PnIrtSyncRole.None)
            {
                return true;
            }

            return false;
        }

        // Determines if LinkStateCheck SubBlock needs to be generated.
        // This is required for Link State Diagnostics and certain conditions:
        // If Port Deactivation is supported, LinkStateBlock must be generated if LinkStateDiagnosis is active.
        // If Port Deactivation is not supported, s IsPortDisabledBlock should be generated. False is generated if no value is set. If PortDeactivated is false,
        // LinkStateBlock will be generated automatically without LinkStateSubBlock.
        // Also being a Pdev11 in MRP forces to check those parameters.
        private static bool LinkStateCheck(Port portModule, PclObject ioConnector, bool linkStateDiagnosis, bool isPortDeactivationSupported, bool isFrameClass2Supported)
        {
            // Evaluated in order. Diagnosis off gives false. Deactivation capability gives true. A
            // connector with class 2 support and a readable PnIrtSyncRole gives true. Otherwise a
            // nonzero link state diagnosis capability decides.
            if (!linkStateDiagnosis)
            {
                return false;
            }
            if (isPortDeactivationSupported)
            {
                return true;
            }
            if (ioConnector != null & isFrameClass2Supported)
            {
                AttributeAccessCode code = new AttributeAccessCode();
                ioConnector.AttributeAccess.GetAnyAttribute<byte>(AttributeNames.PnIrtSyncRole, code, 0);

                // the only frameclass that supports sync is frameclass 2, so the sync code should only be true if this is the case
                if (code.IsOkay)
                {
                    return true;
                }
            }
            uint linkStateDiagnosis2 = portModule.AttributeAccess.GetAnyAttribute<uint>(AttributeNames.PnLinkStateDiagnosisCapability, new AttributeAccessCode(), 0);
            return linkStateDiagnosis2 != 0;
        }

        /// <summary>
        /// Places port numbers below 8 in group 0 and all others in group ((port - 7) / 8) + 1.
        /// Examples: port 8 goes to group 1, port 14 to group 1, and port 15 to group 2. The group
        /// count must exceed every computed index. Debug builds assert this, and indexing past the
        /// list throws in any build.
        /// </summary>
        private static List<List<int>> SplitPortsToTxPortGroups(IList<int> ports, int numberOfTxPortGroups)
        {
            const int maximumPortsPerGroup = 8;

            List<List<int>> txPorts = new List<List<int>>();
            for (int i = 0; i < numberOfTxPortGroups; i++)
            {
                List<int> subPorts = new List<int>();
                txPorts.Add(subPorts);
            }

            foreach (int port in ports)
            {
                if (port < maximumPortsPerGroup)
                {
                    txPorts[0].Add(port);
                }
                else
                {
                    int tmp = ((port - maximumPortsPerGroup + 1) / maximumPortsPerGroup) + 1;

                    Debug.Assert(numberOfTxPortGroups > tmp);
                    txPorts[tmp].Add(port);
                }
            }

            return txPorts;
        }

        #region AddressLogic
        /// <summary>
        /// Returns the object's whole-byte addresses (bit offset 0), sorted by the order that
        /// sortingChecker picks from the object's IO type and the requested order. APDU sorts by
        /// start address, then input before output. IO puts inputs first and OI puts outputs first.
        /// Any other order keeps the collection's order. List.Sort is not stable, so addresses that
        /// compare equal may change their relative order.
        /// </summary>
        private static List<DataAddress> GetAddressObjectsSorted(PclObject module, SortOrder sortOrder, Func<IoTypes, SortOrder, SortOrder> sortingChecker)
        {
            var sortedData = new List<DataAddress>();

            var io = (IoTypes)module.AttributeAccess.GetAnyAttribute<int>(AttributeNames.IoType, new AttributeAccessCode(), 0);
            // An IO type of 0 on an interface or port is mapped to None before the checker sees
            // it.
            if (io == 0 && (module is Interface || module is Port))
            {
                io = IoTypes.None;
            }

            if (module.DataAddresses.Count == 0)
            {
                return sortedData;
            }

            sortedData.AddRange(module.DataAddresses.Where(item => item.GetBitOffset(0) == 0));
            switch (sortingChecker(io, sortOrder))
            {
                case SortOrder.APDU:
                    sortedData.Sort((a, b) => ApduComparer(a, b, SortDirection.Ascending));
                    break;
                case SortOrder.IO:
                    // default case
                    sortedData.Sort((a, b) => IoComparer(a, b, SortDirection.Ascending));
                    break;
                case SortOrder.OI:
                    sortedData.Sort((a, b) => IoComparer(a, b, SortDirection.Descending));
                    break;
                default:
                    break;
            }

            return sortedData;
        }

        /// <summary>
        /// With Ascending, a higher start address sorts later. Example: A at 10 and B at 4 give 1
        /// with Ascending, so B comes first; Descending reverses this. Equal addresses fall back to
        /// IoComparer. Null arguments compare as equal.
        /// </summary>
        private static int ApduComparer(DataAddress objA, DataAddress objB, SortDirection direction)
        {
            if (objA == null)
            {
                return 0;
            }

            if (objB == null)
            {
                return 0;
            }

            if (objA == objB)
            {
                return 0; // no need to compare
            }

            int offsetA = objA.StartAddress; // 0 .. 0xFFFE, 0xFFFF
            int offsetB = objB.StartAddress;

            if (offsetA != offsetB)
            {
                return offsetA > offsetB ? (int)direction : -1 * (int)direction;
            }

            return IoComparer(objA, objB, direction);
        }

        /// <summary>
        /// Input comes before Output for Ascending, and the order is reversed for Descending. Every
        /// other pair, including equal types, compares as 0, and debug builds assert on equal
        /// types.
        /// </summary>
        private static int IoComparer(DataAddress objA, DataAddress objB, SortDirection direction)
        {
            if (objA == null)
            {
                return 0;
            }

            if (objB == null)
            {
                return 0;
            }

            if (objA == objB)
            {
                return 0; // no need to compare
            }

            IoTypes typeA = objA.IoType;
            IoTypes typeB = objB.IoType;

            if (typeA == IoTypes.Input && typeB == IoTypes.Output)
            {
                return -1 * (int)direction;
            }
            if (typeA == IoTypes.Output && typeB == IoTypes.Input)
            {
                return (int)direction;
            }

            Debug.Assert(typeA != typeB, "Invalid IoTypes");

            return 0;
        }

        /// <summary>
        /// Uses the requested order unchanged.
        /// </summary>
        internal static List<DataAddress> GetAddressObjectsSorted(PclObject module, SortOrder sortOrder)
        {
            return GetAddressObjectsSorted(module, sortOrder, (IoTypes io, SortOrder order) =>
            {
                return order;
            }
            );
        }

        /// <summary>
        /// APDU order is forced for an object whose IO type has both the Input and the Output bits.
        /// Otherwise the requested order applies.
        /// </summary>
        internal static List<DataAddress> GetAddressObjectsSortedSharedDevice(PclObject module, SortOrder sortOrder)
        {
            return GetAddressObjectsSorted(module, sortOrder, (IoTypes io, SortOrder order) =>
            {
                if (((io & IoTypes.Input) == IoTypes.Input) && ((io & IoTypes.Output) == IoTypes.Output))
                {
                    return SortOrder.APDU;
                }

                return order;
            }
            );
        }
        #endregion
        #endregion Utilities

        #region Fields

        /// <summary>
        /// Mutable carrier that IsPDPortDataCheckToGenerate fills and the Create*Block methods
        /// read. Because it is a class, one instance is shared by reference between them.
        /// </summary>
        internal class PDPortData
        {
            public int CableDelay { get; set; }
            public int MauType { get; set; }
            /// <summary>
            /// Built up with OR. Each Create*Block method returns an empty array unless its bit is
            /// present.
            /// </summary>
            public PDSubBlocks SubBlockToGenerate { get; set; }
            public int SyncMaster { get; set; }
        }

        /// <summary>
        /// Flags showing the check subblocks that should be generated
        /// </summary>
        [Flags]
        public enum PDSubBlocks
        {
            /// <summary>
            /// Each flag has its own bit, so any combination fits in SubBlockToGenerate.
            /// </summary>
            CheckPeersSubBlock = 1 << 0,
            CheckLineDelaySubBlock = 1 << 1,
            CheckMauTypeSubBlock = 1 << 2,
            CheckLinkStateSubBlock = 1 << 3,
            CheckSyncDiffSubBlock = 1 << 4,
            CheckMauTypeDiffSubBlock = 1 << 5
        }

        /// <summary>
        /// The values act as multipliers on comparer results: Ascending keeps the sign and
        /// Descending flips it.
        /// </summary>
        private enum SortDirection
        {
            Ascending = 1,
            Descending = -1
        }

        #endregion
    }
}
