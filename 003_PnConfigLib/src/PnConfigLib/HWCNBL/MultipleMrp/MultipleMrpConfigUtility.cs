using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Mrp;
using PnConfigLib.HWCNBL.Utilities;
using PNResult = PnConfigLib.HWCNBL.Utilities.PnNameOfStationConverter.DnsNameConvertStatus;

namespace PnConfigLib.HWCNBL.MultipleMrp
{
    /// <summary>
    /// Builds the MRP records for single and multiple MRP instances.
    /// </summary>
    internal static class MultipleMrpConfigUtility
    {
        /// <summary>
        /// Default Mrp Domain name.
        /// </summary>
        internal const string s_MrpDomainDefaultName = "mrpdomain-1";

        /// <summary>
        /// Calculates the pn mrp domain uuid.
        /// </summary>
        /// <param name="interfaceSubmodule">The interface submodule.</param>
        /// <param name="isMultipleInstanceActive">if set to <c>true</c> [is multiple instance active].</param>
        /// <param name="instanceNumber">The instance number.</param>
        /// <returns>byte[].</returns>
        internal static byte[] GenerateMrpUuid(Interface interfaceSubmodule, bool isMultipleInstanceActive = false, int instanceNumber = 0)
        {
            MrpDomainInstance mrpDomainInstance = null;
            if (interfaceSubmodule != null && interfaceSubmodule.MrpDomainInstances != null && interfaceSubmodule.MrpDomainInstances.Count > 0)
            {
                if (!isMultipleInstanceActive)
                {
                    // With multiple instances inactive, only the first domain instance is used and
                    // instanceNumber is ignored.
                    mrpDomainInstance = interfaceSubmodule.MrpDomainInstances.First();
                }
                else
                {
                    // In multiple-instance mode instanceNumber is one-based, so it must be 1 or
                    // more; a number above the instance count falls back to the default domain
                    // name, and 0 here would index -1 and throw.
                    mrpDomainInstance = instanceNumber <= interfaceSubmodule.MrpDomainInstances.Count ? interfaceSubmodule.MrpDomainInstances[instanceNumber - 1] : null; // list index starts with zero
                }
            }

            // Falls back to the default domain name when there is no interface, no domain instance
            // list, or no Name attribute, so every interface still gets a domain UUID.
            string mrpDomainName = (mrpDomainInstance == null) ? s_MrpDomainDefaultName : mrpDomainInstance.AttributeAccess.GetAnyAttribute<string>("Name", new DataModel.AttributeUtilities.AttributeAccessCode(), s_MrpDomainDefaultName);
            string encodedUTF8MrpDomainName;

            // Encode NameOfStation
            PNResult result = PnNameOfStationConverter.EncodePnNameOfStation(mrpDomainName, null, null, out encodedUTF8MrpDomainName);
            // A name that fails NameOfStation encoding gives the all-0xFF UUID (16 bytes of 255)
            // instead of an exception, so record building always goes on.
            if (result != PNResult.OK || encodedUTF8MrpDomainName == null)
            {
                Debug.Fail("Unconvertible Domain Name. Using default MRP-Domain UUID.");
                return new byte[] { 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255 };
            }

            // Get bytes, pad and run MD5
            UTF8Encoding passwordEncoding = new UTF8Encoding();
            // The MD5 digest of the encoded name's UTF-8 bytes is the domain UUID. Any two
            // interfaces with the same domain name get the same UUID, and that match is what puts
            // them in one domain.
            byte[] encodedUTF8MrpDomainNameBytes = passwordEncoding.GetBytes(encodedUTF8MrpDomainName);
            byte[] digest;
            bool success = MD5Encryptor.Encrypt(encodedUTF8MrpDomainNameBytes, out digest);
            // A failed digest gives the same all-0xFF UUID as an unencodable name.
            if (!success)
            {
                Debug.Fail("MD5 Encryption failed. Using default MRP-Domain UUID.");
                return new byte[] { 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255 };
            }

            return digest;
        }

