/*
 * Keeps the registry of installed GSD files, keyed by GSD file name regardless of case, and
 * answers device, module, slot, parameter, alarm and template queries by finding the installed
 * wrapper and forwarding to it. ImportGSD validates a file, installs it through a GsdWrapper and
 * registers it with AddInstalledGsd. RemoveGsd drops a registration only after the read handle
 * opened at registration is released. Every per-GSD query goes through WrapperAt, so an unknown
 * name yields null or a fixed default rather than an exception. The registry is a plain Dictionary
 * with no locking of its own, so callers registering from several threads must serialize.
 */
using GSDMLCtrl.xsd2003_05_26;
using Interpreter.Gsd.GSDMLCtrl;
using PnConfigLib.GSDImport;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static PnConfigLib.Gsdml.AlarmMgr;

namespace PnConfigLib.MicroWin.GSD
{
    internal class MicrWinGsdQuery : IMicroWinGSDQuery
    {
        /// <summary>
        /// Directories recorded as GSD install locations, without exact duplicates; only
        /// AddGsdInstallPath adds to it and nothing here removes entries.
        /// </summary>
        private List<string> _gsdFiles = new List<string>();
        /// <summary>
        /// The InvariantCultureIgnoreCase comparer makes 'GSDML-V2.3-a-b-12345678.xml' and
        /// 'gsdml-v2.3-a-b-12345678.XML' the same key, so a name can be registered only once
        /// whatever its case.
        /// </summary>
        private Dictionary<string, FullPathWrapper> _installedGsdsPath = new Dictionary<string, FullPathWrapper>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// One registry entry: the full path, the installed wrapper that answers queries, and a
        /// read handle held open while the GSD stays registered.
        /// </summary>
        private class FullPathWrapper
        {
            public string FullPath { get; set; }
            public GsdWrapper Wrapper { get; set; }
            /// <summary>
            /// Because it is opened with FileShare.Read, this handle lets others read the file but
            /// keeps them from opening it for writing or, on Windows, deleting it; it is null if
            /// the open failed at registration.
            /// </summary>
            public System.IO.FileStream LockGsdFileDeleteWriteSteam { get; set; }
        }

        public IReadOnlyList<string> GSDInstallPath => _gsdFiles;
        /// <summary>
        /// Null becomes an empty string; any other name is upper-cased with the invariant culture,
        /// e.g. 'gsdml-v2.3-a-b-12345678.xml' becomes 'GSDML-V2.3-A-B-12345678.XML'.
        /// </summary>
        public string ConvertGsdName(string oriGsdName)
        {
            if (oriGsdName == null) return string.Empty;
            return oriGsdName.ToUpperInvariant();
        }

        public IReadOnlyDictionary<string, string> InstalledGsdsPath
        {
            get
            {
                // Builds a fresh copy on every read, so callers cannot change the registry through
                // it; the copy uses the default case-sensitive comparer, so lookups on it must
                // match the stored key's case.
                return _installedGsdsPath.Select(x => (x.Key, x.Value.FullPath))
                                         .ToDictionary(x => x.Key, x => x.Item2);
            }

        }

        /// <summary>
        /// Shared lookup behind all per-GSD queries: returns the registered wrapper, or null for an
        /// unknown name; a null name throws ArgumentNullException from the dictionary.
        /// </summary>
        protected GsdWrapper WrapperAt(string gsdName)
        {
            if (_installedGsdsPath.TryGetValue(gsdName, out FullPathWrapper wrapper))
                return wrapper.Wrapper;
            return null;
        }

        /// <summary>
        /// These four accessors return the same wrapper object seen through different interfaces,
        /// so a GSD is visible either to all of them or to none.
        /// </summary>
        public IGsdContainer GetGsdContainerAt(string gsdName)
        {
            return WrapperAt(gsdName);
        }

        public IGsdNodeTreeQuery GetGsdNodeTreeQuery(string gsdName)
        {
            return WrapperAt(gsdName);
        }

        public IGsdConfigurationData GetGsdConfigurationData(string gsdName)
        {
            return WrapperAt(gsdName);
        }

        public IGsdAlarmData GetGsdAlarmData(string gsdName)
        {
            return WrapperAt(gsdName);
        }

