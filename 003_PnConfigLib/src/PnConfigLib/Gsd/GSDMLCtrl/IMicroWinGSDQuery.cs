using System.Collections.Generic;
using PnConfigLib.Gsd.Interpreter.Common;
using PnConfigLib.MicroWin.GSD;

namespace GSDMLCtrl.xsd2003_05_26
{
    /// <summary>
    /// The installed device descriptions of a <see cref="MicroWinGsdMgr"/>: import and removal,
    /// and the catalogue, configuration and alarm queries on one description, by file name.
    /// </summary>
    public interface IMicroWinGSDQuery
    {
        /// <summary>
        /// Read-only views; AddGsdInstallPath is the member here that takes a new install path.
        /// </summary>
        IReadOnlyList<string> GSDInstallPath { get; }

        IReadOnlyDictionary<string, string> InstalledGsdsPath { get; }

        string ConvertGsdName(string oriGsdName);

        IGsdContainer GetGsdContainerAt(string gsdName);

        IGsdNodeTreeQuery GetGsdNodeTreeQuery(string gsdName);

        IGsdConfigurationData GetGsdConfigurationData(string gsdName);

        IGsdAlarmData GetGsdAlarmData(string gsdName);

        void AddGsdInstallPath(string path);

        GsdImportResult ImportGSD(string strGsdPath);

        GsdRemoveResult RemoveGsd(string strGsdName);

        /// <summary>
        /// Takes the same arguments as GetBuildInModuleData but returns one BuildInModuleData
        /// rather than a list of FlatDapModuleContext.
        /// </summary>
        BuildInModuleData GetBuildInModuleDataOri(string strGsdName, string devID);

        IReadOnlyList<FlatDapModuleContext> GetBuildInModuleData(string strGsdName, string devID);

        IReadOnlyList<DeviceCatalog> GetDeviceCatalogs(string strGsdName);

        /// <summary>
        /// The only catalogue query that takes no description name.
        /// </summary>
        IReadOnlyList<GSDTemplateCatalog> GetGSDTemplateCatalogs();

        string GetGSDPath(string strGsdName);

        IReadOnlyList<string> GetInstalledGSDsNames();

        IReadOnlyList<ModuleCatalog> GetPluggableModuleCatalog(string strGsdName, string devRefId);

        IReadOnlyList<SubmoduleCatalog> GetPluggableSubModuleListCatalog(string strGsdName, string devRefId, string modRefId);

        IReadOnlyList<SubmoduleCatalog> GetDeviceSubModuleListCatalog(string strGsdName, string devRefId);

        IReadOnlyList<uint> GetPluggableModuleSlotRelation(string strGsdName, string devRefId, string modRefId);

        IReadOnlyList<SubslotRelationOnModule> GetPluggableSubModuleSlotRelation(string strGsdName, string devRefId, string subModRefId);

        NodeBaseInfo GetDapModuleInfo(string strGsdName, string devRefId);

        IReadOnlyList<uint> GetDevicePhysicalSlots(string strGsdName, string devRefId);

        IReadOnlyList<uint> GetModulePhysicalSlots(string strGsdName, string devRefId, string moduleRefId);

        FlatDapModuleContext GetModuleData(string strGsdName, string devRefId, string moduleOrDapRefId);

        ModuleDataBaseInfo GetSubModuleBaseInfo(string strGsdName, string devRefId, string moduleRefId, string submoduleRefId);

        FlatDapModuleContext GetSubModuleData(string strGsdName, string devRefId, string submoduleRefId);

        List<ParameterRecord> GetSubMouleParameter(string strGsdName, string devRefId, string subModRefId);

        List<uint> GetWriteableIMRecords(string strGsdName, string devRefId, string subModRefId);

        PortParameter GetPortParameter(string strGsdName, string devRefId, string moduleRefId, string portSubmodRefId);

        /// <summary>
        /// This query and the next take no device reference, unlike the other submodule queries, so
        /// the submodule is named by its ID in the description alone.
        /// </summary>
        supportRTType GetSubmoduleIRTsupportType(string strGsdName, string subModRefId);

        uint GetSubmoduleAPI(string strGsdName, string subModRefId);

        /// <summary>
        /// Both diagnosis queries take the description name but no device reference.
        /// </summary>
        AlarmData GetUnitDiagDescription(string gsdName, string userStructureIdentifier, byte[] bytes);

        ChannelAlarmData GetChannalDiagDescription(string gsdName, ushort errorType, bool containExtErrorType, ushort extChannelErrorType, ushort extChannelAddValue, uint APINumber);

        /// <summary>
        /// The send clock goes in as a float in milliseconds, not as a factor.
        /// </summary>
        CalcUpdateTimeResult CalcIoDeviceUpdateTime(string gsdName, string devRefId, float sendClockMs);

        GsdDeviceInfo GetGsdDeviceInfo(string gsdName);

        IsochroneParameters GetSubMoudleIsoParam(string gsdName, string devRefId, string submoduleRefId);

        /// <summary>
        /// Takes a device but no submodule, so the answer covers the device as a whole.
        /// </summary>
        bool GetSubmoduleParamDisallowed(string gsdName, string devRefId);

        ModuleVirSubslotInfo GetModuleVirSubSlotAndAPI(string gsdName, string devRefId, string moduleID);

        /// <summary>
        /// Takes a template version and lock flag and returns a description name; the next member
        /// goes the other way, from a path to a version.
        /// </summary>
        string GetSmartTemplateGSDNameForPNView(string templateVersion, bool islocked);

        string GetSmartTemplateGSDVersionForWizard(string gsdPath);
    }
}
