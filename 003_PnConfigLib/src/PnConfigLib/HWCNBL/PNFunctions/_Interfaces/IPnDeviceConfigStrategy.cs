/*
 * Declares what a device configuration strategy must supply. It covers AR settings (type, UUID,
 * properties, timeouts, retries, record data), device identity (vendor, device id, instance),
 * modules and submodules with their subslot data, and yes-or-no feature queries. InitializeArData
 * is the only member that takes the controller's Interface, and it returns nothing.
 */
using System;
using System.Collections.Generic;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.PNFunctions._Interfaces
{
  public interface IPnDeviceConfigStrategy
  {
    uint[] GetAPIs();

    uint GetArProperties();

    IList<Byte[]> GetARRecordData();

    UInt16 GetArType();

    Guid GetArUuid();

    /// <summary>
    /// T is inferred from defaultValue, so the caller picks the result type by the default it
    /// passes.
    /// </summary>
    T GetAttributeValue<T>(string attributeName, T defaultValue);

    UInt16 GetBlockVersion(int blocktype);

    bool GetCheckDeviceId();

    UInt16 GetCmiActivityTimeout();

    /// <summary>
    /// The module, submodule and api triple matches GetSubslotNumber and
    /// GetSubmodulePropertiesSubslotData. A uint from GetAPIs converts implicitly to the Int64 api.
    /// </summary>
    byte[] GetConfigurationSubslotData(PclObject module, PclObject submodule, Int64 api);

    int GetSubslotNumber(PclObject module, PclObject submodule, Int64 api);

    /// <summary>
    /// This returns void, so its two list parameters are the only outputs it hands back directly.
    /// </summary>
    void GetCREntry(IList<Byte[]> inputCrEntry, IList<Byte[]> outputCrEntry, bool withApi);

    Byte[] GetDataRecords(PclObject module);

    uint GetDeviceAddressMode();

    UInt16 GetDeviceId();

    UInt16 GetDeviceInstance();

    UInt16 GetIrtMode();

    IList<PclObject> GetModules();

    byte[] GetPDIRData(int slotNumber, int subSlotNumber);

    UInt16 GetRTARetries();

    UInt16 GetRTATimeoutFactor();

    UInt16 GetStartupMode();

    IList<byte[]> GetStationNameAliases();

    byte[] GetSubmodulePropertiesSubslotData(PclObject module, PclObject submodule, Int64 api);

    /// <summary>
    /// Takes a module like those GetModules returns, letting a caller walk from modules to
    /// submodules to per-submodule subslot data.
    /// </summary>
    IList<PclObject> GetSubmodules(PclObject module);

    UInt16 GetVendorId();

    void InitializeArData(Interface controllerInterfaceSubmodule);

    bool IsAllowNameOfStationOverwriteSupported();

    bool IsAllowNameOfStationOverwriteActive();

    bool IsARRecordSupported();

    bool IsArRecordActive();

    bool IsExchangeWithoutMMCSupported();


    bool IsIRInfoBlockRequired();

    bool IsMultipleWriteSupported();

    bool IsParamSpeedupSupported();

    bool IsSubmodulePropertiesRequired();

    bool IsDeviceDefaultRouterIndividual();

  }
}