        public void AddGsdInstallPath(string path)
        {
            // Null or empty paths are ignored and an existing path is not added twice; the
            // comparison is exact, so differently cased spellings of one directory are kept
            // separately.
            if (!string.IsNullOrEmpty(path) && !GSDInstallPath.Contains(path))
            {
                this._gsdFiles.Add(path);
            }
        }


        public bool AddInstalledGsd(string gsdName, string path, GsdWrapper gsdWrapper)
        {
            // Registration requires a non-empty name and path, a wrapper whose HasInstalled is
            // true, and an existing file at the path; if any check fails, the method returns false
            // and the registry is unchanged.
            if (!string.IsNullOrEmpty(gsdName) && !string.IsNullOrEmpty(path) && gsdWrapper != null && gsdWrapper.HasInstalled && File.Exists(path))
            {

                // The name must equal the path's file name ignoring case, e.g. name
                // 'GSDML-V2.3-a-b-12345678.xml' with path 'C:\gsd\gsdml-v2.3-a-b-12345678.XML'
                // passes; a name already registered is refused.
                if (string.Compare(gsdName, System.IO.Path.GetFileName(path), StringComparison.OrdinalIgnoreCase) == 0 && !_installedGsdsPath.ContainsKey(gsdName))
                {

                    FileStream gsdStream = null;
                    try
                    {
                        // If the read handle cannot be opened, the exception is swallowed and the
                        // GSD is still registered with a null handle.
                        gsdStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    catch (Exception)
                    {
                    }

                    _installedGsdsPath.Add(gsdName, new FullPathWrapper
                    {
                        FullPath = path,
                        Wrapper = gsdWrapper,
                        LockGsdFileDeleteWriteSteam = gsdStream
                    });
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs validation, then install, then registration, and stops at the first failing step;
        /// IsValid reflects only the first step and IsSuccess only the last.
        /// </summary>
        public GsdImportResult ImportGSD(string strGsdPath)
        {
            GsdImportResult result = new GsdImportResult();
            result.GsdName = System.IO.Path.GetFileName(strGsdPath);
            result.GsdPath = strGsdPath;
            result.IsSuccess = false;
            result.IsValid = false;
            // The defaults describe failure, so every early return below reports IsSuccess false
            // unless registration succeeded.
            result.ErrorMessages = null;

            try
            {
                var errList = new List<string>();
                // ValidateGsdFileByXsd also checks the file-name convention, so a well-formed file
                // with a nonconforming name is rejected here with that message.
                result.IsValid = MicroWinGsdMgr.ValidateGsdFileByXsd(strGsdPath, ref errList);
                if (!result.IsValid)
                {
                    result.ErrorMessages = errList;
                    return result;
                }

                // The wrapper is built with the manager's shared DefaulLanguage, which is the
                // language passed to the most recent InitializeGsds call.
                GsdWrapper gsdWrapper = new GsdWrapper(strGsdPath, MicroWinGsdMgr.DefaulLanguage);

                if (gsdWrapper.Install(strGsdPath))
                {
                    // Registers under the wrapper's own GsdName and GsdPath rather than the
                    // argument; a GSD already registered under the same name fails here even
                    // though it installed.
                    if (AddInstalledGsd(gsdWrapper.GsdName, gsdWrapper.GsdPath, gsdWrapper))
                    {
                        result.IsSuccess = true;
                        return result;
                    }
                    else
                    {
                        // When registration fails, the messages come from the wrapper's last
                        // validation, and the list is null if the wrapper holds none.
                        result.ErrorMessages = gsdWrapper.LastValidMessages?.ToList();
                        return result;
                    }
                }
                else
                {
                    result.ErrorMessages = gsdWrapper.LastValidMessages?.ToList();
                    return result;
                }
            }
            catch (Exception e)
            {
                // An exception at any step leaves IsSuccess false and reports only the exception
                // text; IsValid keeps whatever the validation step set.
                result.ErrorMessages = new List<string>() { e.Message };
            }

            return result;
        }

        /// <summary>
        /// Unregisters a GSD by name (matched regardless of case) and does not delete the file; the
        /// entry is kept if its read handle cannot be released.
        /// </summary>
        public GsdRemoveResult RemoveGsd(string strGsdName)
        {

            GsdRemoveResult gsdRemoveResult = new GsdRemoveResult();
            gsdRemoveResult.GsdName = strGsdName;
            gsdRemoveResult.GsdPath = string.Empty;
            gsdRemoveResult.IsSuccess = false;
            gsdRemoveResult.ErrorMessages = new List<string>();

            try
            {
                if (this._installedGsdsPath.ContainsKey(strGsdName))
                {
                    GsdWrapper gsdWrapper = this._installedGsdsPath[strGsdName].Wrapper;
                    // An entry whose wrapper is null is neither removed nor reported: the result
                    // stays unsuccessful with an empty message list.
                    if (gsdWrapper != null)
                    {
                        System.IO.FileStream tmpStream = this._installedGsdsPath[strGsdName].LockGsdFileDeleteWriteSteam;
                        // A property cannot be passed by ref, so the handle is copied out and the
                        // possibly changed handle is written back on the next line to keep the
                        // entry current.
                        var bReleased = TryReleaseFileLock(this._installedGsdsPath[strGsdName].FullPath, ref tmpStream);
                        this._installedGsdsPath[strGsdName].LockGsdFileDeleteWriteSteam = tmpStream;
                        // On failure the entry stays registered and TryReleaseFileLock has
                        // reopened the read handle, so the GSD remains queryable.
                        if (!bReleased)
                        {
                            gsdRemoveResult.ErrorMessages.Add($"Failed to release file lock and delete GSD {strGsdName}.");
                            return gsdRemoveResult;
                        }
                        gsdRemoveResult.GsdPath = gsdWrapper.GsdPath;
                        this._installedGsdsPath.Remove(strGsdName);
                        gsdRemoveResult.IsSuccess = true;
                    }
                }
                else
                {
                    gsdRemoveResult.ErrorMessages.Add($"GSD {strGsdName} not found.");
                }
            }
            catch (Exception e)
            {
                gsdRemoveResult.ErrorMessages.Add(e.Message);
            }

            return gsdRemoveResult;
        }

        /// <summary>
        /// 释放文件锁
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>是否成功</returns>
        private static bool TryReleaseFileLock(string filePath, ref System.IO.FileStream lcStream)
        {
            // A null handle counts as failure, so a GSD whose handle could not be opened at
            // registration cannot be removed through RemoveGsd.
            if (lcStream != null)
            {
                try
                {
                    /****为了安全，程序中增加了一个文件流对象，如果文件在加载期间因为异常而锁死，
                         * 比如没有释放，正常情况下是互相排斥的，只要存在一个打开状态，再试进行读写，释放的时候说当前文件正在被使用。
                         * 此时使用这个文件流关闭，释放的关闭文件句柄的持有状态，从而进行下一步的验证写入操作*/
                    lcStream.Close();
                    lcStream = null;
                    if (System.IO.File.Exists(filePath))
                    {
                        // Opening for ReadWrite right after closing this class's handle succeeds
                        // only if no other handle still blocks writing; the stream is disposed at
                        // once, so the test leaves no lock behind.
                        using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                        {
                           
                        }
                    }
                    // A file that no longer exists skips the test and still counts as released.
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // 文件被锁定
                    // 重新锁定文件
                    if (lcStream == null)
                    {
                        // lcStream was set to null before the test, so this always reopens the
                        // read handle; an exception thrown by this reopen leaves the method and is
                        // caught in RemoveGsd.
                        lcStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    return false;
                }
                catch (Exception)
                {
                    // If the failure came after Close, the handle stays null here and is not
                    // reopened.
                    return false;
                }
            }
            else return false;
        }
        /// <summary>
        /// This and the pass-through queries below forward to the installed wrapper and return null
        /// when the GSD name is not registered.
        /// </summary>
        public BuildInModuleData GetBuildInModuleDataOri(string strGsdName, string devID)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetBuildInModuleDataOri(devID);
        }

        public IReadOnlyList<FlatDapModuleContext> GetBuildInModuleData(string strGsdName, string devID)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetBuildInModuleData(devID);
        }

        public IReadOnlyList<DeviceCatalog> GetDeviceCatalogs(string strGsdName)
        {
            return GetGsdNodeTreeQuery(strGsdName)?.DeviceCatalogs;
        }

        /// <summary>
        /// Collects template catalogs from every registered GSD in dictionary enumeration order;
        /// the result is an empty list when nothing is installed.
        /// </summary>
        public IReadOnlyList<GSDTemplateCatalog> GetGSDTemplateCatalogs()
        {
            List<GSDTemplateCatalog> ret = new List<GSDTemplateCatalog>();
            foreach (var item in this._installedGsdsPath)
            {
                var query = this.GetGsdNodeTreeQuery(item.Key);
                if (query != null)
                {
                    ret.AddRange(query.GSDTemplateCatalogs);
                }
            }
            return ret;
        }

        /// <summary>
        /// An unknown name gives an empty string rather than null.
        /// </summary>
        public string GetGSDPath(string strGsdName)
        {
            if (this._installedGsdsPath.TryGetValue(strGsdName, out FullPathWrapper wrapperData))
            {
                return wrapperData.FullPath;
            }

            return string.Empty;
        }

        public IReadOnlyList<string> GetInstalledGSDsNames()
        {
            // The names come from the copied dictionary, so they keep the case they were
            // registered with.
            return InstalledGsdsPath.Select(x => x.Key).ToList();
        }

        public IReadOnlyList<ModuleCatalog> GetPluggableModuleCatalog(string strGsdName, string devRefId)
        {
            return (GetGsdNodeTreeQuery(strGsdName))?.GetPluggableModuleCatalog(devRefId);
        }

        public IReadOnlyList<SubmoduleCatalog> GetPluggableSubModuleListCatalog(string strGsdName, string devRefId, string modRefId)
        {
            return (GetGsdNodeTreeQuery(strGsdName))?.GetPluggableSubModuleListCatalog(devRefId, modRefId);
        }

        public IReadOnlyList<SubmoduleCatalog> GetDeviceSubModuleListCatalog(string strGsdName, string devRefId)
        {
            return (GetGsdNodeTreeQuery(strGsdName))?.GetDeviceSubModuleListCatalog(devRefId);
        }

        public IReadOnlyList<uint> GetPluggableModuleSlotRelation(string strGsdName, string devRefId, string modRefId)
        {
            return (GetGsdNodeTreeQuery(strGsdName))?.GetPluggableModuleSlotRelation(devRefId, modRefId);
        }

        public IReadOnlyList<SubslotRelationOnModule> GetPluggableSubModuleSlotRelation(string strGsdName, string devRefId, string subModRefId)
        {
            return (GetGsdNodeTreeQuery(strGsdName))?.GetPluggableSubModuleSlotRelation(devRefId, subModRefId);
        }

        public NodeBaseInfo GetDapModuleInfo(string strGsdName, string devRefId)
        {
            return (GetGsdNodeTreeQuery(strGsdName))?.GetDapModuleInfo(devRefId);
        }

        public IReadOnlyList<uint> GetDevicePhysicalSlots(string strGsdName, string devRefId)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetDevicePhysicalSlots(devRefId);
        }

        public IReadOnlyList<uint> GetModulePhysicalSlots(string strGsdName, string devRefId, string moduleRefId)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetModulePhysicalSlots(devRefId, moduleRefId);
        }

        public FlatDapModuleContext GetModuleData(string strGsdName, string devRefId, string moduleOrDapRefId)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetModuleData(devRefId, moduleOrDapRefId);
        }

