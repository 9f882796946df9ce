/*
 * Groups two sets of named numeric record constants: block type codes in BlockTypes and record
 * index numbers in Indexes. The same name can carry different values in each set. For example,
 * IpV4Suite is 12288 as a block type but 4096 as an index, and SendClock is 12320 against 65536.
 * Other names, such as AlarmCrData at 12551, match in both. A caller therefore has to pick the set
 * that fits the field it is writing.
 */
using System;

namespace PnConfigLib.HWCNBL.AdapterFramework.Utilities
{
  static class DataRecords
  {
    /// <summary>
    /// Block type codes, all typed UInt16. The largest, NRT_LOAD_LIMIT at 61444, still fits within
    /// the UInt16 range.
    /// </summary>
    internal static class BlockTypes
    {
      public const UInt16 RoutingTable = 4352;
      public const UInt16 IpV4Suite = 12288;
      public const UInt16 ControllerProperties = 12352;
      public const UInt16 NameOfStationValidation = 12297;
      public const UInt16 IpAddressValidationLocal = 12294;
      public const UInt16 IpAddressValidationRemote = 12305;
      public const UInt16 SendClock = 12320;
      public const UInt16 NameOfStation = 41473;
      public const UInt16 PNIODProperties = 12384;
      public const UInt16 StationNameAlias = 12304;
      public const UInt16 IeParametersTimeSync = 32768;
      public const UInt16 iPNIODFrameResources = 12416;
      public const UInt16 iPNIODSubmoduleDefinition = 12417;
      public const UInt16 iPNIODIOConfigData = 12418;
      public const UInt16 ArCommunicationData = 12544;
      public const UInt16 SubmoduleProperties = 12560;
      public const UInt16 ExpectedSubmoduleData = 12545;
      public const UInt16 AlarmCrData = 12551;
      public const UInt16 IocrData = 12546;
      public const UInt16 McrData = 12547;
      public const UInt16 LocalScfAdaption = 12548;
      public const UInt16 ArRecordData = 12549;
      public const UInt16 NRT_LOAD_LIMIT = 61444;
    }

    /// <summary>
    /// Record index numbers, mostly typed UInt32. Several values exceed 65535, such as SendClock at
    /// 65536, PDNRTFeedInLoadLimitation at 65539 and IsochronModeData at 143615, so a 16-bit field
    /// cannot hold them. AlarmCrData, ExpectedConfigRecord, SrInfoData and SubmoduleProperties are
    /// declared UInt16 instead.
    /// </summary>
    internal static class Indexes
    {
      public const UInt16 AlarmCrData = 12551;
      public const UInt32 ArCommunicationData = 12544;
      public const UInt32 ArRecordData = 12549;
      public const UInt32 ControllerProperties = 12352;
      /// <summary>
      /// ExpectedConfigRecord has the same value, 4101, as IeParametersTimeSync below. A lookup by
      /// value alone cannot tell these two indexes apart.
      /// </summary>
      public const UInt16 ExpectedConfigRecord = 4101;
      public const UInt32 ExpectedPDSyncData = 32813;
      public const UInt32 ExpectedSubmoduleData = 12545;
      public const UInt32 IocrData = 12546;
      public const UInt32 IpAddressValidationLocal = 4097;
      public const UInt32 IpAddressValidationRemote = 4103;
      public const UInt32 IpV4Suite = 4096;
      public const UInt32 IrInfoBlock = 12550;
      public const UInt32 IuMDescritpion = 45043;
      public const UInt32 IuM_AKZ_OKZ = 45041;
      public const UInt32 IuMInstallationDate = 45042;
      public const UInt32 IeParametersTimeSync = 4101;
      public const UInt32 iPNIODFrameResources = 12416;
      public const UInt32 iPNIODSubmoduleDefinition = 12417;
      public const UInt32 iPNIODIOConfigData = 12418;
      public const UInt32 McrData = 12547;
      public const UInt32 LocalScfAdaption = 12548;
      public const UInt32 IsoMParameter = 32816;
      public const UInt32 IsochronModeData = 143615;
      public const UInt32 NameOfStation = 4099;
      public const UInt32 NameOfStationValidation = 4100;
      public const UInt32 PDEVValidation = 12308;
      public const UInt32 PDInterfaceAdjust = 32881;
      public const UInt32 PDInterfaceFSUDataAdjust = 32912;
      public const UInt32 PDInterfaceMrpAlternativeRedundancy = 3;
      public const UInt32 PDInterfaceMrpDataAdjust = 32850;
      public const UInt32 PDInterfaceMrpDataCheck = 32849;
      public const UInt32 PDIRData = 32812;
      public const UInt32 PDMasterTailorData = 94337;
      public const UInt32 PDNRTFeedInLoadLimitation = 65539;
      public const UInt32 PDPortDataAdjust = 32815;
      public const UInt32 PDPortDataCheck = 32811;
      public const UInt32 PDPortFODataAdjust = 32866;
      public const UInt32 PDPortFODataCheck = 32865;
      public const UInt32 PDPortMrpDataAdjust = 32851;
      public const UInt32 PDPTCPTime = 32814;
      public const UInt32 PdirSubframeData = 32800;
      public const UInt32 PNIODProperties = 12384;
      public const UInt32 RoutingTable = 4352;
      public const UInt16 SrInfoData = 12552;
      public const UInt32 SendClock = 65536;
      public const UInt32 StationNameAlias = 4102;
      public const UInt16 SubmoduleProperties = 12560;
    }
  }
}