        /// <summary>
        /// Gets the PD interface MRP V1.x records for the MRP autoconfiguration.
        /// Instance adjustment: 1 record per instance. Role adjustment: 1 record per instance.
        /// </summary>
        /// <param name="interfaceSubmodule"> interfaceSubmodule.</param>
        /// <returns>byte[].</returns>
        internal static byte[] GetPDInterfaceMultipleMrpDataAdjust(Interface interfaceSubmodule)
        {
            DataModel.AttributeUtilities.AttributeAccessCode codeFk = new DataModel.AttributeUtilities.AttributeAccessCode();
            // The maximum instance count from the device is only the loop bound; records are
            // written only for instances whose role produces one.
            uint iMrpInstances = interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(Constants.Attributes.Attribute_PnMrpMaxInstances, new PnConfigLib.DataModel.AttributeUtilities.AttributeAccessCode(), 0);

            PdInterfaceMrpDataAdjustStructV11 interfaceDataAdjustBlockV11 = new PdInterfaceMrpDataAdjustStructV11();
            // numberOfInstances: Important for faulty MRP configuration, only the correct instances should be written
            // not on fixed number of MaxInstances as 2 MRP instances can be configured in maxInstance =4 config, to avoid config discrepancy
            byte numberOfInstances = 0;
            // Without multiple instances exactly one pass is made, whatever the maximum instance
            // count says.
            if (!MultipleMrpUtilities.IsMultipleInstancesActive(interfaceSubmodule))
            {
                iMrpInstances = 1;
            }

            // instance is zero-based here, but GenerateMrpUuid and GetMultipleRole take one-based
            // numbers, hence instance + 1.
            for (int instance = 0; instance < iMrpInstances; instance++)
            {
                PDInterfaceMrpDataAdjustStruct singleInstanceBlock = new PDInterfaceMrpDataAdjustStruct();
                // MrpInstance takes the zero-based loop index, so it matches the instance number
                // in the check and port records even when not-in-ring instances are skipped.
                singleInstanceBlock.MrpInstance = (byte)instance;
                // When multiple instances are not available at all, the UUID always comes from the
                // first or default domain.
                if (!MultipleMrpUtilities.IsMultipleInstancesAvailable(interfaceSubmodule))
                {
                    singleInstanceBlock.MrpDomainUUID = GenerateMrpUuid(interfaceSubmodule, false, 0);
                }
                else
                {
                    singleInstanceBlock.MrpDomainUUID = GenerateMrpUuid(interfaceSubmodule, MultipleMrpUtilities.IsMultipleInstancesActive(interfaceSubmodule), instance + 1);
                }

                // Instances beyond the configured list, or null entries, get the default domain
                // name, so the name always matches the name that GenerateMrpUuid hashed for them.
                if (interfaceSubmodule.MrpDomainInstances != null && interfaceSubmodule.MrpDomainInstances.Count > instance)
                {
                    MrpDomainInstance domainInstance = interfaceSubmodule.MrpDomainInstances[instance];
                    if (domainInstance == null)
                    {
                        singleInstanceBlock.MrpDomainName = s_MrpDomainDefaultName;
                    }
                    else
                    {
                        string mrpEncodedPnName = string.Empty;
                        PNResult result = PnNameOfStationConverter.EncodePnNameOfStation(AttributeUtilities.GetName(domainInstance), null, null, out mrpEncodedPnName);

                        if (result != PNResult.OK)
                        {
                            Debug.Fail("unconvertible Domain Name.");
                        }

                        // After a failed encoding the name falls back to the default only when the
                        // output is empty; otherwise the encoder's output is written as it is.
                        singleInstanceBlock.MrpDomainName = string.IsNullOrEmpty(mrpEncodedPnName) ? s_MrpDomainDefaultName : mrpEncodedPnName;
                    }
                }
                else
                {
                    singleInstanceBlock.MrpDomainName = s_MrpDomainDefaultName;
                }

                switch (MultipleMrpUtilities.GetMultipleRole(interfaceSubmodule, instance + 1))
                {
                    case Constants.AttributeValues.PnMrpRole.NotInRing:
                        // A not-in-ring role writes a role-0 record only for the first instance,
                        // so a single-ring or unused interface still sends one record.
                        if (instance == 0) // adjust 1st instance only for not in ring
                        {
                            singleInstanceBlock.MrpRole = 0;
                            interfaceDataAdjustBlockV11.AddSubblock(singleInstanceBlock.ToByteArray);
                            ++numberOfInstances;
                        }

                        break;
                    case Constants.AttributeValues.PnMrpRole.Client:
                        singleInstanceBlock.MrpRole = 1;
                        MrpClientParamsSubBlockStruct clientParamsSubBlockStruct = new MrpClientParamsSubBlockStruct();
                        clientParamsSubBlockStruct.MrpLNKdownT = 20;
                        clientParamsSubBlockStruct.MrpLNKupT = 20;
                        clientParamsSubBlockStruct.MrpLNKNRmax = 4;
                        singleInstanceBlock.AddSubblock(clientParamsSubBlockStruct.ToByteArray);

                        interfaceDataAdjustBlockV11.AddSubblock(singleInstanceBlock.ToByteArray);
                        ++numberOfInstances;
                        break;
                    case Constants.AttributeValues.PnMrpRole.Manager:
                        singleInstanceBlock.MrpRole = 2;
                        MrpManagerParamsSubBlockStruct managerParamsSubBlockStruct = new MrpManagerParamsSubBlockStruct();
                        // codeFk shows whether a manager priority is configured; if it is not, a
                        // vendor-specific default may replace the generic one below.
                        managerParamsSubBlockStruct.MrpPrio = interfaceSubmodule.AttributeAccess.GetAnyAttribute<int>(Constants.Attributes.Attribute_PnMrpManagerPriority, codeFk.GetNew(), Constants.DefaultValues.MrpManagerPriority);

                        // Check for HMI manager, set on it the prio to 0xA000
                        if (!codeFk.IsOkay)
                        {
                            // A missing vendor ID is read as the Siemens vendor ID, so the
                            // operating-mode check is made in that case as well.
                            int vendorID = interfaceSubmodule.AttributeAccess.GetAnyAttribute<int>(Constants.Attributes.Attribute_PnVendorId, new DataModel.AttributeUtilities.AttributeAccessCode(), Constants.DefaultValues.SiemensVendorId);
                            if (vendorID == Constants.DefaultValues.SiemensVendorId)
                            {
                                codeFk.Reset();
                                uint operatingMode = interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(Constants.Attributes.Attribute_PnIoOperatingMode, codeFk, 0u);
                                if (codeFk.IsOkay)
                                {
                                    // Operating mode 2 selects the HMI manager priority; any other
                                    // mode that reads successfully selects the IO-device priority.
                                    if (operatingMode == 2u)
                                    {
                                        managerParamsSubBlockStruct.MrpPrio = Constants.DefaultValues.MrpManagerPriorityMRM_HMI;
                                    }
                                    else
                                    {
                                        managerParamsSubBlockStruct.MrpPrio = Constants.DefaultValues.MrpManagerPriorityMRM_IODevice;
                                    }
                                }
                            }
                        }

                        managerParamsSubBlockStruct.MrpTOPchgT = 1;
                        managerParamsSubBlockStruct.MrpTOPNRmax = 3; // Renegotiation not used -> send 3
                        managerParamsSubBlockStruct.MrpTSTshortT = 10;
                        managerParamsSubBlockStruct.MrpTSTdefaultT = 20;
                        managerParamsSubBlockStruct.MrpTSTNRmax = 3;

                        singleInstanceBlock.AddSubblock(managerParamsSubBlockStruct.ToByteArray);
                        interfaceDataAdjustBlockV11.AddSubblock(singleInstanceBlock.ToByteArray);
                        ++numberOfInstances;
                        break;
                    // The automatic manager role uses the same priority and timing values as the
                    // plain manager role; only the role code, 3, differs.
                    case Constants.AttributeValues.PnMrpRole.NormManagerAuto:
                        singleInstanceBlock.MrpRole = 3;

                        MrpManagerParamsSubBlockStruct managerParamsSubBlockStructAuto = new MrpManagerParamsSubBlockStruct();
                        managerParamsSubBlockStructAuto.MrpPrio = interfaceSubmodule.AttributeAccess.GetAnyAttribute<int>(Constants.Attributes.Attribute_PnMrpManagerPriority, codeFk.GetNew(), Constants.DefaultValues.MrpManagerPriority);

                        // Check for HMI manager, set on it the prio to 0xA000
                        if (!codeFk.IsOkay)
                        {
                            int vendorID = interfaceSubmodule.AttributeAccess.GetAnyAttribute<int>(Constants.Attributes.Attribute_PnVendorId, new DataModel.AttributeUtilities.AttributeAccessCode(), Constants.DefaultValues.SiemensVendorId);
                            if (vendorID == Constants.DefaultValues.SiemensVendorId)
                            {
                                codeFk.Reset();
                                uint operatingMode = interfaceSubmodule.AttributeAccess.GetAnyAttribute<uint>(Constants.Attributes.Attribute_PnIoOperatingMode, codeFk, 0u);
                                if (codeFk.IsOkay)
                                {
                                    if (operatingMode == 2u)
                                    {
                                        managerParamsSubBlockStructAuto.MrpPrio = Constants.DefaultValues.MrpManagerPriorityMRM_HMI;
                                    }
                                    else
                                    {
                                        managerParamsSubBlockStructAuto.MrpPrio = Constants.DefaultValues.MrpManagerPriorityMRM_IODevice;
                                    }
                                }
                            }
                        }

                        managerParamsSubBlockStructAuto.MrpTOPchgT = 1;
                        managerParamsSubBlockStructAuto.MrpTOPNRmax = 3; // Renegotiation not used -> send 3
                        managerParamsSubBlockStructAuto.MrpTSTshortT = 10;
                        managerParamsSubBlockStructAuto.MrpTSTdefaultT = 20;
                        managerParamsSubBlockStructAuto.MrpTSTNRmax = 3;

                        singleInstanceBlock.AddSubblock(managerParamsSubBlockStructAuto.ToByteArray);
                        interfaceDataAdjustBlockV11.AddSubblock(singleInstanceBlock.ToByteArray);
                        ++numberOfInstances;
                        break;
                }
            }

            // The count written must equal the number of sub-blocks added, not the maximum
            // instance count.
            interfaceDataAdjustBlockV11.NumberOfMrpInstances = numberOfInstances;
            return interfaceDataAdjustBlockV11.ToByteArray;
        }

