namespace PnConfigLib.HWCNBL.Utilities
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using Basics;
  using Common;
  using DataModel.AttributeUtilities;
  using DataModel.PCLObjects;
  using Enums;
  using Constants.AttributeValues;

  /// <summary>
  /// Utility class for methods called via supplement generator method calls
  /// </summary>
  internal static class CompileUtility
  {
    /// <summary>
    /// method for generating synchronisation data information needed for PD with MRP card
    /// </summary>
    /// <param name="methodData">method data container</param>
    /// <param name="interfaceSubmodule">Interface submodule</param>
    /// <param name="syncDomain">Sync domain module</param>
    /// <param name="interfaceType">interface type</param>
    /// <returns>true if data is okay false otherwise</returns>
    internal static bool FillPdSyncDataStruct(IMethodData methodData, DataModel.PCLObjects.Interface interfaceSubmodule, SyncDomain syncDomain, PnInterfaceType interfaceType)
    {
      // The result stays false unless the sync data is non-empty; an empty array counts as failure
      // just like null.
      methodData.ReturnValue = false;
      byte[] pdSyncData = Utility.GetPdSyncData(syncDomain, interfaceType, interfaceSubmodule);
      if (pdSyncData == null || pdSyncData.Length == 0)
      {
        return false;
      }

      methodData.Arguments["PdSyncDataStructEntry"] = pdSyncData;
      return true;
    }

    /// <summary>
    /// Method for generating 'Adjust' data information for online configuration needed for PD with MRP card
    /// </summary>
    /// <param name="methodData">method data container</param>
    /// <param name="portModule">Port module</param>
    /// <param name="interfaceType">interface type</param>
    internal static void GetPDPortDataAdjust(IMethodData methodData, Port portModule, PnInterfaceType interfaceType)
    {
      methodData.ReturnValue = false;

      var isRecordNeeded = false;
      // Only the presence of the "isRecordwithoutHeader" key matters, not its value; with it, the
      // bare TLV sub block is returned instead of a wrapped dataset.
      for (int i = 0; i < methodData.Arguments.Count; i++)
      {
        if (methodData.Arguments.AllKeys[i] == "isRecordwithoutHeader")
        {
          isRecordNeeded = true;
        }
      }

      if (!ConfigUtility.IsPDPortDataAdjustToGenerate(portModule))
      {
        // Without the header-less flag, the result stays false when no adjust data is needed; with
        // the flag it becomes null, which tells the caller the record is simply absent.
        if (isRecordNeeded)
        {
          methodData.ReturnValue = null;
        }
      }
      else
      {
        byte[] tlvSubBlock = GetTlvSubBlockForPortDataAdjust(portModule, interfaceType);
        if (tlvSubBlock == null)
        {
          // ReturnValue stays false when the sub block cannot be built, for example when the port
          // has no container.
          return;
        }

        if (isRecordNeeded)
        {
          methodData.ReturnValue = tlvSubBlock;
        }
        else
        {
          var parameterDSstruct = new ParameterDatasetStruct();
          // The sub block is wrapped in parameter dataset 32815, and the wrapped bytes go into
          // PdPortDataBlockEntry.
          parameterDSstruct.ParaDSNumber = 32815;
          parameterDSstruct.AddParaBlock(tlvSubBlock);

          methodData.Arguments["PdPortDataBlockEntry"] = parameterDSstruct.ToByteArray;
          methodData.ReturnValue = true;
        }
      }
    }

    /// <summary>
    /// Method for generating 'Check' data information for online configuration needed for PD with MRP card
    /// </summary>
    /// <param name="methodData">method data container</param>
    /// <param name="portModule">Port module</param>
    /// <param name="interfaceSubmodule">Interface submodule</param>
    /// <param name="interfaceType">interface type</param>
    internal static void GetPDPortDataCheck(IMethodData methodData, Port portModule, DataModel.PCLObjects.Interface interfaceSubmodule, PnInterfaceType interfaceType)
    {
      methodData.ReturnValue = false;
      if (interfaceSubmodule == null)
      {
        System.Diagnostics.Debug.Fail("Interfacesubmodule can not be reached from Port:" + portModule);
        return;
      }

      // When the interface does not need PD port data checks, ReturnValue stays false; null below
      // means checks are allowed but none apply to this port.
      if (!ConfigUtility.PdevCheckForPDPortData(interfaceSubmodule))
      {
        return;
      }

      // IsPDPortDataCheckToGenerate fills this instance, and the same flags then choose the check
      // blocks that are built.
      var usedPdPortData = new ConfigUtility.PDPortData();
      if (!ConfigUtility.IsPDPortDataCheckToGenerate(portModule, interfaceType, usedPdPortData))
      {
        methodData.ReturnValue = null;
        return;
      }

      byte[] tlvSubBlock = GetTlvSubBlockForPortDataCheck(portModule, interfaceType, usedPdPortData);
      if (tlvSubBlock == null)
      {
        methodData.ReturnValue = false;
      }

      // The true assigned here replaces the false set just above, so a null sub block is still
      // stored with a true result.
      methodData.ReturnValue = true;
      methodData.Arguments["PdPortDataBlockEntry"] = tlvSubBlock;
    }

    /// <summary>
    /// Method for generating 'Adjust' fiber optic type data information for online configuration needed for PD AND IO Controller or IO Supervisor
    /// </summary>
    /// <param name="portModule">Port module</param>
    /// <returns>TLV record data serialized as byte array</returns>
    internal static byte[] GetPdPortFoDataAdjust(Port portModule)
    {
      var pdPortFoDataAdjust = new PDPortFODataAdjustStruct();
      pdPortFoDataAdjust.FiberOpticType = 4u;
      pdPortFoDataAdjust.FiberOpticCableType = 1u;

      var fiberOpticAccess = new AttributeAccessCode();
      long fiberOptic = portModule.AttributeAccess.GetAnyAttribute("PnFiberOptic", fiberOpticAccess, 0L);
      if (fiberOpticAccess.IsOkay)
      {
        // The upper 32 bits of the PnFiberOptic attribute become FiberOpticType and the lower 32
        // bits FiberOpticCableType; for example 0x0000000400000001 gives type 4 and cable type 1,
        // the same as the defaults kept when the attribute cannot be read.
        pdPortFoDataAdjust.FiberOpticType = (uint)((Convert.ToUInt64(fiberOptic, CultureInfo.InvariantCulture) & 0xFFFFFFFF00000000UL) >> 32);
        pdPortFoDataAdjust.FiberOpticCableType = (uint)(fiberOptic & 0xFFFFFFFFL);
      }

      return pdPortFoDataAdjust.ToByteArray;
    }

    /// <summary>
    /// Method for generating 'Adjust' fiber optic type data information for online configuration needed for PD
    /// </summary>
    /// <param name="methodData">method data container</param>
    /// <param name="portModule">Port module</param>
    /// <param name="interfaceSubmodule">Interface submodule</param>
    internal static void GetPDPortFoDataAdjust(IMethodData methodData, Port portModule, DataModel.PCLObjects.Interface interfaceSubmodule)
    {
      methodData.ReturnValue = false;

      if (!ConfigUtility.IsFoPortActivated(portModule))
      {
        return;
      }

      if (interfaceSubmodule == null)
      {
        System.Diagnostics.Debug.Fail("Interfacesubmodule can not be reached from Port:" + portModule);
        return;
      }

      byte[] portDataBlock = GetPdPortFoDataAdjust(portModule);

      ParameterDatasetStruct parameterDSstruct = null;
      // Only interfaces whose parent is a DecentralDevice get the dataset wrapper with number
      // 32866; for any other parent nothing is stored, yet the result is still true.
      if (interfaceSubmodule.ParentObject is DecentralDevice)
      {
        parameterDSstruct = new ParameterDatasetStruct();
      }

      if (parameterDSstruct != null)
      {
        parameterDSstruct.ParaDSNumber = 32866;
        parameterDSstruct.ParaDSIdentifier = 0;
        parameterDSstruct.AddParaBlock(portDataBlock);

        methodData.Arguments["PdPortDataBlockEntry"] = parameterDSstruct.ToByteArray;
      }

      methodData.ReturnValue = true;
    }

    /// <summary>
    /// Method for generating 'Check' fiber optic type data information for online configuration needed for PD
    /// </summary>
    /// <returns>Fiber Optic Check TLV record data serialized as byte array</returns>
    internal static byte[] GetPdPortFoDataCheck()
    {
      var pdPortFoDataCheck = new PDPortFODataCheckStruct();

      //set values to: ignore diagnosis
      pdPortFoDataCheck.MaintenanceRequiredPowerBudget = 2147483668u;
      pdPortFoDataCheck.MaintenanceDemandedPowerBudget = 2147483648u;
      pdPortFoDataCheck.ErrorPowerBudget = 0;

      return pdPortFoDataCheck.ToByteArray;
    }

    /// <summary>
    /// Method for generating 'Check' fiber optic data information for online configuration needed for PD
    /// </summary>
    /// <param name="methodData">method data container</param>
    /// <param name="portModule">Port module</param>
    internal static void GetPDPortFoDataCheck(IMethodData methodData, Port portModule)
    {
      methodData.ReturnValue = false;

      if (!ConfigUtility.IsFoPortActivated(portModule))
      {
        return;
      }

      if (!ConfigUtility.IsPDPortFoDataCheckToGenerate(portModule))
      {
        return;
      }

      // The interface is looked up only so that the method stops when it cannot be found; the
      // check record itself does not depend on it.
      var interfaceSubmodule = NavigationUtilities.GetInterfaceOfPort(portModule);
      if (interfaceSubmodule == null)
      {
        System.Diagnostics.Debug.Fail("Interfacesubmodule can not be reached from Port:" + portModule);
        return;
      }

      byte[] portDataBlock = GetPdPortFoDataCheck();

      // Unlike the adjust variant, the bare check block is returned directly as ReturnValue and
      // not stored in Arguments.
      methodData.ReturnValue = portDataBlock;
    }

    /// <summary>
    /// Composing the byte[] content of TLV subblock "AdjustPortData".
    /// This method is also called by method "CompileUtility.GetPDPortDataAdjust" for PD
    /// </summary>
    /// <param name="portModule">Port-Module</param>
    /// <param name="interfaceType">Interface type</param>
    /// <returns>Byte content of TLV subblock</returns>
    internal static byte[] GetTlvSubBlockForPortDataAdjust(Port portModule, PnInterfaceType interfaceType)
    {
      PclObject parent = NavigationUtilities.GetContainer(portModule);
      if (parent == null)
      {
        System.Diagnostics.Debug.Fail("Parent can not be reached from Port:" + portModule);
        return null;
      }

      int slotNumber = ConfigUtility.GetSlotNumberOfPort(portModule);
      var attributeAccess = new AttributeAccessCode();
      bool portIsDeactivated = portModule.AttributeAccess.GetAnyAttribute<bool>("PnPortDeactivated", attributeAccess.GetNew(), false);
      bool adjustMauTypeSubBlockToBeGenerated = ConfigUtility.IsAdjustMauTypeSubBlockToGenerate(portModule);
      // The domain boundary sub block needs both a nonzero PnIrtPortSyncDomainBoundary attribute
      // and the configuration check; an unreadable attribute counts as 0 and suppresses the sub
      // block.
      bool adjustDomainBoundarySubBlockToBeGenerated = portModule.AttributeAccess.GetAnyAttribute<uint>("PnIrtPortSyncDomainBoundary", new AttributeAccessCode(), 0u) > 0 && ConfigUtility.IsAdjustDomainBoundaryToGenerate(portModule);
      bool adjustDcpBoundarySubBlockToBeGenerated = portModule.AttributeAccess.GetAnyAttribute<uint>("PnDCPBoundary", new AttributeAccessCode(), 0u) != 0;
      bool adjustP2PBoundarySubBlockToBeGenerated = portModule.AttributeAccess.GetAnyAttribute<uint>("PnPTPBoundary", new AttributeAccessCode(), 0u) != 0;

      var tlvParamSubBlock = new TlvParamSubBlockStruct();
      tlvParamSubBlock.ParaBlockType = 514;
      tlvParamSubBlock.TLVParamSlotNumber = (ushort)slotNumber;
      tlvParamSubBlock.TLVParamSubSlotNumber = (ushort)portModule.AttributeAccess.GetAnyAttribute<int>("PnSubslotNumber", new AttributeAccessCode(), 0);

      //DomainBoundarySubBlock
      if (adjustDomainBoundarySubBlockToBeGenerated)
      {
        var adjustDomainBoundarySubBlock = new AdjustDomainBoundarySubBlockStruct();
        adjustDomainBoundarySubBlock.DomainBoundaryIngress = 1u;
        adjustDomainBoundarySubBlock.DomainBoundaryEgress  = 1u;
        adjustDomainBoundarySubBlock.AdjustProperties = 0; //AdjustProperties parameter has to be cleared.

        tlvParamSubBlock.AddSubblock(adjustDomainBoundarySubBlock.ToByteArray);
      }

      //MauTypeSubBlock
      if (adjustMauTypeSubBlockToBeGenerated)
      {
        var adjustMauTypeSubBlock = new AdjustMauTypeSubBlockStruct();
        adjustMauTypeSubBlock.ParaBlockType = 526;
        adjustMauTypeSubBlock.MAUType = (int)portModule.AttributeAccess.GetAnyAttribute<uint>("PnEthernetMediumDuplex", new AttributeAccessCode(), 0u);
        adjustMauTypeSubBlock.AdjustProperties = 0; //AdjustProperties parameter has to be cleared on this version

        tlvParamSubBlock.AddSubblock(adjustMauTypeSubBlock.ToByteArray);
      }

      // if the port is deactivated the MAUType for this port shall be 0x0002 (so the device does shutdown the port)
      if (portIsDeactivated)
      {
        var adjustMauTypeSubBlock = new AdjustMauTypeSubBlockStruct();
        adjustMauTypeSubBlock.ParaBlockType = 539;
        adjustMauTypeSubBlock.MAUType = 2;
        adjustMauTypeSubBlock.AdjustProperties = 0; //AdjustProperties parameter has to be cleared on this version

        tlvParamSubBlock.AddSubblock(adjustMauTypeSubBlock.ToByteArray);
      }

      //PeerToPeerBoundarySubBlock
      if (!portIsDeactivated && adjustP2PBoundarySubBlockToBeGenerated)
      {
        var adjustPeerToPeerBoundarySubBlock = new AdjustPeerToPeerBoundarySubBlockStruct();

        uint peerToPeerBoundary = 1u;
        // GetInterfaceOfPort is dereferenced directly here; this branch assumes the port always
        // reaches an interface submodule.
        bool delayMeasurementSupported = NavigationUtilities.GetInterfaceOfPort(portModule).AttributeAccess.GetAnyAttribute<bool>("PnDelayMeasurementSupported", new AttributeAccessCode(), false);
        List<PnIrtSupportedSyncProtocols> suppSyncProtocols = ConfigUtility.GetSuppSyncProtocols(parent);
        if (delayMeasurementSupported || suppSyncProtocols.Contains(PnIrtSupportedSyncProtocols.RTSync))
        {
          // Bit value 2 is added to the base value 1 when the interface supports delay measurement
          // or the parent supports RTSync, so the written boundary is either 1 or 3.
          peerToPeerBoundary = peerToPeerBoundary + 2u;
        }

        adjustPeerToPeerBoundarySubBlock.PeerToPeerBoundary = peerToPeerBoundary;

        tlvParamSubBlock.AddSubblock(adjustPeerToPeerBoundarySubBlock.ToByteArray);
      }

      //DcpBoundarySubBlock
      if (!portIsDeactivated && adjustDcpBoundarySubBlockToBeGenerated)
      {
        var adjustDcpBoundarySubBlock = new AdjustDcpBoundarySubBlockStruct();
        adjustDcpBoundarySubBlock.DCPBoundary = 3u;
        adjustDcpBoundarySubBlock.AdjustProperties = 0;

        tlvParamSubBlock.AddSubblock(adjustDcpBoundarySubBlock.ToByteArray);
      }

      //AdjustPreambleLengthSubBlock
      bool preambleShouldBeGenerated = false;
      // The preamble sub block is driven only by the PnIrtGenerateAdjustPreambleLengthV14
      // attribute and is always dropped for a deactivated port.
      preambleShouldBeGenerated = preambleShouldBeGenerated | portModule.AttributeAccess.GetAnyAttribute<bool>("PnIrtGenerateAdjustPreambleLengthV14", attributeAccess.GetNew(), false);
      preambleShouldBeGenerated = preambleShouldBeGenerated & !portIsDeactivated;

      if (preambleShouldBeGenerated)
      {
        var adjustPreambleLengthSubBlock = new AdjustPreambleLengthSubBlockStruct();
        adjustPreambleLengthSubBlock.PreambleLength =
          portModule.AttributeAccess.GetAnyAttribute<bool>("PnIrtUsingShortPreamble", attributeAccess.GetNew(), false) ? 1 : 0;
        tlvParamSubBlock.AddSubblock(adjustPreambleLengthSubBlock.ToByteArray);
      }

      return tlvParamSubBlock.ToByteArray;
    }

    /// <summary>
    /// Composing the byte[] content of TLV subblock "CheckPortData".
    /// This method is also called by method "PortCompilePdData.GetPDPortDataCheck" to get TLV subblock
    /// </summary>
    /// <param name="portModule">Port-Module</param>
    /// <param name="interfaceType">Interface type</param>
    /// <param name="pdPortData">Holding the flags of "ReservedInterfaceSubmodule-&gt;UsedPdPortDataEntries"</param>
    /// <returns>Byte content of TLV subblock</returns>
    internal static byte[] GetTlvSubBlockForPortDataCheck(Port portModule, PnInterfaceType interfaceType, ConfigUtility.PDPortData pdPortData)
    {
      int slotNumber = ConfigUtility.GetSlotNumberOfPort(portModule);

      var tlvParamSubBlock = new TlvParamSubBlockStruct();
      tlvParamSubBlock.ParaBlockType = 512;
      tlvParamSubBlock.TLVParamSlotNumber = (ushort)slotNumber;
      tlvParamSubBlock.TLVParamSubSlotNumber = (ushort)portModule.AttributeAccess.GetAnyAttribute<int>("PnSubslotNumber", new AttributeAccessCode(), 0);
      // The cast assumes GetPartnerPorts returns a List<Port>, because the line delay builder
      // takes the list by ref.
      var partnerPorts = portModule.GetPartnerPorts();
      //collect peer infos
      tlvParamSubBlock.AddSubblock(ConfigUtility.CreateCheckPeersBlock(portModule, pdPortData, partnerPorts));
      tlvParamSubBlock.AddSubblock(ConfigUtility.CreateLineDelayBlock(ref pdPortData, ref portModule, ref partnerPorts));
      //create different blocks
      tlvParamSubBlock.AddSubblock(ConfigUtility.CreateMauTypeBlock(ref pdPortData));
      tlvParamSubBlock.AddSubblock(ConfigUtility.CreateLinkStateBlock(ref pdPortData));
      tlvParamSubBlock.AddSubblock(ConfigUtility.CreateSyncDifferenceBlock(ref pdPortData));
      tlvParamSubBlock.AddSubblock(ConfigUtility.CreateMauTypeDifferenceBlock(ref pdPortData));

      return tlvParamSubBlock.ToByteArray;
    }
  }
}
