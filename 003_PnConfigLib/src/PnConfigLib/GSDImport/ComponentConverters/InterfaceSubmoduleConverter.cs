/*
 * Builds a PnConfigLib InterfaceCatalog from the interface-related parts of a GSD device
 * description: the device access point, its interface submodule (which may be null) and the device
 * object. Convert first prepares subslot bookkeeping. It then creates the catalog, stores the file
 * name and runs a fixed sequence of Add and Convert helpers, each reading GSD values and writing
 * named attributes, often as Enumerated lists with a chosen default. Most interface-specific
 * helpers are gated by IsPdevActive or IsIrtCluster, which both need a submodule whose
 * parameterization is allowed. Business-logic decorator types are registered last, and the
 * submodule's parameter records are attached to the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GSDI = PnConfigLib.Gsd.Interpreter.Common;
using PCLObj = PnConfigLib.DataModel.PCLCatalogObjects;
using PNBL = PnConfigLib.HWCNBL;
using HWCNBLConstants = PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.GSDImport.Helper;

namespace PnConfigLib.GSDImport.ComponentConverters
{
    /// <summary>
    /// One instance wraps one access point and interface pair. m_Interface is shared state written
    /// by every helper, so the helpers can only run inside Convert after the catalog has been
    /// created. Calling Convert again replaces both the subslot helper and the catalog.
    /// </summary>
    internal sealed class InterfaceSubmoduleConverter
    {
        #region private fields

        // IpConfig modes are created as a bitmap because the combinations here can vary from the combinatons in the internal enum
        // ip config DCP supported bit
        private const int s_IpConfigDcpSupported = 1;

        // ip config DHCP supported bit
        private const int s_IpConfigDhcpSupported = 2;

        // ip config local supported
        private const int s_IpConfigLocalSupported = 4;

        // ip config unknown supported
        private const int s_IpConfigUnknownSupported = 8;

        /// <summary>
        /// Recreated on every Convert call. It is filled either with system-defined submodules,
        /// subslots numbered 32768 and above, and subslot descriptions, or with just the dummy port
        /// subslot.
        /// </summary>
        private GSDImport.Helper.SubslotHelper m_SubslotHelper;
        /// <summary>
        /// Registered as the only system-defined subslot when the access point declares no
        /// system-defined port submodules.
        /// </summary>
        private const int DummyPortSubslot = 32769;

        /// <summary>
        /// Must be non-null, because most helpers read it without a check, for example
        /// AddressAssignment, MaxSupportedRecordSize and the ApplicationRelations used as timing
        /// fallback.
        /// </summary>
        private GSDI.DeviceAccessPoint m_DAP;
        /// <summary>
        /// Only its Info part is read, for the vendor and device ident numbers, which are cast to
        /// int before being stored.
        /// </summary>
        private GSDI.DeviceObject m_DeviceObject;

        /// <summary>
        /// Null until Convert creates it. Every Add helper writes into it, so none of them can run
        /// before that point.
        /// </summary>
        private PCLObj.InterfaceCatalog m_Interface;
        /// <summary>
        /// May be null. Helpers that touch it either check it directly or go through IsPdevActive
        /// or IsIrtCluster, both of which return false for null.
        /// </summary>
        private GSDI.InterfaceSubmodule m_InterfaceSubmoduleItem;
        /// <summary>
        /// Preferred default for all four reduction-ratio lists when the GSD list contains it;
        /// otherwise the list's last entry becomes the default.
        /// </summary>
        private const uint s_ReductionRatioDefault = 2;
        /// Sendclock is specified in ms. Optimized IO-Data exchange needs at least a complete byte. this means 8 bit or 32 time units.
        private const uint s_SendclockDefault = 32;
        /// <summary>
        /// Frame class preferred as the PnIoSuppFrameClass default whenever RT class 1 is among the
        /// supported classes.
        /// </summary>
        private const uint s_RtClassDefault = 1;
        #endregion

        #region private constants

        /// <summary>
        /// These strings are matched exactly and case-sensitively against MrSupportedRoles entries
        /// in AddPnMrpRoleAttribute; any other spelling is ignored.
        /// </summary>
        private const string s_MrpRoleClient = "Client";
        private const string s_MrpRoleManager = "Manager";
        private const string s_MrpRoleManagerAuto = "Manager (Auto)";

        /// <summary>
        /// Used for PnIoMaxRecordSupported when the access point reports a maximum record size of
        /// 0.
        /// </summary>
        private const int s_DefaultMaxRecordSize = 4068;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dap"></param>
        /// <param name="interfaceSubmodule"></param>
        /// <param name="gsdDeviceObject"></param>
        public InterfaceSubmoduleConverter(GSDI.DeviceAccessPoint dap, GSDI.InterfaceSubmodule interfaceSubmodule, GSDI.DeviceObject gsdDeviceObject)
        {
            // No argument is checked here. dap and gsdDeviceObject are dereferenced later without
            // guards, while interfaceSubmodule may legitimately be null.
            m_DAP = dap;
            m_InterfaceSubmoduleItem = interfaceSubmodule;
            m_DeviceObject = gsdDeviceObject;
        }

        /// <summary>
        /// the IRT capability of this catalog element relies on the
        /// interface submodule as well as on the SynchronisationFeatures.
        /// The interface submodule takes precedence.
        /// </summary>
        private bool IsIrtCluster
        {
            get
            {
                // Equivalent to IsPdevActive plus a synchronisation role above none. When true,
                // AddPnBasicInterfaceAttributes adds the IRT timing and DFP attributes and
                // InitDecorators adds the IRT business logic. Example: role Slave with
                // parameterization allowed gives true; the same role with parameterization
                // disallowed gives false.
                return (m_InterfaceSubmoduleItem != null) && !m_InterfaceSubmoduleItem.IsParameterizationDisallowed && (m_InterfaceSubmoduleItem.SupportedSynchronisationRole > GSDI.SynchronisationRoles.none);
            }
        }

        private GSDI.TimingProperties RtClass3TimingProperties
        {
            get
            {
                // Unlike TimingProperties, there is no fallback to the access point here. Without
                // interface-level application relations, the RT class 3 send clock and reduction
                // ratio attributes are skipped.
                GSDI.TimingProperties rtclass3TimingProperties = null;
                if (m_InterfaceSubmoduleItem != null)
                {
                    if (m_InterfaceSubmoduleItem.ApplicationRelations != null)
                    {
                        rtclass3TimingProperties = m_InterfaceSubmoduleItem.ApplicationRelations.RTClass3TimingProperties;
                    }
                }

                return rtclass3TimingProperties;
            }
        }

        private GSDI.TimingProperties TimingProperties
        {
            get
            {
                // Looked up afresh on every access, so a caller that reads it several times
                // repeats this lookup each time. Interface-level timing takes precedence; the
                // access point's timing is used only when the interface provides none.
                GSDI.TimingProperties userTimingProps = null;

                //to build TimingProperties on the fly
                if (m_InterfaceSubmoduleItem != null)
                {
                    if (m_InterfaceSubmoduleItem.ApplicationRelations != null)
                    {
                        userTimingProps = m_InterfaceSubmoduleItem.ApplicationRelations.TimingProperties;
                    }
                }

                //fallback to device level
                if (userTimingProps == null)
                {
                    if (m_DAP.ApplicationRelations != null)
                    {
                        userTimingProps = m_DAP.ApplicationRelations.TimingProperties;
                    }
                }

                return userTimingProps;
            }
        }

        /// <summary>
        /// convert the input from a GSD file to an device catalog item
        /// </summary>
        /// <returns>a converted PnDevCat PCNbl Module object</returns>
        public PCLObj.InterfaceCatalog Convert(string fileName)
        {
            // Subslot bookkeeping is rebuilt from scratch on each call, so repeated conversions do
            // not accumulate entries.
            m_SubslotHelper = new GSDImport.Helper.SubslotHelper();

            System.Collections.Generic.List<uint> helperList = new List<uint>();
            // Two paths: a device with system-defined port submodules has its real system subslots
            // collected, while any other device gets the single dummy port subslot 32769.
            if (m_DAP.HasSystemDefinedSubmodules(Gsd.Interpreter.SystemDefinedSubmoduleTypes.AnyPortSubmodule))
            {
                if (m_DAP.HasSystemDefinedSubmodules(Gsd.Interpreter.SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule))
                {
                    // Interface system-defined submodules are registered only on the port path,
                    // and only when the access point has such interface submodules.
                    Array systDefInterfaceSubmoduleArray = m_DAP.GetSystemDefinedSubmodules(Gsd.Interpreter.SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule);
                    foreach (GSDI.SystemDefinedSubmoduleObject systDefSubmoduleObject in systDefInterfaceSubmoduleArray)
                    {
                        m_SubslotHelper.AddSystemDefinedSubmodule(systDefSubmoduleObject);
                    }
                }

                Array physicalSubslots = m_DAP.PhysicalSubslots;
                if (physicalSubslots != null)
                {
                    foreach (uint subSlotNumber in physicalSubslots)
                    {
                        // Only subslot numbers of 32768 and above are treated as system-defined.
                        // For example, physical subslots {1, 32768, 32769} contribute 32768 and
                        // 32769.
                        if (subSlotNumber >= 32768)
                        {
                            helperList.Add(subSlotNumber);
                        }
                    }
                }

                m_SubslotHelper.SystemDefinedSubslots.AddRange(helperList);

                if (m_DAP.Subslots != null)
                {
                    // Every subslot description of the access point is registered, not only the
                    // system-defined ones.
                    foreach (GSDI.Subslot objSubSlot in m_DAP.Subslots)
                    {
                        m_SubslotHelper.AddSubslotDescription(objSubSlot);
                    }
                }
            }
            else
            {
                //dummy port
                helperList.Add(DummyPortSubslot);
                m_SubslotHelper.SystemDefinedSubslots.AddRange(helperList.ToArray());
            }

            if (m_Interface != null)
            {
                // collect supported RTClasses from the InterfaceSubmodule
                IList<uint> supportedRtClasses = GetSupportedRtClasses();
                foreach (uint rtClass in supportedRtClasses)
                {
                    if (rtClass == 3)
                    {
                        break;
                    }
                }
            }

            // The catalog must exist before any helper below runs, because each of them writes
            // through m_Interface.AttributeAccess.
            m_Interface = new PCLObj.InterfaceCatalog();
            // The file name must be stored before AddRequiredAttributes runs, because
            // AddPnAddMediaRedundancyProtSupportedAttribute reads GSDFileName back to decide the
            // schema version.
            m_Interface.AttributeAccess.AddAnyAttribute("GSDFileName", fileName);

            // fileName is passed on because the data-length attributes inspect its first ten
            // characters, so a name shorter than ten characters makes Substring throw.
            AddRequiredAttributes(fileName);
            AddSuppScf12Attribute();
            AddSuppScf3Attribute();
            AddSuppFrameClassAttribute();
            AddPnSupportedSyncProtocolsAttribute();
            AddPnIoSuppRr12Pow2Attribute();
            AddPnIoSuppRr12NonPow2Attribute();
            AddPnIoSuppRr3Pow2Attribute();
            AddPnIoSuppRr3NonPow2Attribute();
            AddPnIoArStartupModeAttribute();
            AddPnIrtArStartupModeAttribute();
            AddPnIrtForwardingModeAttribute();
            AddPnIrtPllWindowAttribute();
            AddPnIoMaxNumberOfArAttribute();
            AddMaxNumberOfCrAttributes();
            // ConvertMrp adds attributes only when the interface is parameterizable and reports
            // MRP support. InitDecorators separately adds the MRP decorator from the same
            // IsMrpSupported flag.
            ConvertMrp();
            AddPnIrtFragmentationTypeAttribute();

            // new business logic decorator was introduced to avoid several
            // if-statements in core business logic code
            InitDecorators();

            if (m_InterfaceSubmoduleItem != null)
            {
                // The submodule's parameter record data is assigned last. Without a submodule,
                // this property is not set by the converter.
                m_Interface.ParameterRecordDataList = m_InterfaceSubmoduleItem.ParameterRecordData;
            }

            return m_Interface;
        }


        #region basic attributes

        private void AddRequiredAttributes(string fileName)
        {
            // Basic attributes come first. The sync role, IO type, subslot number and subnet mask
            // helpers that follow each depend on the submodule being present.
            AddPnBasicInterfaceAttributes(fileName);

            AddPnIrtSyncRoleSuppAttribute();
            AddIoTypeAttribute();
            AddPnSubslotNumberAttribute();
            AddNodeIPSubnetMaskUnrestrictedAttribute();
        }

        private void AddPnIoIpConfigModeSupportedAttribute()
        {
            // Bits are OR-ed in as found: DCP=1, DHCP=2, LOCAL=4, unknown=8. Example:
            // AddressAssignment {"DCP","DHCP"} gives 1|2 = 3. With no list but extended assignment
            // supported, the result is 1|8 = 9; with neither, it is 1.
            long supportedModesBitmap = 0;
            Array addressAssignment = m_DAP.AddressAssignment;

            if (addressAssignment != null)
            {
                // Strings are matched exactly and case-sensitively, and unknown entries are
                // skipped. A list containing only unknown entries leaves the bitmap at 0, and the
                // attribute is then not added.
                foreach (string mode in addressAssignment)
                {
                    switch (mode)
                    {
                        case "DCP":
                            supportedModesBitmap = supportedModesBitmap | s_IpConfigDcpSupported;
                            break;
                        case "LOCAL":
                            supportedModesBitmap = supportedModesBitmap | s_IpConfigLocalSupported;
                            break;
                        case "DHCP":
                            supportedModesBitmap = supportedModesBitmap | s_IpConfigDhcpSupported;
                            break;
                    }
                }
            }
            // check if extended IP configuration modes are supported
            else if (m_DAP.IsExtendedAddressAssignmentSupported == true)
            {
                // see 6.4.3.1.2 IPConfigMode of the Profibus and Profinet over IP spec for Interpreter
                // supportedModesBitmap must not be zero, othewise ipconfig will stop to work due to invalid permissions
                supportedModesBitmap = supportedModesBitmap | s_IpConfigDcpSupported;
                supportedModesBitmap = supportedModesBitmap | s_IpConfigUnknownSupported;
            }
            else //no extended addressassignment specified
            {
                //only DCP is supported by default
                supportedModesBitmap = supportedModesBitmap | s_IpConfigDcpSupported;
            }

            if (supportedModesBitmap != 0)
            {
                // Only the low four bits can ever be set, so casting the long bitmap to int keeps
                // its value.
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoIpConfigModeSupported", (int)supportedModesBitmap);
            }
        }

        private void AddPnIoNumberOfSubmodulesAttribute()
        {
            // if not present, module count computes from submodule count
            if (m_DAP.NumberOfSubmodules != 0)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoNumberOfSubmodules", m_DAP.NumberOfSubmodules);
            }
        }
        private void AddDelayMeasurementSupportAttribute()
        {
            // IsPdevActive guarantees a non-null submodule before IsDelayMeasurementSupported is
            // read. The attribute is written only with value true, so a false flag leaves it
            // absent rather than stored as false.
            if (this.IsPdevActive())
            {
                if (m_InterfaceSubmoduleItem.IsDelayMeasurementSupported)
                {
                    m_Interface.AttributeAccess.AddAnyAttribute("PnDelayMeasurementSupported", m_InterfaceSubmoduleItem.IsDelayMeasurementSupported);
                }
            }
        }

        private void AddDeviceIdAttribute()
        {
            m_Interface.AttributeAccess.AddAnyAttribute("PnDeviceId", (int)m_DeviceObject.Info.DeviceIdentNumber);
        }

        private void AddIoTypeAttribute()
        {
            if (IsPdevActive())
            {
                // IoType 64 is written only for a parameterizable interface submodule; other
                // devices get no IoType attribute from this converter.
                m_Interface.AttributeAccess.AddAnyAttribute("IoType", 64);
            }
        }

        private void AddPnIrtSyncRoleSuppAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                if (IsPdevActive())	// irt on modular device old guideline !=pdev -> irt.dat
                {
                    GSDI.SynchronisationRoles supportedRole = m_InterfaceSubmoduleItem.SupportedSynchronisationRole;
                    // NotSynchronized is always the first entry and the default, so a device that
                    // supports roles still starts out unsynchronized. Example: MasterSlave yields
                    // [NotSynchronized, SyncMaster, SyncSlave], and RedundantMasterSlave adds
                    // SecondarySyncMaster between the last two. Role none, or any role not listed,
                    // leaves only NotSynchronized.
                    PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIrtSyncRoleSupp = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
                    pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.NotSynchronized);
                    pnIrtSyncRoleSupp.DefaultValue = pnIrtSyncRoleSupp.List.First();
                    switch (supportedRole)
                    {
                        case GSDI.SynchronisationRoles.Master:
                            pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.SyncMaster);
                            break;
                        case GSDI.SynchronisationRoles.Slave:
                            pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.SyncSlave);
                            break;
                        case GSDI.SynchronisationRoles.MasterSlave:
                            pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.SyncMaster);
                            pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.SyncSlave);
                            break;
                        case GSDI.SynchronisationRoles.RedundantMaster:
                            pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.SyncMaster);
                            pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.SecondarySyncMaster);
                            break;
                        case GSDI.SynchronisationRoles.RedundantMasterSlave:
                            pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.SyncMaster);
                            pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.SecondarySyncMaster);
                            pnIrtSyncRoleSupp.List.Add(HWCNBLConstants.PnIrtSyncRole.SyncSlave);
                            break;
                        default:
                            break;
                    }

                    m_Interface.AttributeAccess.AddAnyAttribute<PnConfigLib.DataModel.AttributeUtilities.Enumerated>("PnIrtSyncRoleSupp", pnIrtSyncRoleSupp);
                }
            }
        }

        private void AddMaxDeviceDataLengthAttributes(string fileName)
        {
            // Without IOConfigData, no data length attribute is written at all, including the
            // legacy consistency flag.
            if (m_DAP.IOConfigData == null)
            {
                return;
            }

            uint maxInputLength = m_DAP.IOConfigData.MaxInputLength;
            uint maxOutputLength = m_DAP.IOConfigData.MaxOutputLength;
            uint maxDataLength = m_DAP.IOConfigData.MaxDataLength;
            // Unsigned values are not supported in GSDML. That's why we use 'long' values here
            long maxApplicationInputLength = m_DAP.IOConfigData.MaxApplicationInputLength;
            long maxApplicationOutputLength = m_DAP.IOConfigData.MaxApplicationOutputLength;
            long maxApplicationDataLength = m_DAP.IOConfigData.MaxApplicationDataLength;

            // The three gross lengths are written whenever IOConfigData exists, even when they are
            // 0.
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxDeviceInputDataLength", maxInputLength);
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxDeviceOutputDataLength", maxOutputLength);
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxDeviceDataLength", maxDataLength);

            // Scalance X204-IRT-2 is a mixture from V2.1 and V2.2
            // so we need a special handling for it
            string schema = fileName.ToUpperInvariant().Substring(0, 10);

            // OrdinalIgnoreCase compares the ten-character prefix with the version text. Example:
            // "GSDML-V2.0..." equals "gsdml-v2.0" and sets the flag, while "GSDML-V2.1..." sets it
            // only when the name also contains the upper-case marker tested here. "GSDML-V2.3..."
            // compares greater and sets nothing, and "GSDML-V2.25..." has prefix "GSDML-V2.2",
            // which is above both limits.
            if ((String.Compare(schema, "gsdml-v2.0", StringComparison.OrdinalIgnoreCase) <= 0)
                || ((String.Compare(schema, "gsdml-v2.1", StringComparison.OrdinalIgnoreCase) <= 0) && fileName.ToUpperInvariant().Contains("SCALANCE")))
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoGsdLegacyDataLengthConsistencyCheck", true);
            }

            // new parameters from v2.2
            if (m_DAP.IOConfigData.IsMaxApplicationInputLength == true)
            {
                // The long values are cast to uint. The two directional application lengths are
                // written only when the GSD flags say they were given, while the total application
                // length is written only when above 0.
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxDeviceInputNettoDataLength", (uint)maxApplicationInputLength);
            }

            if (m_DAP.IOConfigData.IsMaxApplicationOutputLength == true)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxDeviceOutputNettoDataLength", (uint)maxApplicationOutputLength);
            }

            if (maxApplicationDataLength > 0)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxDeviceNettoDataLength", (uint)maxApplicationDataLength);
            }

            if (m_DAP.IOConfigData.ApplicationLengthIncludesIoxS)
            {
                // Inside this branch the flag is true, so the stored value is always 1; a false
                // flag writes nothing.
                int nettoDataLengthIncludesIOxS = m_DAP.IOConfigData.ApplicationLengthIncludesIoxS ? 1 : 0; //Converting to map boolean to integer value attribute value
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoNettoDataLengthIncludesIOxS", nettoDataLengthIncludesIOxS);
            }
        }

        private void AddMinFrameIntFactorAttribute()
        {
            // MinDeviceInterval is written unconditionally, including a value of 0.
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoMinFrameIntFactor", m_DAP.MinDeviceInterval);
        }

        private void AddPnAddMediaRedundancyProtSupportedAttribute()
        {
            // The attribute is first added as false so that SetAnyAttribute below has an entry to
            // change. notSetToTrue stays true unless both the schema and MRP checks pass, and in
            // that case the entry is removed again, leaving no attribute rather than false.
            bool notSetToTrue = true;
            m_Interface.AttributeAccess.AddAnyAttribute<bool>("PnAddMediaRedundancyProtSupported", false);
            if (m_InterfaceSubmoduleItem != null)
            {
                // Reads back the file name stored by Convert, which must be at least eleven
                // characters long for Substring(0, 11) to succeed.
                string xmlNamespace = m_Interface.AttributeAccess.GetAnyAttribute<String>("GSDFileName", new PnConfigLib.DataModel.AttributeUtilities.AttributeAccessCode(), string.Empty);
                // Example of the ordinal comparison: "GSDML-V2.25" equals the limit, and
                // "GSDML-V2.3-" and "GSDML-V2.4-" compare greater at the ninth character.
                // "GSDML-V2.2-" compares lower because '-' sorts before '5', and "GSDML-V2.1-" is
                // lower as well.
                string schema = xmlNamespace.ToUpperInvariant().Substring(0, 11);

                //from schema V2.25 and higher we are supporting ability to read the tag values for additional protocols
                if (String.Compare(schema, "gsdml-v2.25", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    if (m_InterfaceSubmoduleItem.IsMrpSupported)
                    {
                        //Set the flag false  to avoid the tag removal from catalog
                        notSetToTrue = false;

                        //Read the tag value and adjust accordignly
                        GSDI.AddProtocolsSupported addProtocolsSupported = m_InterfaceSubmoduleItem.AdditionalMrpProtocolsSupportedExt;
                        // Only the CMReqPdu value turns the attribute true. Every other value
                        // keeps it false, but the attribute is still kept because notSetToTrue was
                        // cleared.
                        if (addProtocolsSupported == GSDI.AddProtocolsSupported.CMReqPdu)
                            m_Interface.AttributeAccess.SetAnyAttribute<bool>("PnAddMediaRedundancyProtSupported", true);
                        else
                            m_Interface.AttributeAccess.SetAnyAttribute<bool>("PnAddMediaRedundancyProtSupported", false);
                    }
                }
            }

            //Remove the tag for not required cases.
            if (notSetToTrue)
                m_Interface.AttributeAccess.RemoveAttribute("PnAddMediaRedundancyProtSupported");
        }

        private void AddPnAdditionalForwardingRulesSupportedAttribute()
        {
            bool isAdditionalForwardingRulesSupported = false;

            if (m_InterfaceSubmoduleItem != null)
            {
                if (m_InterfaceSubmoduleItem.AdditionalForwardingRulesSupported == true)
                {
                    isAdditionalForwardingRulesSupported = true;
                }
            }

            // A missing submodule counts as unsupported and also writes 0. When the rules are
            // supported, nothing is written.
            if (!isAdditionalForwardingRulesSupported)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnAdditionalForwardingRulesSupported", 0);
            }
        }

        private void AddPnBasicInterfaceAttributes(string fileName)
        {
            // Of these helpers, only the media redundancy protocol helper reads an attribute back,
            // namely GSDFileName written by Convert. The others depend only on GSD data, not on
            // each other's output.
            AddVendorIdAttribute();
            AddDeviceIdAttribute();
            AddPnSubmoduleIdentNumberAttribute();
            AddSupportedProtocolsAttributes();
            AddPnDcpBoundarySupportedAttribute();
            AddPnPtpBoundarySupportedAttribute();
            AddDelayMeasurementSupportAttribute();
            AddPnNetworkComponentDiagnosisSupportedAttribute();
            AddPnParameterizationDisallowedAttribute();
            AddPnAddMediaRedundancyProtSupportedAttribute();
            AddPnIoCheckDeviceIDAllowedAttribute();
            AddPnSubmoduleModelSuppAttribute();
            AddPnObjectUUIDLocalIndexAttribute();
            AddPnMultipleWriteSupportedAttribute();
            AddPnDcpHelloSupportedAttribute();
            AddPnParameterizationSpeedupSupportedAttribute();
            AddPnIoIpConfigModeSupportedAttribute();
            AddPnNameOfStationAtribute();
            AddPnIoIOXSRequiredAttribute();
            AddPnIoLldpnoDSupportedAttribute();
            AddPnIoNumberOfAdditionalInputCrAttribute();
            AddPnIoNumberOfAdditionalOutputCrAttribute();
            AddMaxDeviceDataLengthAttributes(fileName);
            AddPnMaxRecordSupportedAttribute();
            AddMinFrameIntFactorAttribute();
            AddPnIoMaxFrameStartTimeAttribute();
            AddPnIoMinNrtGapAttribute();
            AddPnIoPdevCombinedObjectSupportedAttribute();
            AddPnIoNumberOfSubmodulesAttribute();
            AddPnAdditionalForwardingRulesSupportedAttribute();

            // IsIrtCluster implies a non-null submodule, which is why the IRT helpers below read
            // m_InterfaceSubmoduleItem without their own null checks.
            if (IsIrtCluster)
            {
                AddPnIrtSwitchBridgingDelayAttribute();
                AddPnSwitchBridgingDelayFfwAttribute();
                ConvertDfp();
                AddPnIrtMinFrameSendOffsetAttribute();
                AddPnIrtMinYellowTimeAttribute();
                AddPnIrtYellowSafetyMarginAttribute();
                AddPnIrtMaxRetentionTimeAttribute();
            }
        }

        private void AddPnDcpBoundarySupportedAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                // Only a true flag is written; false leaves the attribute absent.
                if (m_InterfaceSubmoduleItem.IsDCPBoundarySupported)
                {
                    m_Interface.AttributeAccess.AddAnyAttribute("PnDCPBoundarySupported", m_InterfaceSubmoduleItem.IsDCPBoundarySupported);
                }
            }
        }

        private void AddPnDcpHelloSupportedAttribute()
        {
            // IsPdevActive already excludes a null submodule, so the flag below can be read
            // directly.
            if (IsPdevActive())
            {
                if (m_InterfaceSubmoduleItem.IsDcpHelloSupported)
                {
                    // we need this attribute currently only if its set to true, because setting to false does not work with the old style param strings
                    m_Interface.AttributeAccess.AddAnyAttribute("PnIoDCPHelloSupported", true);
                }
            }
        }

        private void AddPnIoArStartupModeAttribute()
        {
            if (m_InterfaceSubmoduleItem == null)
            {
                return;
            }

            // Legacy is the initial default, and it changes to Advanced only when Advanced is
            // listed. Example: Rtc12StartupMode {"Legacy","Advanced"} gives list [Legacy,
            // Advanced] with default Advanced. No Rtc12StartupMode gives [Legacy] with default
            // Legacy.
            PnConfigLib.DataModel.AttributeUtilities.Enumerated startupMode = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
            List<int> startupModeList = new List<int>();
            startupMode.DefaultValue = (int)HWCNBLConstants.PnIoArStartupMode.Legacy;

            // get IOAS related supported startup modes
            if (m_InterfaceSubmoduleItem.ApplicationRelations?.Rtc12StartupMode != null)
            {
                foreach (string startupModeValue in m_InterfaceSubmoduleItem.ApplicationRelations.Rtc12StartupMode)
                {
                    // Values are compared exactly with the enum member names, so differently cased
                    // or unknown values are skipped. A present array with no known names yields an
                    // empty list while the default stays Legacy.
                    if (startupModeValue == Enum.GetName(typeof(HWCNBLConstants.PnIoArStartupMode), HWCNBLConstants.PnIoArStartupMode.Advanced))
                    {
                        startupModeList.Add((int)HWCNBLConstants.PnIoArStartupMode.Advanced);
                        startupMode.DefaultValue = (int)HWCNBLConstants.PnIoArStartupMode.Advanced;
                    }
                    else if (startupModeValue == Enum.GetName(typeof(HWCNBLConstants.PnIoArStartupMode), HWCNBLConstants.PnIoArStartupMode.Legacy))
                    {
                        startupModeList.Add((int)HWCNBLConstants.PnIoArStartupMode.Legacy);
                    }
                }
            }
            else
            {
                // by default legacy mode is always supported for IOCR
                startupModeList.Add((int)HWCNBLConstants.PnIoArStartupMode.Legacy);
            }

            startupMode.SetList(startupModeList.Cast<object>());
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoArStartupMode", startupMode);
        }

        private void AddPnIoCheckDeviceIDAllowedAttribute()
        {
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoCheckDeviceIDAllowed", m_DAP.IsCheckDeviceIDAllowed);
        }

        private void AddPnIoIOXSRequiredAttribute()
        {
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoIOXSRequired", m_DAP.IsIOXSRequired);
        }

        /// <summary>
        /// Handles LLDPNoDSupported tag.Values whether to send LLDP NoD messages.
        /// </summary>
        private void AddPnIoLldpnoDSupportedAttribute()
        {
            m_Interface.AttributeAccess.AddAnyAttribute("PnLLDPNoDSupported", m_DAP.IsLldpnoDSupported);
        }

        private void AddPnIoMaxFrameStartTimeAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                // Written for any submodule, without the parameterization check used by the PDEV
                // helpers.
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxFrameStartTime", m_InterfaceSubmoduleItem.MaxFrameStartTime);
            }
        }

        private void AddPnIoMaxNumberOfArAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                if (m_InterfaceSubmoduleItem.ApplicationRelations != null)
                {
                    // NumberOfAr is copied without a range check, including a value of 0.
                    m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxNumberOfAR", m_InterfaceSubmoduleItem.ApplicationRelations.NumberOfAr);
                }
            }
        }

        private void AddPnIoMinNrtGapAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoMinNRTGap", m_InterfaceSubmoduleItem.MinNrtGap);
            }
        }

        private void AddPnIoNumberOfAdditionalInputCrAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                if (m_InterfaceSubmoduleItem.ApplicationRelations != null)
                {
                    m_Interface.AttributeAccess.AddAnyAttribute("PnIoNumberOfAdditionalInputCR", m_InterfaceSubmoduleItem.ApplicationRelations.NumberOfAdditionalInputCr);
                }
            }
        }

        private void AddPnIoNumberOfAdditionalOutputCrAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                if (m_InterfaceSubmoduleItem.ApplicationRelations != null)
                {
                    m_Interface.AttributeAccess.AddAnyAttribute("PnIoNumberOfAdditionalOutputCR", m_InterfaceSubmoduleItem.ApplicationRelations.NumberOfAdditionalOutputCr);
                }
            }
        }

        private void AddPnIoPdevCombinedObjectSupportedAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoPdevCombinedObjectSupported", m_InterfaceSubmoduleItem.PdevCombinedObjectSupported);
            }
        }
        #endregion

        #region Interface attributes
        /// <summary>
        /// converts the supported reduction ratio non power of 2 values between two (optimized) and 4096  (step size power of 2) to the PnConfig DevCat Bus Segment Objects
        /// see 4.9.2.1 interfaceSubmitem and ts 4.9.2.5 specification.pdf
        /// since this is an hardware dependend list you should override this implementation or the gsd files
        /// if the corresponding communcation board does not support all values
        /// </summary>
        private void AddPnIoSuppRr12NonPow2Attribute()
        {
            // Because each TimingProperties access repeats the interface-then-access-point lookup,
            // the class 1 and 2 lists may come from the access point when the interface has no
            // timing of its own.
            if (TimingProperties != null)
            {
                Array nonPow2RedRatioValues = TimingProperties.ReductionRatioNonPow2;

                if ((nonPow2RedRatioValues != null) && (nonPow2RedRatioValues.Length > 0))
                {
                    // set default value to last possible reduction ratio value
                    uint defaultValue = (uint)nonPow2RedRatioValues.GetValue(nonPow2RedRatioValues.Length - 1);

                    foreach (uint value in nonPow2RedRatioValues)
                    {

                        if (value == s_ReductionRatioDefault)
                        {
                            defaultValue = s_ReductionRatioDefault;
                        }
                    }

                    PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIoSuppRR12NonPow2 = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
                    // Elements are read as uint both here and in the loop above, so the array is
                    // expected to hold uint values.
                    pnIoSuppRR12NonPow2.SetList(from uint values in nonPow2RedRatioValues select (object)values);
                    pnIoSuppRR12NonPow2.DefaultValue = defaultValue;

                    m_Interface.AttributeAccess.AddAnyAttribute("PnIoSuppRR12NonPow2", pnIoSuppRR12NonPow2);
                }
            }
        }

        /// <summary>
        /// converts the supported reduction ratio powe of 2 values between two and 4069  (step size integer provide) to the PnConfig DevCat Bus Segment Objects
        /// see 4.9.2.1 interfaceSubmitem and ts 4.9.2.5 specification.pdf
        /// since this is an hardware dependend list you should override this implementation or the gsd files
        /// if the corresponding communcation board does not support all values
        /// </summary>
        private void AddPnIoSuppRr12Pow2Attribute()
        {
            if (TimingProperties != null)
            {
                // Same default rule as the non-power-of-2 list: 2 when present, otherwise the last
                // entry. For {4,8,16} the default is 16.
                Array pow2RedRatioValues = TimingProperties.ReductionRatioPow2;

                if ((pow2RedRatioValues != null) && (pow2RedRatioValues.Length > 0))
                {
                    // set default value to last possible reduction ratio value
                    uint defaultValue = (uint)pow2RedRatioValues.GetValue(pow2RedRatioValues.Length - 1);

                    foreach (uint value in pow2RedRatioValues)
                    {
                        if (value == s_ReductionRatioDefault)
                        {
                            defaultValue = s_ReductionRatioDefault;
                        }
                    }

                    PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIoSuppRR12Pow2 = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
                    pnIoSuppRR12Pow2.SetList(from uint values in pow2RedRatioValues select (object)values);
                    pnIoSuppRR12Pow2.DefaultValue = defaultValue;

                    m_Interface.AttributeAccess.AddAnyAttribute("PnIoSuppRR12Pow2", pnIoSuppRR12Pow2);
                }
            }
        }

        /// <summary>
        /// converts the supported reduction ratio non power of 2 values between two (optimized) and 4096  (step size power of 2) to the PnConfig DevCat Bus Segment Objects
        /// see 4.9.2.1 interfaceSubmitem and ts 4.9.2.5 specification.pdf
        /// since this is an hardware dependend list you should override this implementation or the gsd files
        /// if the corresponding communcation board does not support all values
        /// </summary>
        private void AddPnIoSuppRr3NonPow2Attribute()
        {
            if (RtClass3TimingProperties != null)
            {
                // Reads only interface-level RT class 3 timing and applies the same default rule;
                // for example {2,3,5} gives 2 and {3,5,6} gives 6.
                Array nonPow2RedRatioValues = RtClass3TimingProperties.ReductionRatioNonPow2;

                if ((nonPow2RedRatioValues != null) && (nonPow2RedRatioValues.Length > 0))
                {
                    // set default value to last possible reduction ratio value
                    uint defaultValue = (uint)nonPow2RedRatioValues.GetValue(nonPow2RedRatioValues.Length - 1);

                    foreach (uint value in nonPow2RedRatioValues)
                    {

                        if (value == s_ReductionRatioDefault)
                        {
                            defaultValue = s_ReductionRatioDefault;
                        }
                    }

                    PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIoSuppRR3NonPow2 = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
                    pnIoSuppRR3NonPow2.SetList(from uint values in nonPow2RedRatioValues select (object)values);
                    pnIoSuppRR3NonPow2.DefaultValue = defaultValue;

                    m_Interface.AttributeAccess.AddAnyAttribute("PnIoSuppRR3NonPow2", pnIoSuppRR3NonPow2);
                }
            }
        }

        /// <summary>
        /// converts the supported reduction ratio power of 2 values between two and 4096 (step size integer 2) to the PnConfig DevCat Bus Segment Objects
        /// see 4.9.2.1 interfaceSubmitem and ts 4.9.2.5 specification.pdf
        /// since this is an hardware dependend list you should override this implementation or the gsd files
        /// if the corresponding communcation board does not support all values
        /// </summary>
        private void AddPnIoSuppRr3Pow2Attribute()
        {
            if (RtClass3TimingProperties != null)
            {
                // RT class 3 power-of-2 values follow the same rule: {8,16,32} gives default 32,
                // and {1,2,4} gives 2.
                Array pow2RedRatioValues = RtClass3TimingProperties.ReductionRatioPow2;

                if ((pow2RedRatioValues != null) && (pow2RedRatioValues.Length > 0))
                {
                    // set default value to last possible reduction ratio value
                    uint defaultValue = (uint)pow2RedRatioValues.GetValue(pow2RedRatioValues.Length - 1);

                    foreach (uint value in pow2RedRatioValues)
                    {
                        if (value == s_ReductionRatioDefault)
                        {
                            defaultValue = s_ReductionRatioDefault;
                        }
                    }

                    PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIoSuppRR3Pow2 = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
                    pnIoSuppRR3Pow2.SetList(from uint values in pow2RedRatioValues select (object)values);
                    pnIoSuppRR3Pow2.DefaultValue = defaultValue;

                    m_Interface.AttributeAccess.AddAnyAttribute("PnIoSuppRR3Pow2", pnIoSuppRR3Pow2);
                }
            }
        }

        /// <summary>
        /// converts the PnIrtArStartupMode to the PnConfig DevCat Bus Segment Objects
        /// </summary>
        private void AddPnIrtArStartupModeAttribute()
        {
            // Only parameterizable interfaces get an IRT startup mode; otherwise the attribute is
            // absent.
            if ((m_InterfaceSubmoduleItem == null) || (!IsPdevActive()))
            {
                return;
            }

            PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIrtArStartupMode = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
            List<int> pnIrtArStartupModeList = new List<int>();
            // Same selection as the IO AR startup mode but based on RtClass3StartupMode: Advanced,
            // when listed, replaces Legacy as the default, and no array gives [Legacy].
            pnIrtArStartupMode.DefaultValue = (int)HWCNBLConstants.PnIrtArStartupMode.Legacy;

            if (m_InterfaceSubmoduleItem.RtClass3StartupMode != null)
            {
                foreach (string startupModeValue in m_InterfaceSubmoduleItem.RtClass3StartupMode)
                {
                    if (startupModeValue == Enum.GetName(typeof(HWCNBLConstants.PnIrtArStartupMode), HWCNBLConstants.PnIrtArStartupMode.Advanced))
                    {
                        pnIrtArStartupModeList.Add((int)HWCNBLConstants.PnIrtArStartupMode.Advanced);
                        pnIrtArStartupMode.DefaultValue = (int)HWCNBLConstants.PnIrtArStartupMode.Advanced;
                    }
                    else if (startupModeValue == Enum.GetName(typeof(HWCNBLConstants.PnIrtArStartupMode), HWCNBLConstants.PnIrtArStartupMode.Legacy))
                    {
                        pnIrtArStartupModeList.Add((int)HWCNBLConstants.PnIrtArStartupMode.Legacy);
                    }
                }
            }
            else
            {
                pnIrtArStartupModeList.Add((int)HWCNBLConstants.PnIrtArStartupMode.Legacy);
            }

            pnIrtArStartupMode.SetList(pnIrtArStartupModeList.Cast<object>());
            m_Interface.AttributeAccess.AddAnyAttribute("PnIrtArStartupMode", pnIrtArStartupMode);
        }

        /// <summary>
        /// Adds the MaxNumberOfInputCr and MaxNumberOfOutputCr attribute if maximum number of IOCR is specified in the interface module of GSD file.
        /// </summary>
        private void AddMaxNumberOfCrAttributes()
        {
            //Get modules from the interface module to get restricted number of input and output IOCR, if mentioned in the gsd file.
            if (m_InterfaceSubmoduleItem?.ApplicationRelations != null)
            {
                // A value of 0 is taken as unspecified, so the corresponding limit attribute is
                // omitted.
                if (m_InterfaceSubmoduleItem.ApplicationRelations.MaxNumberOfInputCr != 0)
                {
                    AddPnIoMaxNumberOfInputCrAttribute();
                }

                if (m_InterfaceSubmoduleItem.ApplicationRelations.MaxNumberOfOutputCr != 0)
                {
                    AddPnIoMaxNumberOfOutputCrAttribute();
                }
            }
        }

        /// <summary>
        /// Adds tag PnIoMaxNumberOfInputCR from interface module to device catalog
        /// </summary>
        private void AddPnIoMaxNumberOfInputCrAttribute()
        {
            // Requires a non-null ApplicationRelations, which AddMaxNumberOfCrAttributes checks
            // before calling this method or its output counterpart.
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxNumberOfInputCR", m_InterfaceSubmoduleItem.ApplicationRelations.MaxNumberOfInputCr);
        }

        /// <summary>
        /// Adds tag PnIoMaxNumberOfOutputCR from interface module to device catalog
        /// </summary>
        private void AddPnIoMaxNumberOfOutputCrAttribute()
        {
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxNumberOfOutputCR", m_InterfaceSubmoduleItem.ApplicationRelations.MaxNumberOfOutputCr);
        }

        /// <summary>
        /// converts the forwarding modes of the GSD file to the PnConfig DevCat Bus Segment Objects
        /// </summary>
        private void AddPnIrtForwardingModeAttribute()
        {
            if ((m_InterfaceSubmoduleItem == null) || (!IsPdevActive()))
            {
                return;
            }

            PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIrtForwardingMode = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
            List<int> pnIrtForwardingModeList = new List<int>();
            // Pending is the default until a listed mode replaces it, and Relative always wins
            // over Absolute regardless of order. Example: {"Absolute","Relative"} gives [Absolute,
            // Relative] with default Relative, while {"Absolute"} gives default Absolute.
            pnIrtForwardingMode.DefaultValue = (int)HWCNBLConstants.PnIrtForwardingMode.Pending;

            // "<ForwardingMode> is specified by the IRT Interface Submodule parameters CheckRTMode, CheckRSIProps_Absolute and CheckRSIProps_Relative."
            // Each mode used in an ARProperties (AR with IRT Payload) of the device needs to be advertised with the corresponding flag. Valid Flags are \"Absolute\"
            // and \"Relative\". \"Absolute\" and \"Relative\" are valid at the same time.
            if (m_InterfaceSubmoduleItem.ForwardingMode != null)
            {
                foreach (string mode in m_InterfaceSubmoduleItem.ForwardingMode)
                {
                    if (mode == "Relative")
                    {
                        pnIrtForwardingModeList.Add((int)HWCNBLConstants.PnIrtForwardingMode.Relative);
                        pnIrtForwardingMode.DefaultValue = (int)HWCNBLConstants.PnIrtForwardingMode.Relative;
                    }
                    else if (mode == "Absolute")
                    {
                        pnIrtForwardingModeList.Add((int)HWCNBLConstants.PnIrtForwardingMode.Absolute);

                        if ((int)pnIrtForwardingMode.DefaultValue != (int)HWCNBLConstants.PnIrtForwardingMode.Relative)
                        {
                            pnIrtForwardingMode.DefaultValue = (int)HWCNBLConstants.PnIrtForwardingMode.Absolute;
                        }
                    }
                }
            }
            // if not specified "ForwardingMode" is set to "Advanced", if advanced mode is supported
            else if ((m_InterfaceSubmoduleItem.RtClass3StartupMode != null)
                && (Array.IndexOf(m_InterfaceSubmoduleItem.RtClass3StartupMode, Enum.GetName(typeof(HWCNBLConstants.PnIrtArStartupMode), HWCNBLConstants.PnIrtArStartupMode.Advanced)) > -1))
            {
                // Without a ForwardingMode list, support for the Advanced RT class 3 startup mode
                // makes Absolute both the only entry and the default. Otherwise the list holds
                // only Pending.
                pnIrtForwardingModeList.Add((int)HWCNBLConstants.PnIrtForwardingMode.Absolute);
                pnIrtForwardingMode.DefaultValue = (int)HWCNBLConstants.PnIrtForwardingMode.Absolute;
            }
            else
            {
                pnIrtForwardingModeList.Add((int)HWCNBLConstants.PnIrtForwardingMode.Pending);
            }

            pnIrtForwardingMode.SetList(pnIrtForwardingModeList.Cast<object>());
            m_Interface.AttributeAccess.AddAnyAttribute("PnIrtForwardingMode", pnIrtForwardingMode);
        }

        private void AddPnIrtMaxRetentionTimeAttribute()
        {
            // Reached only through the IsIrtCluster branch of AddPnBasicInterfaceAttributes, which
            // guarantees a non-null submodule. The same holds for the minimum frame send offset,
            // minimum yellow time and yellow safety margin helpers.
            if (m_InterfaceSubmoduleItem.MaxRetentionTime != 0)  // 0 is not allowed
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIrtMaxRetentionTime", m_InterfaceSubmoduleItem.MaxRetentionTime);
            }
        }

        private void AddPnIrtMinFrameSendOffsetAttribute()
        {
            if (m_InterfaceSubmoduleItem.MinFso != 0)   // 0 is not allowed
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIrtMinFrameSendOffset", m_InterfaceSubmoduleItem.MinFso);
            }
        }

        private void AddPnIrtYellowSafetyMarginAttribute()
        {
            if (m_InterfaceSubmoduleItem.YellowSafetyMargin != 0)   // 0 is not allowed
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIrtYellowSafetyMargin", m_InterfaceSubmoduleItem.YellowSafetyMargin);
            }
        }

        private void AddPnIrtMinYellowTimeAttribute()
        {
            if (m_InterfaceSubmoduleItem.MinYellowTime != 0)   // 0 is not allowed
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIrtMinYellowTime", m_InterfaceSubmoduleItem.MinYellowTime);
            }
        }

        private void AddPnIrtPllWindowAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                // RT class support is recomputed here, and PllMax is written only when class 3 is
                // among the results. For example, legacy {"RT_CLASS_1","RT_CLASS_3"} gives [1,3,2]
                // and qualifies, while a plain RT_CLASS_2 submodule gives [1,2] and does not.
                if (GetSupportedRtClasses().Contains(3))
                {
                    m_Interface.AttributeAccess.AddAnyAttribute("PnIrtPllWindow", m_InterfaceSubmoduleItem.PllMax);
                }
            }
        }

        private void AddPnSwitchBridgingDelayFfwAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                // Called only for IRT clusters. MaxBridgeDelayFfw is written even when 0, unlike
                // MaxBridgeDelay in AddPnIrtSwitchBridgingDelayAttribute.
                m_Interface.AttributeAccess.AddAnyAttribute("PnIrtSwitchBridgingDelayFFW", m_InterfaceSubmoduleItem.MaxBridgeDelayFfw);
            }
        }

        private void AddPnMaxRecordSupportedAttribute()
        {
            uint maxSupportedRecordSize = m_DAP.MaxSupportedRecordSize;

            // write the max possible value 4068, in case the MaxSupportedRecordSize is missing within a GSDML. Otherwise the module has not to read, write or IO-Diag as expected.
            if (maxSupportedRecordSize == 0)
            {
                maxSupportedRecordSize = s_DefaultMaxRecordSize;
            }

            // add attribute in every case
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoMaxRecordSupported", maxSupportedRecordSize);
        }

        private void AddPnMultipleWriteSupportedAttribute()
        {
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoMultipleWriteSupported", m_DAP.IsMultipleWriteSupported);
        }

        private void AddPnNameOfStationAtribute()
        {
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoNameOfStationNotTransferable", m_DAP.IsNameOfStationNotTransferable);
        }

        private void AddPnNetworkComponentDiagnosisSupportedAttribute()
        {
            bool isNetworkComponentDiagnosisSupported = false;

            if (m_InterfaceSubmoduleItem != null)
            {
                // A missing submodule leaves the flag false.
                isNetworkComponentDiagnosisSupported = m_InterfaceSubmoduleItem.IsNetworkComponentDiagnosisSupported;
            }

            // add attribute only if NetworkComponentDiagnosis is not supported
            if (!isNetworkComponentDiagnosisSupported)
            {
                // The stored value is therefore always false; a supporting device gets no
                // attribute.
                m_Interface.AttributeAccess.AddAnyAttribute("PnNetworkComponentDiagnosisSupported", isNetworkComponentDiagnosisSupported);
            }
        }

        private void AddPnObjectUUIDLocalIndexAttribute()
        {
            m_Interface.AttributeAccess.AddAnyAttribute<int>("PnIoObjectUUIDLocalIndex", (int)m_DAP.ObjectUUIDLocalIndex);
        }

        private void AddPnParameterizationDisallowedAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                // Written for any submodule whether true or false, unlike most flags here, which
                // are written only when true.
                m_Interface.AttributeAccess.AddAnyAttribute("PnParameterizationDisallowed", m_InterfaceSubmoduleItem.IsParameterizationDisallowed);
            }
        }

        private void AddPnParameterizationSpeedupSupportedAttribute()
        {
            // Only true is written; a false flag leaves the attribute absent.
            if (m_DAP.IsParameterizationSpeedupSupported)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoParameterizationSpeedupSupported", true);
            }
        }

        private void AddPnPtpBoundarySupportedAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                if (m_InterfaceSubmoduleItem.IsPTPBoundarySupported)
                {
                    m_Interface.AttributeAccess.AddAnyAttribute("PnPTPBoundarySupported", m_InterfaceSubmoduleItem.IsPTPBoundarySupported);
                }
            }
        }

        private void AddPnSubmoduleIdentNumberAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnSubmoduleIdentNumber", m_InterfaceSubmoduleItem.IdentNumber);
            }
        }

        /// <summary>
        /// determines the need for an PnSubmoduleModelSupp attribute.
        /// </summary>
        private void AddPnSubmoduleModelSuppAttribute()
        {
            // Three sources make the flag true: non-empty physical subslots, a present interface
            // submodule, or more than one virtual submodule. VirtualSubmodules is read only when
            // the submodule is null, so it must be non-null in that case.
            bool isSubmoduleModelSupported = ((m_DAP.PhysicalSubslots != null) && (m_DAP.PhysicalSubslots.Length > 0));

            if (m_InterfaceSubmoduleItem != null || m_DAP.VirtualSubmodules.Length > 1)
            {
                isSubmoduleModelSupported = true;
            }

            //add attribute only if set to true
            if (isSubmoduleModelSupported)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIoSubmoduleModelSupp", true);
            }
        }

        /// <summary>
        ///  adds the PnSubslotNumber which indicates the subslot which is used for the submodule.
        /// </summary>
        private void AddPnSubslotNumberAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnSubslotNumber", (int)m_InterfaceSubmoduleItem.SubslotNumber);
            }
        }

        /// <summary>
        /// For Interface module we don't have the ip address tag in the gsd. so we will be putting the default value for this interface module.
        /// </summary>
        private void AddNodeIPSubnetMaskUnrestrictedAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                // Set to true whenever a submodule exists; without one, the attribute is absent.
                m_Interface.AttributeAccess.AddAnyAttribute("NodeIPSubnetMaskUnrestricted", true);
            }
        }

        private void AddPnSupportedSyncProtocolsAttribute()
        {
            if ((m_InterfaceSubmoduleItem == null) || (!IsPdevActive()))
            {
                return;
            }

            // PTCP, when listed, skips the RT class checks entirely, so the result then holds only
            // SYNCPTCP.
            bool ptcpSynchronisationSupported = false;
            bool irt1SynchronisationSupported = false;
            bool irt2SynchronisationSupported = false;
            bool isRT_CLASS2 = false;
            bool isRT_CLASS3 = false;

            if (m_InterfaceSubmoduleItem.SupportedSyncProtocols != null)
            {
                foreach (string syncProtocol in m_InterfaceSubmoduleItem.SupportedSyncProtocols)
                {
                    switch (syncProtocol)
                    {
                        case "PTCP":
                            ptcpSynchronisationSupported = true;
                            break;
                    }
                }
            }

            if (!ptcpSynchronisationSupported)
            {
                // Otherwise RT class 2 enables IRT1 and RT class 3 enables IRT2. Class 1 alone
                // enables neither, and the attribute is then omitted.
                IList<uint> rtClasses = GetSupportedRtClasses();
                if (rtClasses.Count > 0)
                {
                    foreach (uint rtClass in rtClasses)
                    {
                        if (rtClass == 2)
                        {
                            isRT_CLASS2 = true;
                        }
                        else if (rtClass == 3)
                        {
                            isRT_CLASS3 = true;
                        }
                    }
                }
            }

            // The non-short-circuit & evaluates both booleans but gives the same result as &&
            // would.
            if (!ptcpSynchronisationSupported & isRT_CLASS2)
            {
                irt1SynchronisationSupported = true;
            }

            if (!ptcpSynchronisationSupported & isRT_CLASS3)
            {
                irt2SynchronisationSupported = true;
            }

            if (ptcpSynchronisationSupported || irt1SynchronisationSupported || irt2SynchronisationSupported)
            {
                PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIrtSupportedSyncProtocols = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
                List<uint> pnIrtSupportedSyncProtocolsList = new List<uint>();
                // Entries are added in the order IRT2, IRT1, PTCP, and each one sets the default,
                // so the last one added wins. Example: RT classes [1,3] give [SYNCIRT2] with
                // default SYNCIRT2, and legacy classes [1,3,2] give [SYNCIRT2, SYNCIRT1] with
                // default SYNCIRT1.
                if (irt2SynchronisationSupported)
                {
                    pnIrtSupportedSyncProtocolsList.Add((uint)HWCNBLConstants.PnIrtSupportedSyncProtocols.SYNCIRT2);
                    pnIrtSupportedSyncProtocols.DefaultValue = (int)HWCNBLConstants.PnIrtSupportedSyncProtocols.SYNCIRT2;
                }

                if (irt1SynchronisationSupported)
                {
                    pnIrtSupportedSyncProtocolsList.Add((uint)HWCNBLConstants.PnIrtSupportedSyncProtocols.SYNCIRT1);
                    pnIrtSupportedSyncProtocols.DefaultValue = (int)HWCNBLConstants.PnIrtSupportedSyncProtocols.SYNCIRT1;
                }

                if (ptcpSynchronisationSupported)
                {
                    pnIrtSupportedSyncProtocolsList.Add((uint)HWCNBLConstants.PnIrtSupportedSyncProtocols.SYNCPTCP);
                    pnIrtSupportedSyncProtocols.DefaultValue = (int)HWCNBLConstants.PnIrtSupportedSyncProtocols.SYNCPTCP;
                }

                pnIrtSupportedSyncProtocols.SetList(pnIrtSupportedSyncProtocolsList.Cast<object>());

                m_Interface.AttributeAccess.AddAnyAttribute("PnIrtSupportedSyncProtocols", pnIrtSupportedSyncProtocols);
            }
        }

        /// <summary>
        /// converts the schemes supported frame classes of the GSD file to the PnConfig DevCat Bus Segment Objects
        /// </summary>
        private void AddSuppFrameClassAttribute()
        {
            if (m_InterfaceSubmoduleItem == null)
            {
                return;
            }

            // supportedRtClasses[0] below needs a non-empty list. The list is empty only when a
            // legacy SupportedRTClasses array contains no recognised name.
            var supportedRtClasses = GetSupportedRtClasses();

            PnConfigLib.DataModel.AttributeUtilities.Enumerated outEnumeratedList = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();

            foreach (uint rtClass in supportedRtClasses.ToList())
            {
                outEnumeratedList.List.Add((HWCNBL.Utilities.Enums.PnIoFrameClass)((int)rtClass));
            }

            outEnumeratedList.SetList(supportedRtClasses.Cast<object>());

            // The default is class 1 when present, otherwise the first entry. Example: legacy
            // {"RT_CLASS_3"} gives [3] with default 3, while RT_CLASS_3 through the non-legacy
            // path gives [1,3] with default 1.
            outEnumeratedList.DefaultValue = supportedRtClasses[0];
            foreach (uint rtClass in supportedRtClasses)
            {
                if (rtClass == s_RtClassDefault)
                {
                    outEnumeratedList.DefaultValue = s_RtClassDefault;
                }
            }
            m_Interface.AttributeAccess.AddAnyAttribute("PnIoSuppFrameClass", outEnumeratedList);
        }

        /// <summary>
        /// checks and sets the attributes for the supported communication protocols. questionable attributes are the PtcpSynchronisationSupported or LldpSupported
        /// </summary>
        private void AddSupportedProtocolsAttributes()
        {
            bool isLldpSupported = false;

            if (IsPdevActive())	//irt on modular device old guideline !=pdev -> irt.dat
            {
                if (m_InterfaceSubmoduleItem.SupportedProtocols != null)
                {
                    foreach (string protocol in m_InterfaceSubmoduleItem.SupportedProtocols)
                    {
                        switch (protocol)
                        {
                            case "LLDP":
                                isLldpSupported = true;
                                break;
                        }
                    }
                }
            }
            // PnLLDPSupported is always written. It is true only for a parameterizable submodule
            // whose SupportedProtocols lists "LLDP" exactly.
            m_Interface.AttributeAccess.AddAnyAttribute<Boolean>("PnLLDPSupported", isLldpSupported);
        }

        /// <summary>
        /// converts the supported cylce timespans of of the GSD file to the PnConfig DevCat Bus Segment Objects
        /// </summary>
        private void AddSuppScf12Attribute()
        {
            if (TimingProperties != null)
            {
                PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIoSuppScf12 = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
                // SendClock comes from the combined interface and access-point timing. Example:
                // {8,16,32,64} contains 32, so 32 is the default, while {64,128} does not, so the
                // first entry 64 is used. With 32 absent, an empty array makes GetValue(0) throw.
                pnIoSuppScf12.SetList(from uint value in TimingProperties.SendClock select (object)value);
                bool sendClockContainsDefault = false;
                foreach (uint value in TimingProperties.SendClock)
                {
                    if (value == s_SendclockDefault)
                    {
                        sendClockContainsDefault = true;
                        break;
                    }
                }

                pnIoSuppScf12.DefaultValue = s_SendclockDefault;

                if (!sendClockContainsDefault)
                {
                    // take first send clock value if default value is not possible
                    pnIoSuppScf12.DefaultValue = (uint)TimingProperties.SendClock.GetValue(0);
                }

                m_Interface.AttributeAccess.AddAnyAttribute("PnIoSuppSCF12", pnIoSuppScf12);
            }
        }

        /// <summary>
        /// converts the supported cylce timespans of of the GSD file to the PnConfig DevCat Bus Segment Objects
        /// </summary>
        private void AddSuppScf3Attribute()
        {
            if (RtClass3TimingProperties != null)
            {
                PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIoSuppScf3 = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
                // Same rule for RT class 3 send clocks, taken only from interface-level RT class 3
                // timing: {16,32} gives 32, and {8,16} gives 8.
                pnIoSuppScf3.SetList(from uint value in RtClass3TimingProperties.SendClock select (object)value);

                bool sendClockContainsDefault = false;
                foreach (uint value in RtClass3TimingProperties.SendClock)
                {
                    if (value == s_SendclockDefault)
                    {
                        sendClockContainsDefault = true;
                        break;
                    }
                }

                pnIoSuppScf3.DefaultValue = s_SendclockDefault;

                if (!sendClockContainsDefault)
                {
                    // take first send clock value if default value is not possible
                    pnIoSuppScf3.DefaultValue = (uint)RtClass3TimingProperties.SendClock.GetValue(0);
                }

                m_Interface.AttributeAccess.AddAnyAttribute("PnIoSuppSCF3", pnIoSuppScf3);
            }
        }

        /// <summary>
        /// we need the vendor id on two different levels
        /// </summary>
        private void AddVendorIdAttribute()
        {
            // Ident numbers from the device object are cast to int for storage.
            m_Interface.AttributeAccess.AddAnyAttribute("PnVendorId", (int)m_DeviceObject.Info.VendorIdentNumber);
        }
        #endregion

        private System.Collections.Generic.List<uint> GetSupportedRtClasses()
        {
            // Requires a non-null submodule, since it is read without a check. A fresh list is
            // built on each call, so a caller may change the result without affecting later calls.
            System.Collections.Generic.List<uint> supportedRtClasses = new System.Collections.Generic.List<uint>();

            bool legacyGsdSyntaxUsed = false;
            if (m_InterfaceSubmoduleItem.SupportedRTClasses != null && m_InterfaceSubmoduleItem.SupportedRTClasses.Length > 0)
            {
                // A non-empty SupportedRTClasses array takes precedence, and the single
                // SupportedRTClass value is then ignored.
                legacyGsdSyntaxUsed = true;
                // parse the RT classes attribute to build list of all supported RT classes
                foreach (string rtClass in m_InterfaceSubmoduleItem.SupportedRTClasses)
                {
                    if (rtClass == "RT_CLASS_1")
                    {
                        supportedRtClasses.Add(1);
                    }
                    else if (rtClass == "RT_CLASS_2")
                    {
                        supportedRtClasses.Add(2);
                    }
                    else if (rtClass == "RT_CLASS_3")
                    {
                        supportedRtClasses.Add(3);
                    }
                }

                // Legacy lists that name class 1 also receive class 2. Example: {"RT_CLASS_1"}
                // gives [1,2], {"RT_CLASS_1","RT_CLASS_3"} gives [1,3,2], and {"RT_CLASS_3"} gives
                // only [3]. Duplicate names in the array produce duplicate entries.
                if (supportedRtClasses.Contains(1) && !supportedRtClasses.Contains(2))
                {
                    supportedRtClasses.Add(2);
                }

            }

            if (!legacyGsdSyntaxUsed)
            {
                // Class 1 is always included on this path: RT_CLASS_2 gives [1,2], RT_CLASS_3
                // gives [1,3], and any other value gives [1].
                GSDI.RTClasses supportedRt = m_InterfaceSubmoduleItem.SupportedRTClass;
                if (supportedRt == GSDI.RTClasses.RT_CLASS_2)
                {
                    // Each device that supports RT_CLASS_2 shall support also RT_CLASS_1 (IEC 61158)
                    supportedRtClasses.Add(1);
                    supportedRtClasses.Add(2);
                }
                else if (supportedRt == GSDI.RTClasses.RT_CLASS_3)
                {
                    supportedRtClasses.Add(1);
                    supportedRtClasses.Add(3);
                }
                else
                {
                    supportedRtClasses.Add(1);
                }
            }

            return supportedRtClasses;
        }

        // new business logic decorator was introduced to avoid several
        // if-statements in core business logic code
        private void InitDecorators()
        {
            // Decorator types are appended in a fixed order: interface business logic, then one of
            // two device config strategies, then the decentral interface logic, then IRT logic for
            // IRT clusters.
            m_Interface.DecorationList.Add(typeof(PNBL.PNInterface.PnIoInterfaceBusinessLogic));

            if (m_DAP.IsSharedDeviceSupported)
            {
                // Shared-device support selects the shared strategy instead of the plain one, so
                // exactly one strategy is registered.
                m_Interface.DecorationList.Add(typeof(PNBL.IODevice.ConfigStrategy.PnSharedDeviceConfigStrategy));
            }
            else
            {
                m_Interface.DecorationList.Add(typeof(PNBL.IODevice.ConfigStrategy.PnDeviceConfigStrategy));
            }

            m_Interface.DecorationList.Add(typeof(PNBL.PNInterface.PnIoInterfaceDecentralBusinessLogic));

            if (IsIrtCluster)
            {
                m_Interface.DecorationList.Add(typeof(PNBL.PNInterface.PNIrtIFDecentralBL));
            }

            // The checks below read the submodule, so without one only the decorators registered
            // above are added.
            if (m_InterfaceSubmoduleItem == null)
            {
                return;
            }

            // An isochronous-capable submodule receives two decorators, the isochron logic and the
            // pluggable port extension, both keyed on the same flag.
            if (m_InterfaceSubmoduleItem.IsIsochroneModeSupported)
            {
                m_Interface.DecorationList.Add(typeof(PNBL.PNInterface.PNIsochronIFDecentralBL));
            }

            if (m_InterfaceSubmoduleItem.IsIsochroneModeSupported)
            {
                m_Interface.DecorationList.Add(typeof(PNBL.PNInterface.PnGsdIFPluggablePortExtensionBL));
            }

            // The MRP decorator depends only on IsMrpSupported, not on IsPdevActive, so it can be
            // added even when ConvertMrp wrote no MRP attributes.
            if (m_InterfaceSubmoduleItem.IsMrpSupported)
            {
                m_Interface.DecorationList.Add(typeof(PNBL.PNInterface.PnMrpInterfaceBusinessLogic));
            }
        }

        /// <summary>
        /// helper classs to consider if interface/ports are active in module or device context
        /// </summary>
        private bool IsPdevActive()
        {
            //if we don't have an interface most of the checks does not make sense
            if (m_InterfaceSubmoduleItem == null)
            {
                return false;
            }

            //port objects are active until the interface is told otherwise
            if (m_InterfaceSubmoduleItem.IsParameterizationDisallowed)
            {
                // A submodule that disallows parameterization disables every PDEV-dependent
                // attribute, such as IoType, LLDP, DCP hello, sync roles, startup and forwarding
                // modes, and MRP.
                return false;
            }

            return true;
        }

        #region PNIrt Properties
        private void ConvertDfp()
        {
            // Called only from the IsIrtCluster branch, so these conditions already hold there.
            // The five DFP helpers then run in a fixed order.
            if ((m_InterfaceSubmoduleItem == null) || (!IsPdevActive()))
            {
                return;
            }

            AddPnIrtMaxDfpFeedAttribute();
            AddPnIrtMaxDfpFramesAttribute();
            AddPnIrtAlignDfpSubframesAttribute();
            AddPnIrtPeerToPeerJitterAttribute();
            AddPnIrtDfpOutboundTruncationSupportedAttribute();
        }

        private void AddPnIrtMaxDfpFramesAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                // MaxDfpFrames and MaxDfpFeed are written even when 0, while alignment, jitter and
                // truncation are written only when set or non-zero.
                m_Interface.AttributeAccess.AddAnyAttribute("PnIrtMaxDfpFrames", m_InterfaceSubmoduleItem.MaxDfpFrames);
            }
        }

        private void AddPnIrtMaxDfpFeedAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIrtMaxDfpFeed", m_InterfaceSubmoduleItem.MaxDfpFeed);
            }
        }

        private void AddPnIrtAlignDfpSubframesAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                if (m_InterfaceSubmoduleItem.AlignDfpSubframes)
                {
                    m_Interface.AttributeAccess.AddAnyAttribute("PnIrtAlignDfpSubframes", m_InterfaceSubmoduleItem.AlignDfpSubframes);
                }
            }
        }

        private void AddPnIrtPeerToPeerJitterAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                if (m_InterfaceSubmoduleItem.PeerToPeerJitter != 0)
                {
                    m_Interface.AttributeAccess.AddAnyAttribute("PnIrtPeerToPeerJitter", m_InterfaceSubmoduleItem.PeerToPeerJitter);
                }
            }
        }

        private void AddPnIrtDfpOutboundTruncationSupportedAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                if (m_InterfaceSubmoduleItem.DfpOutboundTruncationSupported)
                {
                    m_Interface.AttributeAccess.AddAnyAttribute("PnIrtDfpOutboundTruncationSupported",
                        m_InterfaceSubmoduleItem.DfpOutboundTruncationSupported);
                }
            }
        }

        #endregion

        #region MRP
        /// <summary>
        /// converts the mrp interface properties to the PnConfig DevCat Bus Segment Objects
        /// Currently only static MRP Configuration is getting used with MoR Priority fix to Manager role.
        /// Hence, MRP Role, Multiple MRP Roles, Max number of Manager roles properties are not used.
        /// This can be changed as and when required.
        /// </summary>
        private void ConvertMrp()
        {
            if ((m_InterfaceSubmoduleItem == null) || (!IsPdevActive()))
            {
                return;
            }

            // Without MRP support, no MRP attribute is written at all, including PnMrpSupported.
            if (!m_InterfaceSubmoduleItem.IsMrpSupported)
            {
                return;
            }

            //Always consider MRP is supported
            this.m_Interface.AttributeAccess.AddAnyAttribute("PnMrpSupported", true);

            //Always use this name domain for the DevCat attribute
            this.m_Interface.AttributeAccess.AddAnyAttribute("PnMrpDomainNameService", "mrpdomain-1");

            //Always use this manager priority
            this.m_Interface.AttributeAccess.AddAnyAttribute("PnMrpManagerPriority", 40960u);

            //The Min. version of CFM ( E.g. CFM4 ) we are planning to take for support needs the valid role from that.
            AddPnMrpRoleAttribute();
            // The multiple-role and instance attributes follow the fixed domain name and manager
            // priority written before them. The MRT flag is added only for IRT clusters.
            AddPnMrpSupportedMultipleRoleAttribute();
            AddPnMrpMaxInstancesAttribute();



            if (IsIrtCluster)
            {
                AddPnIrtMrtSupportedAttribute();
            }
        }

        private void AddPnIrtSwitchBridgingDelayAttribute()
        {
            // Unlike the FFW variant, a bridging delay of 0 is omitted here; the value is cast to
            // int.
            if (m_InterfaceSubmoduleItem.MaxBridgeDelay != 0)
            {
                m_Interface.AttributeAccess.AddAnyAttribute("PnIrtSwitchBridgingDelay", (int)m_InterfaceSubmoduleItem.MaxBridgeDelay);
            }
        }

        #region MRP-Attributes

        /// <summary>
        /// Add only valid roles i.e. (""Manager (Auto)",Manager", "Client") which we support in CFM3 .
        /// </summary>
        private void AddPnMrpRoleAttribute()
        {
            // NotInRing is always the first entry and the default. Example: MrSupportedRoles
            // {"Client","Manager"} gives [NotInRing, Client, Manager] in array order, and a
            // duplicated name is added twice.
            PnConfigLib.DataModel.AttributeUtilities.Enumerated mrpRole = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
            List<PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole> pnMrpRoleList = new List<PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole>();
            pnMrpRoleList.Add(PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.NotInRing);
            mrpRole.DefaultValue = PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.NotInRing;

            // MrSupportedRoles is iterated without a null check, so it must be present whenever
            // ConvertMrp reaches this method.
            foreach (string mrpRoleValue in m_InterfaceSubmoduleItem.MrSupportedRoles)
            {
                switch (mrpRoleValue)
                {
                    case s_MrpRoleManagerAuto:
                        pnMrpRoleList.Add(PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.NormManagerAuto);
                        break;

                    case s_MrpRoleManager:
                        pnMrpRoleList.Add(PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.Manager);
                        break;

                    case s_MrpRoleClient:
                        pnMrpRoleList.Add(PnConfigLib.HWCNBL.Constants.AttributeValues.PnMrpRole.Client);
                        break;

                    default:
                        break;
                }
            }

            mrpRole.SetList(pnMrpRoleList.Cast<object>());
            m_Interface.AttributeAccess.AddAnyAttribute("PnMrpRole", mrpRole);

        }

        private void AddPnMrpSupportedMultipleRoleAttribute()
        {
            // Nothing is written unless the submodule declares multiple simultaneous roles.
            if ((m_InterfaceSubmoduleItem == null) || (!m_InterfaceSubmoduleItem.IsMrSupportedMultipleRoles))
            {
                return;
            }

            PnConfigLib.DataModel.AttributeUtilities.Enumerated pnMrpSupportedMultipleRole = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
            List<int> pnMrpSupportedMultipleRoleList = new List<int>();

            // specifies if this IO device supports PDEV with more than one MRP role at any given time
            // this is the case if e.g. "MEDIACLIENT" and "MEDIAMANAGER" are specifies as value in the MRPRoleSupported attribute
            foreach (GSDI.MediaRedundancyRoles mrpRole in m_InterfaceSubmoduleItem.MrSupportedMultipleRoles)
            {
                // Each interpreter role maps to one catalog value, and unlisted roles are skipped.
                // No default value is set on this Enumerated, unlike the single-role list.
                switch (mrpRole)
                {
                    case GSDI.MediaRedundancyRoles.MRP_ROLE_CLIENT:
                        pnMrpSupportedMultipleRoleList.Add((int)HWCNBLConstants.PnMrpSupportedMultipleRole.Client);
                        break;

                    case GSDI.MediaRedundancyRoles.MRP_ROLE_MANAGER:
                        pnMrpSupportedMultipleRoleList.Add((int)HWCNBLConstants.PnMrpSupportedMultipleRole.Manager);
                        break;

                    case GSDI.MediaRedundancyRoles.MRP_ROLE_AUTOMANAGER:
                        pnMrpSupportedMultipleRoleList.Add((int)HWCNBLConstants.PnMrpSupportedMultipleRole.ManagerAuto);
                        break;
                }
            }

            pnMrpSupportedMultipleRole.SetList(pnMrpSupportedMultipleRoleList.Cast<object>());

            m_Interface.AttributeAccess.AddAnyAttribute("PnMrpSupportedMultipleRole", pnMrpSupportedMultipleRole);
        }

        private void AddPnMrpMaxInstancesAttribute()
        {
            if (m_InterfaceSubmoduleItem == null)
            {
                return;
            }

            // ConvertMrp has already ensured a non-null submodule. MaxMRPInstances is written even
            // when 0.
            this.m_Interface.AttributeAccess.AddAnyAttribute("PnMrpMaxInstances", m_InterfaceSubmoduleItem.MaxMRPInstances);
        }

        /// <summary>
        /// Attribute determines whether the IO device supports an additional MRT (Media Redundancy for planned duplication) on the profile.
        /// </summary>
        private void AddPnIrtMrtSupportedAttribute()
        {
            if (m_InterfaceSubmoduleItem != null)
            {
                // Written as true or false for IRT clusters that support MRP.
                this.m_Interface.AttributeAccess.AddAnyAttribute("PnIrtMediaRedTimerSupported", m_InterfaceSubmoduleItem.IsMrtSupported);
            }
        }

        private void AddPnIrtFragmentationTypeAttribute()
        {
            //Return if there is no interface submodule.
            if (m_InterfaceSubmoduleItem == null)
            {
                return;
            }

            //Return if no fragmentation type is defined.
            if (m_InterfaceSubmoduleItem.FragmentationType == GSDI.FragmentationTypes.none)
            {
                // Because none returns early, the attribute is written only for red or yellow
                // fragmentation.
                return;
            }

            PnConfigLib.DataModel.AttributeUtilities.Enumerated pnIrtFragmentationType = new PnConfigLib.DataModel.AttributeUtilities.Enumerated();
            List<byte> pnIrtFragmentationTypeList = new List<byte>();
            // For the two handled values the list holds exactly one entry, which is also the
            // default: ntsc_red gives [Red] with default Red, and ntsc_yellow gives [Yellow] with
            // default Yellow. Any other value would leave an empty list with default none.
            pnIrtFragmentationType.DefaultValue = (byte)HWCNBLConstants.PnIrtFragmentationType.none;

            switch (m_InterfaceSubmoduleItem.FragmentationType)
            {
                case GSDI.FragmentationTypes.none:
                    break;

                case GSDI.FragmentationTypes.ntsc_red:
                    pnIrtFragmentationTypeList.Add((byte)HWCNBLConstants.PnIrtFragmentationType.Red);
                    pnIrtFragmentationType.DefaultValue = (byte)HWCNBLConstants.PnIrtFragmentationType.Red;
                    break;

                case GSDI.FragmentationTypes.ntsc_yellow:
                    pnIrtFragmentationTypeList.Add((byte)HWCNBLConstants.PnIrtFragmentationType.Yellow);
                    pnIrtFragmentationType.DefaultValue = (byte)HWCNBLConstants.PnIrtFragmentationType.Yellow;
                    break;
            }

            pnIrtFragmentationType.SetList(pnIrtFragmentationTypeList.Cast<object>());
            m_Interface.AttributeAccess.AddAnyAttribute("PnIrtFragmentationType", pnIrtFragmentationType);
        }

        #endregion
        #endregion
    }
}