        public ModuleDataBaseInfo GetSubModuleBaseInfo(string strGsdName, string devRefId, string moduleRefId, string submoduleRefId)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetSubModuleBaseInfo(devRefId, moduleRefId, submoduleRefId);
        }

        public FlatDapModuleContext GetSubModuleData(string strGsdName, string devRefId, string submoduleRefId)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetSubModuleData(devRefId, submoduleRefId);
        }

        public List<ParameterRecord> GetSubMouleParameter(string strGsdName, string devRefId, string subModRefId)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetSubMouleParameter(devRefId, subModRefId);
        }

        public List<uint> GetWriteableIMRecords(string strGsdName, string devRefId, string subModRefId)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetWriteableIMRecords(devRefId, subModRefId);
        }

        public PortParameter GetPortParameter(string strGsdName, string devRefId, string moduleRefId, string portSubmodRefId)
        {
            return (GetGsdConfigurationData(strGsdName))?.GetPortParameter(devRefId, moduleRefId, portSubmodRefId);
        }

        /// <summary>
        /// For an unknown GSD the answer is supportRTType.noattr, because an enum cannot be null.
        /// </summary>
        public supportRTType GetSubmoduleIRTsupportType(string strGsdName, string subModRefId)
        {
            var tmp = (GetGsdConfigurationData(strGsdName));

            if (tmp == null)
                return supportRTType.noattr;
            return tmp.GetSubmoduleIRTsupportType(subModRefId);
        }

        /// <summary>
        /// Returns 0 for an unknown GSD, the same value as a submodule whose API is 0.
        /// </summary>
        public uint GetSubmoduleAPI(string strGsdName, string subModRefId)
        {
            var tmp = (GetGsdConfigurationData(strGsdName));

            if (tmp == null)
                return 0;
            return tmp.GetSubmoduleAPI(subModRefId);
        }

        public AlarmData GetUnitDiagDescription(string gsdName, string userStructureIdentifier, byte[] bytes)
        {
            return (GetGsdAlarmData(gsdName))?.GetUnitDiagDescription(gsdName, userStructureIdentifier, bytes);
        }

        public ChannelAlarmData GetChannalDiagDescription(string gsdName, ushort errorType, bool containExtErrorType, ushort extChannelErrorType, ushort extChannelAddValue, uint APINumber)
        {
            return (GetGsdAlarmData(gsdName))?.GetChannalDiagDescription(gsdName,  errorType, containExtErrorType, extChannelErrorType, extChannelAddValue, APINumber);
        }

        public CalcUpdateTimeResult CalcIoDeviceUpdateTime(string gsdName, string devRefId, float sendClockMs)
        {
            return (GetGsdConfigurationData(gsdName))?.CalcIoDeviceUpdateTime(devRefId, sendClockMs);
        }

        public GsdDeviceInfo GetGsdDeviceInfo(string gsdName)
        {
            return (GetGsdNodeTreeQuery(gsdName))?.GsdDeviceInfo;
        }
        #region [Isochron mode]
        public IsochroneParameters GetSubMoudleIsoParam(string gsdName, string devRefId, string submoduleRefId)
        {
            return (GetGsdConfigurationData(gsdName))?.GetSubMoudleIsoParam(devRefId, submoduleRefId);
        }
        #endregion
        #region [Parameterization Disallowed]
        public bool GetSubmoduleParamDisallowed(string gsdName, string devRefId)
        {
            // An unknown GSD reads as false, the same as a submodule whose parameterization is
            // allowed.
            return (GetGsdConfigurationData(gsdName))?.GetSubmoduleParamDisallowed(devRefId) ?? false;
        }
        #endregion

        #region [Virtual Submodule]
        public ModuleVirSubslotInfo GetModuleVirSubSlotAndAPI(string gsdName, string devRefId, string moduleID)
        {
            return (GetGsdConfigurationData(gsdName))?.GetModuleVirSubSlotAndAPI(devRefId, moduleID);
        }
        #endregion
        #region [Smart Mechanism]
        /// <summary>
        /// Returns the name of the first registered GSD that is a smart template, has the given CPU
        /// version and matches the lock state; dictionary order decides among several matches, and
        /// no match gives an empty string.
        /// </summary>
        public string GetSmartTemplateGSDNameForPNView(string templateVersion,bool islocked)
        {
            foreach (var item in this._installedGsdsPath)
            {
                var containInfo = item.Value.Wrapper;
                var flag_smartTemplate=containInfo.IsSmartGSDTemplate();
                var flag_sametemplatever= containInfo.GetCPUVersionForGSDTempate()== templateVersion;
                // islocked true matches templates that do not allow parameterization; islocked
                // false matches those that do.
                var islocked_same = containInfo.IsParameterizationAllowedTempate() == !islocked;
                if(flag_smartTemplate&& flag_sametemplatever&& islocked_same)
                {
                    return containInfo.GsdName;
                    
                }
            }
            return "";
        }

        public string GetSmartTemplateGSDVersionForWizard(string gsdPath)
        {
            // The argument is used as a registry key, that is a GSD file name compared regardless
            // of case, and not as a file path.
            if (this._installedGsdsPath.TryGetValue(gsdPath, out FullPathWrapper wrapperData))
            {
                if(wrapperData.Wrapper.IsSmartGSDTemplate())
                    return wrapperData.Wrapper.GetCPUVersionForGSDTempate();
                else
                    return "";
            }
            else
                return "";
   
        }
        #endregion

    }
}