        /// <summary>
        /// Gets the PD interface MRP data check records, one record per configured instance.
        /// </summary>
        /// <param name="interfaceSubmodule"> interfaceSubmodule.</param>
        /// <param name="mrpDiagnosis">Check if diagnosis for Mrp is active (single instance mode).</param>
        /// <returns>byte[].</returns>
        internal static byte[] GetPDInterfaceMultipleMrpDataCheck(Interface interfaceSubmodule, bool mrpDiagnosis)
        {
            PdInterfaceMrpDataCheckStructV11 multipleMrpDataCheckBlock = new PdInterfaceMrpDataCheckStructV11();
            Constants.AttributeValues.PnMrpRole pnMrpRole = Constants.AttributeValues.PnMrpRole.NotInRing;
            byte numberOfActiveInstances = 0;

            if (!MultipleMrpUtilities.IsMultipleInstancesActive(interfaceSubmodule))
            {
                // In single-instance mode the caller's mrpDiagnosis flag is used and instance
                // number 1 is checked.
                SetMrpDataCheck(interfaceSubmodule, ref numberOfActiveInstances, pnMrpRole, mrpDiagnosis, multipleMrpDataCheckBlock, 1, false);
            }
            else
            {
                List<MrpDomainInstance> mrpDomainInstances = interfaceSubmodule.MrpDomainInstances;
                foreach (MrpDomainInstance mrpDomainInstance in mrpDomainInstances)
                {
                    // A missing instance number reads as 0. In the check record that gives an
                    // MrpInstance byte of 255, and GenerateMrpUuid would index -1 and throw.
                    int instanceNumber = mrpDomainInstance.AttributeAccess.GetAnyAttribute<int>(Constants.Attributes.Attribute_PnInstanceNumber, new DataModel.AttributeUtilities.AttributeAccessCode(), 0);
                    // In multiple-instance mode each instance's own PnInstanceDiagnostics value
                    // replaces the caller's flag.
                    mrpDiagnosis = mrpDomainInstance.AttributeAccess.GetAnyAttribute<bool>("PnInstanceDiagnostics", new DataModel.AttributeUtilities.AttributeAccessCode(), false);
                    SetMrpDataCheck(interfaceSubmodule, ref numberOfActiveInstances, pnMrpRole, mrpDiagnosis, multipleMrpDataCheckBlock, instanceNumber, true);
                }
            }

            multipleMrpDataCheckBlock.NumberOfMrpInstances = numberOfActiveInstances;
            return multipleMrpDataCheckBlock.ToByteArray;
        }

