using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// An installed device description.
    /// </summary>
    public interface IGsdContainer
    {
    }

    /// <summary>
    /// The catalogue of one description: its devices, modules and submodules and where they plug.
    /// </summary>
    public interface IGsdNodeTreeQuery
    {
        /// <summary>
        /// The devices the description declares, as catalogue entries.
        /// </summary>
        IReadOnlyList<DeviceCatalog> DeviceCatalogs { get; }

        IReadOnlyList<GSDTemplateCatalog> GSDTemplateCatalogs { get; }

        GsdDeviceInfo GsdDeviceInfo { get; }

        NodeBaseInfo GetDapModuleInfo(string devRefId);

        /// <summary>
        /// The modules that may plug into the device with the given reference ID.
        /// </summary>
        List<ModuleCatalog> GetPluggableModuleCatalog(string devRefId);

        /// <summary>
        /// The submodules that may plug into the given module of the given device.
        /// </summary>
        List<SubmoduleCatalog> GetPluggableSubModuleListCatalog(string devRefId, string modRefId);

        List<SubmoduleCatalog> GetDeviceSubModuleListCatalog(string devRefId);

        /// <summary>
        /// The slot numbers the module may take in the device.
        /// </summary>
        List<uint> GetPluggableModuleSlotRelation(string devRefId, string moduleRefId);

        List<SubslotRelationOnModule> GetPluggableSubModuleSlotRelation(string devRefId, string subModRefId);
    }

    /// <summary>
    /// The configuration data of one description: built-in modules, slots, parameters, ports
    /// and timing.
    /// </summary>
    public interface IGsdConfigurationData
    {
        BuildInModuleData GetBuildInModuleDataOri(string devID);

        List<FlatDapModuleContext> GetBuildInModuleData(string devID);

        /// <summary>
        /// The device's physical slots, as numbers.
        /// </summary>
        List<uint> GetDevicePhysicalSlots(string devRefId);

        List<uint> GetModulePhysicalSlots(string devRefId, string moduleRefId);

        FlatDapModuleContext GetModuleData(string devRefId, string moduleOrDapRefId);

        ModuleDataBaseInfo GetSubModuleBaseInfo(string devRefId, string moduleRefId, string submoduleRefId);

        FlatDapModuleContext GetSubModuleData(string devRefId, string submoduleRefId);

        /// <summary>
        /// The parameter records of a submodule, found by device and submodule reference IDs.
        /// </summary>
        List<ParameterRecord> GetSubMouleParameter(string devRefId, string subModRefId);

        /// <summary>
        /// The record numbers of the submodule's writeable I&amp;M records.
        /// </summary>
        List<uint> GetWriteableIMRecords(string devRefId, string subModRefId);

        PortParameter GetPortParameter(string devRefId, string moduleRefId, string portSubmodRefId);

        supportRTType GetSubmoduleIRTsupportType(string subModRefId);

        uint GetSubmoduleAPI(string subModRefId);

        bool GetSubmoduleParamDisallowed(string devRefId);

        ModuleVirSubslotInfo GetModuleVirSubSlotAndAPI(string devRefId, string moduleID);

        /// <summary>
        /// The send clock is given in milliseconds.
        /// </summary>
        CalcUpdateTimeResult CalcIoDeviceUpdateTime(string devRefId, float sendClockMs);

        IsochroneParameters GetSubMoudleIsoParam(string devRefId, string submoduleRefId);
    }

    /// <summary>
    /// The diagnosis texts of one description.
    /// </summary>
    public interface IGsdAlarmData
    {
        /// <summary>
        /// Looks up the unit diagnosis text of a user structure identifier, given the raw diagnosis
        /// bytes.
        /// </summary>
        AlarmData GetUnitDiagDescription(string gsdName, string userStructureIdentifier, byte[] bytes);

        ChannelAlarmData GetChannalDiagDescription(string gsdName, ushort errorType, bool containExtErrorType, ushort extChannelErrorType, ushort extChannelAddValue, uint APINumber);
    }
}