        /// <summary>
        /// Gets the PD check records for one instance.
        /// The instance record is empty for MRP-Role of the instance = not in ring.
        /// The instance record is filled as follows: (1 record per instance).
        /// - MRP-Role client: MRP_DomainUUID and MRP_Common are enabled. MRP_Role diagnostic is disabled.
        /// - MRP-Role manager: MRP_DomainUUID, MRP_Common and MRP_Role are enabled.
        /// No more error diagnostics are produced by the PD for a configuration problem of the MRP domain
        /// because the PLC has no influence on the MRP state machine and to write diagnostic events is resource-consuming.
        /// </summary>
        /// <param name="interfaceSubmodule"> interfaceSubmodule.</param>
        /// <param name="numberOfActiveInstances">Number of the active instances.</param>
        /// <param name="pnMrpRole">Role of Mrp instance.</param>
        /// <param name="mrpDiagnosis">Check if diagnosis for Mrp instance is active.</param>
        /// <param name="multipleMrpDataCheckBlock">The multiple mrp data check block.</param>
        /// <param name="instanceNumber">The instance number.</param>
        /// <param name="isMultipleInstancesActiveted">Check if multiple instances are activeted or not.</param>
        internal static void SetMrpDataCheck(Interface interfaceSubmodule, ref byte numberOfActiveInstances, Constants.AttributeValues.PnMrpRole pnMrpRole, bool mrpDiagnosis, PdInterfaceMrpDataCheckStructV11 multipleMrpDataCheckBlock, int instanceNumber, bool isMultipleInstancesActiveted = false)
        {
            PDInterfaceMrpDataCheckStruct singleInstanceBlock = new PDInterfaceMrpDataCheckStruct();
            // Instance numbers are one-based; the record field is zero-based, so instance 1 is
            // written as 0.
            singleInstanceBlock.MrpInstance = (byte)(instanceNumber - 1);
            singleInstanceBlock.MrpDomainUUID = GenerateMrpUuid(interfaceSubmodule, isMultipleInstancesActiveted, instanceNumber);

            // The pnMrpRole argument is always overwritten here, so the value the caller passes
            // has no effect.
            pnMrpRole = MultipleMrpUtilities.GetMultipleRole(interfaceSubmodule, instanceNumber);

            // The guard keeps instanceNumber from going below 0; after it, 0 means the first
            // instance.
            if (instanceNumber > 0)
            {
                instanceNumber--; // List starts with 0
            }

            switch (pnMrpRole)
            {
                case Constants.AttributeValues.PnMrpRole.NotInRing:
                    // As in the adjust record, only the first instance sends a not-in-ring record,
                    // and it has both checks turned off.
                    if (instanceNumber == 0)
                    {
                        singleInstanceBlock.MrpCheckMediaRedundancyManager = false;
                        singleInstanceBlock.MrpCheckMrpDomainUUID = false;

                        multipleMrpDataCheckBlock.AddSubblock(singleInstanceBlock.ToByteArray);
                        numberOfActiveInstances++;
                    }

                    break;
                case Constants.AttributeValues.PnMrpRole.Client:
                    // A client never checks the manager role; only its domain UUID check follows
                    // the diagnosis flag.
                    singleInstanceBlock.MrpCheckMediaRedundancyManager = false;
                    singleInstanceBlock.MrpCheckMrpDomainUUID = mrpDiagnosis;

                    multipleMrpDataCheckBlock.AddSubblock(singleInstanceBlock.ToByteArray);
                    numberOfActiveInstances++;
                    break;
                case Constants.AttributeValues.PnMrpRole.Manager:
                case Constants.AttributeValues.PnMrpRole.NormManagerAuto:
                    singleInstanceBlock.MrpCheckMediaRedundancyManager = mrpDiagnosis;
                    singleInstanceBlock.MrpCheckMrpDomainUUID = mrpDiagnosis;

                    multipleMrpDataCheckBlock.AddSubblock(singleInstanceBlock.ToByteArray);
                    numberOfActiveInstances++;
                    break;
            }
        }

        /// <summary>
        /// Gets the PD port MRP data adjust.
        /// </summary>
        /// <param name="portSubmodule">The port submodule.</param>
        /// <param name="returnValueOk">Is everthing ok.</param>
        /// <returns>An empty array if the port is null.
        /// Otherwise the byte array containg the payload of the record set.</returns>
        internal static byte[] GetPDPortMrpDataAdjust(Port portSubmodule, out bool returnValueOk)
        {
            if (portSubmodule == null)
            {
                returnValueOk = false;
                return new byte[0];
            }

            PDPortMrpDataAdjustStruct portDataAdjust = new PDPortMrpDataAdjustStruct();

            int instanceNumber = MultipleMrpUtilities.GetInstanceOfPort(portSubmodule);
            returnValueOk = true;
            // A port that belongs to no instance returns a number of 0 or less and is put on
            // instance 0.
            if (instanceNumber > 0)
            {
                portDataAdjust.MrpInstance = (byte)(instanceNumber - 1);
            }
            else
            {
                portDataAdjust.MrpInstance = 0;
            }

            Interface associatedInterface = NavigationUtilities.GetInterfaceOfPort(portSubmodule);
            // When multiple instances are active, an instanceNumber of 0 would make
            // GenerateMrpUuid index -1 and throw.
            portDataAdjust.MrpDomainUUID = GenerateMrpUuid(associatedInterface, MultipleMrpUtilities.IsMultipleInstancesActive(associatedInterface), instanceNumber);

            return portDataAdjust.ToByteArray;
        }
    }
}
