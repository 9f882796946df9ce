/*
 * Wraps one GSD interpreter so callers can install a single GSDML description, query its device
 * access points, modules, submodules and slots, and convert its parameter records, port data,
 * timing data and diagnostic texts into this library's catalog and context types. Install must
 * succeed first: it sets the installed flag, refreshes name, path, version and revision, and
 * resets the lazily built catalog caches that the properties rebuild on demand. Most queries take
 * GSD reference IDs, and passing the DAP's own ID as the module ID means the access point itself.
 * Whether the file counts as a template, judged by its folder and file name, changes how some
 * results are built. Diagnostic lookups decode raw alarm bytes and codes into texts taken from the
 * installed file.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using PnConfigLib.Gsd.Interpreter;
using PnConfigLib.GSDImport;

using GSDI = PnConfigLib.Gsd.Interpreter;
using DataTypes = PnConfigLib.Gsd.Interpreter.Common.DataTypes;
using MauTypes = PnConfigLib.Gsd.Interpreter.Common.MauTypes;


namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// One instance holds one interpreter and at most one installed file at a time; calling Install
    /// again clears the catalog caches and refreshes the file properties, but lists already handed
    /// out are not updated.
    /// </summary>
    internal class GsdWrapper : IGsdContainer, IGsdNodeTreeQuery, IGsdConfigurationData, IGsdAlarmData
    {
        /// <summary>
        /// Used as a regex pattern against the file name by IsParameterizationAllowedTempate; it
        /// contains no metacharacters, so it matches as a plain substring anywhere in the name.
        /// </summary>
        public const string ParameterizationAllowed = "ParameterizationAllowed";
        public const string TemplateCPUName = "PLC200Smart";
        /// <summary>
        /// Numeric suffixes read from a template file name by GetCPUVersionForGSDTempate; each tag
        /// pairs with the version string of the same suffix below, so "322" yields V322 and "28"
        /// yields V25_28.
        /// </summary>
        public const string V28Tag = "28";
        public const string V30Tag = "30";
        public const string V31Tag = "31";
        public const string V321Tag = "321";
        public const string V322Tag = "322";
        public const string V324Tag = "324";

        /// <summary>
        /// Version strings returned for the matching tag above; the three 3.2 entries share one
        /// version number and differ only in the send clock named in brackets.
        /// </summary>
        public const string V25_28 = "V02.05.00-V02.08.00";
        public const string V30 = "V03.00.00";
        public const string V31 = "V03.01.00";
        public const string V321 = "V03.02.00(send clock 1ms)";
        public const string V322 = "V03.02.00(send clock 2ms)";
        public const string V324 = "V03.02.00(send clock 4ms)";

        /// <summary>
        /// One time unit as a decimal in milliseconds: 0.03125 ms is 1/32 ms, so 32 units make 1
        /// ms.
        /// </summary>
        public const decimal PNTimeBase = 0.03125m; // 31.25us
        /// <summary>
        /// The same unit in microseconds as a float; CalcIoDeviceUpdateTime divides a send clock
        /// given in ms × 1000 by it to get units, and multiplies units by it to get back to
        /// microseconds.
        /// </summary>
        public const float s_PNTimeBase = 31.25f; // 31.25us
        public const float MicroWinMinUpdateTime = 4000.0f; //微短最小更新时间被4000整除
        /// <summary>
        /// 128 units × 31.25 µs = 4000 µs = 4 ms; CalcIoDeviceUpdateTime raises the DAP's
        /// MinDeviceInterval to at least this value, so no update time below 4 ms is offered.
        /// </summary>
        public const uint MicroWinMinUpdateTimeFactor = 128;// 4000/31.25 = 128,倍数关系 //最小更新时间系数

        #region 构造函数和初始化

        /// <summary>
        /// Language is stored first; GetCultureInfo is called only to reject unknown culture names,
        /// throwing CultureNotFoundException, and its result is discarded. A null, empty or
        /// non-existent path leaves name, path, version and revision null, and the file is not
        /// assigned to the interpreter here, so HasInstalled stays false until Install is called.
        /// </summary>
        public GsdWrapper(string gsdPath = null, string language = "zh")
        {
            Language = language;
            CultureInfo.GetCultureInfo(language);
            if (!string.IsNullOrEmpty(gsdPath) && File.Exists(gsdPath))
            {
                UpdateProperties(gsdPath);
            }

        }

        /// <summary>
        /// GsdName and GsdPath are set before GsdmlIntegrationTarget is built, so they keep the new
        /// values even if that step throws; the target is built from the lower-cased file name
        /// alone, not from the full path.
        /// </summary>
        private void UpdateProperties(string gsdPath)
        {
            // Path.GetFileName keeps only the last segment, e.g. a full path ending in "dev.xml"
            // gives "dev.xml", which the regex checks and catalog entries use.
            GsdName = Path.GetFileName(gsdPath);
            GsdPath = gsdPath;
            var integratedGsdml = new GsdmlIntegrationTarget(new FileInfo(GsdName.ToLowerInvariant()));
            Version = integratedGsdml.Version;
            Revision = integratedGsdml.Revision;
        }

        #endregion

        #region 属性

        public string GsdName { get; private set; }

        public string GsdPath { get; private set; }

        public string Version { get; private set; }

        public string Language { get; private set; }

        /// <summary>
        /// Exposes the interpreter as a plain object for callers that need its own API rather than
        /// the wrapped results.
        /// </summary>
        public object GsdOperator => _gsdInterpreter;

        public string Revision { get; private set; }

        /// <summary>
        /// Written only by Install: true after the interpreter accepted the file, false after a
        /// rejection or an exception. Nearly every query below tests it first and returns null or
        /// an empty list when it is false.
        /// </summary>
        private bool _hasInstalled = false;
        public bool HasInstalled => _hasInstalled;

        /// <summary>
        /// Compares the directory of GsdPath with a template folder next to the executing assembly.
        /// Object.Equals on two strings is an ordinal, case-sensitive comparison, so a path that
        /// differs only in letter case or by a trailing separator does not count. With GsdPath
        /// null, GetDirectoryName returns null and the result is false.
        /// </summary>
        public bool IsGSDTemplate()
        {
            string gsdfileFolder = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                "SmartGSDTemplate");
            string parentDir = Path.GetDirectoryName(this.GsdPath);

            if(Object.Equals(gsdfileFolder,parentDir))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when the file sits in the template folder and its name matches one of two
        /// GSDML name patterns, a plain one and a PreConf_ one, each ending in _V, digits and .xml.
        /// A null GsdName makes IsMatch throw ArgumentNullException; that and a regex timeout are
        /// caught and give false.
        /// </summary>
        public bool IsSmartGSDTemplate()
        {
            bool isTemplate = IsGSDTemplate();
            try
            {
                //使用正则表达式提取 GsdName 中的 GSDML-V42-#Siemens-PLC200Smart_V28
                Regex smartRegex = new Regex("GSDML-V\\d+\\.\\d+-#Siemens-PLC200Smart_V\\d+.*\\.xml",
                  RegexOptions.Compiled, TimeSpan.FromMilliseconds(500));
                Regex pregXRegex = new Regex("GSDML-V\\d+\\.\\d+-#Siemens-PreConf_PLC200Smart_V\\d+.*\\.xml",
                  RegexOptions.Compiled, TimeSpan.FromMilliseconds(500));

                bool isSmartTemplate = smartRegex.IsMatch(this.GsdName);
                bool isPrexConfTemplate = pregXRegex.IsMatch(this.GsdName);
                // Both conditions are needed: a matching name outside the template folder, or any
                // other name inside it, gives false.
                return isTemplate && (isSmartTemplate || isPrexConfTemplate);
            }
            catch (System.Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// True when IsSmartGSDTemplate holds and the name also contains the
        /// ParameterizationAllowed text; exceptions from the match, such as a timeout, are caught
        /// and give false.
        /// </summary>
        public bool IsParameterizationAllowedTempate()
        {
            try
            {
                if (this.IsSmartGSDTemplate())
                {
                    return Regex.IsMatch(this.GsdName, ParameterizationAllowed, RegexOptions.None, TimeSpan.FromMilliseconds(500));
                }
            }
            catch (System.Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Maps the digits after TemplateCPUName and "_V" in the file name to a version string; a
        /// name with that prefix followed by 31 returns V31. A file that is not a template, a
        /// failed match, or digits with no tag such as 29 all return the empty string.
        /// </summary>
        public string GetCPUVersionForGSDTempate()
        {
            if (this.IsSmartGSDTemplate())
            {
                //使用正则表达式提取 GsdName 中的 GSDML-V42-#Siemens-PLC200Smart_V28
                string pattern = "PLC200Smart_V(\\d+)";

                try
                {
                    // When the match fails its group value is empty and equals no tag, so the
                    // Success checks below are already true whenever a tag compares equal.
                    Match match = Regex.Match(this.GsdName, pattern, RegexOptions.None, TimeSpan.FromMilliseconds(500));

                    if (match.Groups[1].Value == V28Tag)
                    {
                        return match.Success ? V25_28 : string.Empty;
                    }
                    if (match.Groups[1].Value == V30Tag)
                    {
                        return match.Success ? V30 : string.Empty;
                    }
                    if (match.Groups[1].Value == V31Tag)
                    {
                        return match.Success ? V31 : string.Empty;
                    }
                    if (match.Groups[1].Value == V321Tag)
                    {
                        return match.Success ? V321 : string.Empty;
                    }
                    if (match.Groups[1].Value == V322Tag)
                    {
                        return match.Success ? V322 : string.Empty;
                    }
                    if (match.Groups[1].Value == V324Tag)
                    {
                        return match.Success ? V324 : string.Empty;
                    }
                }
                catch (System.Exception ex)
                {
                }
            }

            return "";
        }

        /// <summary>
        /// The only interpreter this wrapper uses; every lookup goes through it, so what it holds
        /// after Install decides what all the queries return.
        /// </summary>
        private readonly GSDI.Interpreter _gsdInterpreter = new GSDI.Interpreter();
        /// <summary>
        /// The four caches start as Lazy objects with no factory, whose Value would be a new empty
        /// instance; the properties below replace them with factory-bound Lazy objects on first
        /// real use.
        /// </summary>
        private Lazy<List<GSDTemplateCatalog>> _GSDTemplateCatalogs = new Lazy<List<GSDTemplateCatalog>>();
        private Lazy<List<DeviceCatalog>> _deviceCatalogs = new Lazy<List<DeviceCatalog>>();
        private Lazy<List<ModuleCatalog>> _moduleCatalogs = new Lazy<List<ModuleCatalog>>();
        private Lazy<GsdDeviceInfo> _gsdDeviceInfo = new Lazy<GsdDeviceInfo>();

        /// <summary>
        /// Filled by Install and Valid; Valid passes it by ref, so the validator may replace the
        /// list instance as well as add to it.
        /// </summary>
        private List<string> _lastValidMessages = new List<string>();

        /// <summary>
        /// Empty unless the file is installed and lies in the template folder. The reuse test reads
        /// the device catalog cache: when that holds entries, the template list cached earlier is
        /// returned; otherwise a new Lazy bound to GetGSDTemplateCatalogs is built and read on this
        /// access.
        /// </summary>
        public IReadOnlyList<GSDTemplateCatalog> GSDTemplateCatalogs
        {
            get
            {
                if (!HasInstalled) { return new List<GSDTemplateCatalog>(); }
                if (!this.IsGSDTemplate()) { return new List<GSDTemplateCatalog>(); }

                if (_deviceCatalogs.IsValueCreated &&
                    _deviceCatalogs.Value != null &&
                    _deviceCatalogs.Value.Count > 0)
                {
                    return _GSDTemplateCatalogs.Value;
                }
                _GSDTemplateCatalogs = new Lazy<List<GSDTemplateCatalog>>(GetGSDTemplateCatalogs);
                return _GSDTemplateCatalogs.Value;
            }
        }

        /// <summary>
        /// Empty for files in the template folder, which are listed through GSDTemplateCatalogs
        /// instead. A cached list is reused only when it was built and holds at least one entry, so
        /// an empty result runs GetDeviceCatalogs again on every access.
        /// </summary>
        public IReadOnlyList<DeviceCatalog> DeviceCatalogs
        {
            get
            {
                if (!HasInstalled) { return new List<DeviceCatalog>(); }
                if (this.IsGSDTemplate()) { return new List<DeviceCatalog>(); }

                if (_deviceCatalogs.IsValueCreated &&
                    _deviceCatalogs.Value != null &&
                    _deviceCatalogs.Value.Count > 0)
                {
                    return _deviceCatalogs.Value;
                }
                _deviceCatalogs = new Lazy<List<DeviceCatalog>>(GetDeviceCatalogs);
                return _deviceCatalogs.Value;
            }
        }

        /// <summary>
        /// Same caching rule as DeviceCatalogs but without a template check, so template files list
        /// their modules here too.
        /// </summary>
        public IReadOnlyList<ModuleCatalog> ModuleCatalogs
        {
            get
            {
                if (!HasInstalled) { return new List<ModuleCatalog>(); }

                if (_moduleCatalogs.IsValueCreated &&
                    _moduleCatalogs.Value != null &&
                    _moduleCatalogs.Value.Count > 0)
                {
                    return _moduleCatalogs.Value;
                }
                _moduleCatalogs = new Lazy<List<ModuleCatalog>>(GetModuleCatalogs);
                return _moduleCatalogs.Value;
            }
        }

        /// <summary>
        /// Null when not installed. A null result from GetGsdDeviceInfo is not kept: the next
        /// access builds a new Lazy and asks the interpreter again.
        /// </summary>
        public GsdDeviceInfo GsdDeviceInfo
        {
            get
            {
                if (!HasInstalled) { return null; }

                if (_gsdDeviceInfo.IsValueCreated &&
                    _gsdDeviceInfo.Value != null)
                {
                    return _gsdDeviceInfo.Value;
                }
                _gsdDeviceInfo = new Lazy<GsdDeviceInfo>(GetGsdDeviceInfo);
                return _gsdDeviceInfo.Value;
            }
        }

        public IReadOnlyList<string> LastValidMessages => _lastValidMessages;

        #endregion

        #region 方法


        /// <summary>
        /// Normalizes the name to its two-letter ISO code, e.g. "zh-CN" becomes "zh", and stores it
        /// even when the interpreter is not switched. The interpreter's ChangeLanguage runs only
        /// while its ActualLanguage is empty; when it already holds a different language the method
        /// returns true without calling it. An unknown culture name is caught and returns false.
        /// </summary>
        public bool ChangeLanguage(string language)
        {
            try
            {
                CultureInfo cultureInfo = CultureInfo.GetCultureInfo(language);
                this.Language = cultureInfo.TwoLetterISOLanguageName;
                if (this.Language != this._gsdInterpreter.ActualLanguage)
                {
                    if (string.IsNullOrEmpty(this._gsdInterpreter.ActualLanguage))
                    {
                        return this._gsdInterpreter.ChangeLanguage(this.Language);
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Clears earlier messages, then assigns the file to the interpreter with
        /// ModelOptions.DeviceAndDapGsd in the current Language. On success name, version and
        /// revision are refreshed and all four caches reset, so the next property read rebuilds
        /// them from the new file; on rejection one message names the path, and on exception its
        /// message is recorded.
        /// </summary>
        public bool Install(string gsdPath)
        {
            _lastValidMessages.Clear();
            // A missing file is reported before the interpreter is touched; HasInstalled keeps the
            // value from any earlier Install in this case.
            if (string.IsNullOrEmpty(gsdPath) || !File.Exists(gsdPath))
            {
                _lastValidMessages.Add("GSD file not found: " + gsdPath);
                return false;
            }
            try
            {
                _hasInstalled = _gsdInterpreter.AssignGsd(gsdPath, GSDI.ModelOptions.DeviceAndDapGsd, Language, false);
                if (_hasInstalled)
                {
                    UpdateProperties(gsdPath);
                    // Factory-less Lazy objects: the property getters see IsValueCreated false and
                    // bind their factories again on the next read.
                    _GSDTemplateCatalogs = new Lazy<List<GSDTemplateCatalog>>();
                    _deviceCatalogs = new Lazy<List<DeviceCatalog>>();
                    _moduleCatalogs = new Lazy<List<ModuleCatalog>>();
                    _gsdDeviceInfo = new Lazy<GsdDeviceInfo>();
                }
                else
                {
                    _lastValidMessages.Add("GSD file not installed: " + gsdPath);
                }
            }
            catch (Exception ex)
            {
                _hasInstalled = false;
                _lastValidMessages.Add(ex.Message);
            }

            // If an exception is thrown, _hasInstalled is cleared, so the wrapper no longer
            // reads as installed.
            return _hasInstalled;
        }

        /// <summary>
        /// Validation against the XSD runs only after a successful Install and uses GsdPath, the
        /// full path. Messages are cleared first so they describe only this run; an exception adds
        /// one message and returns false.
        /// </summary>
        public bool Valid()
        {
            if (!_hasInstalled) return false;
            try
            {
                this._lastValidMessages.Clear();
                return MicroWinGsdMgr.ValidateGsdFileByXsd(GsdPath, ref _lastValidMessages);
            }
            catch (Exception ex)
            {
                _lastValidMessages.Add("GSD file not valid: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Builds one template entry per DAP by copying the fields of each GetDeviceCatalogs entry;
        /// IsSmart200Template comes from IsSmartGSDTemplate, which re-runs the folder and name
        /// checks for every entry. Returns an empty list when not installed, because
        /// GetDeviceCatalogs does.
        /// </summary>
        public List<GSDTemplateCatalog> GetGSDTemplateCatalogs()
        {
            List<DeviceCatalog> deviceCatalogs = GetDeviceCatalogs();
            List<GSDTemplateCatalog> templateCatalog = new List<GSDTemplateCatalog>();
            for (int i = 0; i < deviceCatalogs.Count(); i++)
            {
                GSDTemplateCatalog tmpGSDTemplateCatalog = new GSDTemplateCatalog();

                tmpGSDTemplateCatalog.ProductFamily = deviceCatalogs[i].ProductFamily;
                tmpGSDTemplateCatalog.MainFamily = deviceCatalogs[i].MainFamily;
                tmpGSDTemplateCatalog.SupportRTType = deviceCatalogs[i].SupportRTType;
                tmpGSDTemplateCatalog.DNSCompatibleName = deviceCatalogs[i].DNSCompatibleName;
                tmpGSDTemplateCatalog.VendorName = deviceCatalogs[i].VendorName;
                tmpGSDTemplateCatalog.BaseInfo = deviceCatalogs[i].BaseInfo;
                tmpGSDTemplateCatalog.IsSmart200Template = this.IsSmartGSDTemplate();
                tmpGSDTemplateCatalog.VendorIdentNumber = deviceCatalogs[i].VendorIdentNumber;
                tmpGSDTemplateCatalog.DeviceIdentNumber = deviceCatalogs[i].DeviceIdentNumber;

                templateCatalog.Add(tmpGSDTemplateCatalog);
            }

            return templateCatalog;

        }
        /// <summary>
        /// Copies six identity fields from the interpreter's file-wide device info; null when not
        /// installed or when the interpreter has no device info.
        /// </summary>
        public GsdDeviceInfo GetGsdDeviceInfo()
        {
            if (!HasInstalled) { return null; }
            PnConfigLib.Gsd.Interpreter.Common.DeviceInfo devInfo = _gsdInterpreter.GetDeviceInfo();
            if (devInfo == null) { return null; }
            return new GsdDeviceInfo()
            {
                VendorIdentNumber = devInfo.VendorIdentNumber,
                VendorName = devInfo.VendorName,
                ProductFamily = devInfo.ProductFamily,
                MainFamily = devInfo.MainFamily,
                DeviceIdentNumber = devInfo.DeviceIdentNumber,
                InfoText = devInfo.InfoText
            };
        }
        /// <summary>
        /// One catalog entry per non-null DAP, in the interpreter's order. Vendor and device ident
        /// numbers come from the file-wide device info, so every entry shares them, and they fall
        /// back to 0 when that info is missing; names, order number and release come from each
        /// DAP's own info.
        /// </summary>
        public List<DeviceCatalog> GetDeviceCatalogs()
        {
            List<DeviceCatalog> devCats = new List<DeviceCatalog>();

            if (!HasInstalled) return devCats;

            PnConfigLib.Gsd.Interpreter.Common.DeviceInfo devInfo = _gsdInterpreter.GetDeviceInfo();
            Array daps = _gsdInterpreter.GetDeviceAccessPoints();

            // foreach over a plain Array casts every element to DeviceAccessPoint; an element of
            // another type would throw InvalidCastException.
            foreach (PnConfigLib.Gsd.Interpreter.Common.DeviceAccessPoint d in daps)
            {
                if (d == null) continue;
                var dapCat = new DeviceCatalog()
                {
                    MainFamily = d.Info.MainFamily,
                    VendorName = d.Info.VendorName,
                    ProductFamily = d.Info.ProductFamily,
                    DNSCompatibleName = d.DNSCompatibleName,
                    VendorIdentNumber = devInfo?.VendorIdentNumber ?? 0,
                    DeviceIdentNumber = devInfo?.DeviceIdentNumber ?? 0,
                };
                // GsdName is stored in BaseInfo so each entry can be traced back to the file it
                // came from.
                dapCat.BaseInfo = new NodeBaseInfo()
                {
                    GsdName = this.GsdName,
                    GsdId = d.GsdID,
                    Name = d.Info.Name,
                    Category = d.Info.Category,
                    Description = d.Info.InfoText,
                    OrderNumber = d.Info.OrderNumber,
                    SoftwareRelease = d.Info.SoftwareRelease,
                    SubCategory = d.Info.SubCategory1
                };

                dapCat.SupportRTType = d.GetSupportRTType();
                devCats.Add(dapCat);
            }
            return devCats;
        }
        /// <summary>
        /// Lists every module declared in the file, whichever DAP it belongs to; only BaseInfo is
        /// filled, and an empty list is returned before Install.
        /// </summary>
        public List<ModuleCatalog> GetModuleCatalogs()
        {
            List<ModuleCatalog> modCats = new List<ModuleCatalog>();
            if (!HasInstalled) return modCats;
            Array mods = _gsdInterpreter.GetAllModules();
            foreach (PnConfigLib.Gsd.Interpreter.Common.Module m in mods)
            {
                if (m == null) continue;
                var modCat = new ModuleCatalog()
                {
                    BaseInfo = new NodeBaseInfo()
                    {
                        GsdName = this.GsdName,
                        GsdId = m.GsdID,
                        Name = m.Info.Name,
                        Category = m.Info.Category,
                        Description = m.Info.InfoText,
                        OrderNumber = m.Info.OrderNumber,
                        SoftwareRelease = m.Info.SoftwareRelease,
                        SubCategory = m.Info.SubCategory1
                    }
                };

                modCats.Add(modCat);
            }
            return modCats;
        }

        /// <summary>
        /// A null or empty device ID returns the cached all-modules list, which is itself empty
        /// before Install. Otherwise only the modules declared for that DAP are listed; an unknown
        /// DAP ID gives an empty list, not null.
        /// </summary>
        public List<ModuleCatalog> GetPluggableModuleCatalog(string devRefId)
        {
            /*{ 可插拔模块 }
             * 1.通过DAP的GsdID获取到这个用户选中的设备
             * 2.获取这个设备的模块信息*/

            //如果devRefId为空，则返回所有模块
            if (string.IsNullOrEmpty(devRefId))
            {
                return this.ModuleCatalogs.ToList();
            }

            List<ModuleCatalog> modCats = new List<ModuleCatalog>();
            var dap = _gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap != null)
            {
                foreach (GSDI.Common.Module module in dap.Modules)
                {
                    if (module == null) continue;
                    var modCat = new ModuleCatalog()
                    {
                        BaseInfo = module.ToNodeBaseInfo(this.GsdName)
                    };

                    modCats.Add(modCat);
                }
            }
            return modCats;
        }

        /// <summary>
        /// Passing the DAP ID as module ID asks for the DAP's own physical submodules, with
        /// repeated GsdIDs listed once and no SupportRTType set. For a real module each physical
        /// submodule is listed with SupportRTType from the virtual submodule of the same ID, and
        /// that branch keeps repeats. Null means not installed or an unknown DAP or module ID.
        /// </summary>
        public List<SubmoduleCatalog> GetPluggableSubModuleListCatalog(string devRefId, string modRefId)
        {
            if (!HasInstalled) return null;

            List<SubmoduleCatalog> submodListCatalog = new List<SubmoduleCatalog>();

            if (devRefId == modRefId)
            {
                var dap = _gsdInterpreter.GetDeviceAccessPoint(devRefId);
                if (dap == null)
                {
                    return null;
                }

                //Dap主子模块
                var tempSet = new HashSet<string>();
                // PhysicalSubmodules can be null on a DAP, in which case the DAP branch returns an
                // empty list.
                if (dap.PhysicalSubmodules != null)//22.03 PhysicalSubmodules实例返回为空
                {
                    foreach (GSDI.Common.ModuleObject sub in dap.PhysicalSubmodules)
                    {
                        if (sub == null) continue;
                        if (!tempSet.Contains(sub.GsdID))
                        {
                            var subListCatalog = new SubmoduleCatalog()
                            {
                                BaseInfo = sub.ToNodeBaseInfo(this.GsdName)
                            };
                            submodListCatalog.Add(subListCatalog);
                            tempSet.Add(sub.GsdID);
                        }
                    }
                }
            }
            else
            {
                var module = _gsdInterpreter.GetModule(modRefId);
                if (module == null)
                {
                    return null;
                }
                if (module.PhysicalSubmodules != null)
                {
                    foreach (GSDI.Common.ModuleObject im in module.PhysicalSubmodules)
                    {
                        if (im == null) continue;
                        var subListCatalog = new SubmoduleCatalog()
                        {
                            BaseInfo = im.ToNodeBaseInfo(this.GsdName)
                        };

                        // The RT type is read from the interpreter's virtual submodule with the
                        // same GsdID as the physical one.
                        var vsubmod = _gsdInterpreter.GetVirtualSubmodule(im.GsdID);
                        subListCatalog.SupportRTType = vsubmod.GetSupportRTType();
                        submodListCatalog.Add(subListCatalog);


                    }
                }
            }

            return submodListCatalog;
        }

        /// <summary>
        /// Null when not installed or when the ID names no DAP.
        /// </summary>
        public NodeBaseInfo GetDapModuleInfo(string devRefId)
        {
            if (!HasInstalled) return null;
            var dap = _gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;
            return dap.ToNodeBaseInfo(this.GsdName);
        }

        /// <summary>
        /// Collects every submodule a DAP can carry in three passes: its own physical submodules,
        /// the physical submodules of its modules, then pluggable ports. One HashSet of GsdIDs is
        /// shared by all passes, so an ID seen earlier is skipped later and the first pass wins;
        /// only the second and third passes set SupportRTType. A port already listed under a module
        /// is not added again by the port pass.
        /// </summary>
        public List<SubmoduleCatalog> GetDeviceSubModuleListCatalog(string devRefId)
        {
            if (!HasInstalled) return null;

            List<SubmoduleCatalog> submodListCatalog = new List<SubmoduleCatalog>();
            var dap = _gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;

            var tempSet = new HashSet<string>();

            //Dap物理子模块
            var dapSubmodules = dap.PhysicalSubmodules;
            if (dapSubmodules != null)
            {
                foreach (GSDI.Common.ModuleObject sub in dapSubmodules)
                {
                    // Null entries and IDs already collected are skipped, so each GsdID appears at
                    // most once in the result.
                    if (sub == null || tempSet.Contains(sub.GsdID)) continue;
                    var subListCatalog = new SubmoduleCatalog()
                    {
                        BaseInfo = sub.ToNodeBaseInfo(this.GsdName)
                    };
                    submodListCatalog.Add(subListCatalog);
                    tempSet.Add(sub.GsdID);
                }
            }

            //模块中的物理子模块
            foreach (GSDI.Common.Module module in dap.Modules)
            {
                if (module == null) continue;
                // Modules without physical submodules contribute nothing; their virtual submodules
                // are not listed here.
                var modSubmodules = module.PhysicalSubmodules;
                if (modSubmodules == null) continue;
                foreach (GSDI.Common.ModuleObject sub in modSubmodules)
                {
                    if (sub == null || tempSet.Contains(sub.GsdID)) continue;
                    var subListCatalog = new SubmoduleCatalog()
                    {
                        BaseInfo = sub.ToNodeBaseInfo(this.GsdName)
                    };
                    var vsubmod = _gsdInterpreter.GetVirtualSubmodule(sub.GsdID);
                    subListCatalog.SupportRTType = vsubmod.GetSupportRTType();
                    submodListCatalog.Add(subListCatalog);
                    tempSet.Add(sub.GsdID);
                }
            }

            //可插入设备的端口子模块
            var ports = _gsdInterpreter.GetAllPluggablePorts().ArrayToList<GSDI.Common.PortSubmodule>();
            if (ports != null && ports.Count > 0)
            {
                foreach (var port in ports)
                {
                    if (port == null || tempSet.Contains(port.GsdID)) continue;
                    // A pluggable port is offered only when the DAP's plug data for it names at
                    // least one allowed slot; a port left out here is not marked as seen.
                    var plugData = dap.GetSubmodulePlugData(port.GsdID);
                    if (plugData != null && plugData.AllowedInSlots != null
                        && plugData.AllowedInSlots.Length > 0)
                    {
                        var subListCatalog = new SubmoduleCatalog()
                        {
                            BaseInfo = port.ToNodeBaseInfo(this.GsdName)
                        };
                        var vsubmod = _gsdInterpreter.GetVirtualSubmodule(port.GsdID);
                        subListCatalog.SupportRTType = vsubmod.GetSupportRTType();
                        submodListCatalog.Add(subListCatalog);
                        tempSet.Add(port.GsdID);
                    }
                }
            }

            return submodListCatalog;
        }

        /// <summary>
        /// Returns the built-in configuration as one BuildInModuleData: the DAP's data plus one
        /// ModuleData per default module. ModuleData stays null when the DAP names no default
        /// modules.
        /// </summary>
        public BuildInModuleData GetBuildInModuleDataOri(string devID)
        {
            if (!HasInstalled) { return null; }

            var dap = _gsdInterpreter.GetDeviceAccessPoint(devID);
            if (dap == null) return null;

            BuildInModuleData buildInMod = new BuildInModuleData();
            buildInMod.DapModuleData = dap.GenerateDapModuleData();
            var defMods = dap.GetDefaultModules();
            if (defMods != null)
            {
                buildInMod.ModuleData = ProcessDefaultModules2ModuleData(dap, defMods);
            }

            return buildInMod;
        }

        /// <summary>
        /// Each element is cast to Module, so an element of another type throws
        /// InvalidCastException. Physical subslots are copied as uint. When the only default
        /// submodule sits in subslot 1 its IO data is put on the module itself; otherwise, e.g.
        /// defaults in subslots 1 and 2, each becomes a SubModuleItem whose FixedInsubSlot is its
        /// subslot number.
        /// </summary>
        private static List<ModuleData> ProcessDefaultModules2ModuleData(GSDI.Common.DeviceAccessPoint dap, Array defMods)
        {
            List<ModuleData> moduleDatas = new List<ModuleData>();
            foreach (var item in defMods)
            {

                var module = (GSDI.Common.Module)item;
                if (module == null) continue;

                ModuleData modData = new ModuleData();
                modData.ModuleBaseInfo = module.GenerateModuleDataBaseInfo();

                var plug = dap.GetModulePlugData(module.GsdID); //也可以从模块直接获取  module.PlugData;

                var pSubSlots = module.PhysicalSubslots;
                if (pSubSlots != null)
                {
                    modData.PhysicalSubSlots = new List<uint>();
                    foreach (var pitem in pSubSlots)
                    {
                        modData.PhysicalSubSlots.Add((uint)pitem);
                    }
                }

                var dSubMods = module.GetDefaultPluggedSubmodule();
                if (dSubMods != null && dSubMods.Count > 0)
                {
                    // Both tests are needed: a single default submodule in subslot 2 is not folded
                    // and goes to the list branch with FixedInsubSlot 2.
                    if (dSubMods.ContainsKey(1) && dSubMods.Count == 1)
                    {
                        modData.IoData = dSubMods[1].gsdSubMod.IOData.GsdIOData2IoData();
                    }
                    else
                    {
                        var subModItemList = new List<SubModuleItem>();
                        foreach (var dSubMod in dSubMods)
                        {
                            var subModItem = dSubMod.Value.gsdSubMod.GenerateSubModuleItem();
                            subModItem.SubModuleBaseInfo.FixedInsubSlot = dSubMod.Key;
                            subModItemList.Add(subModItem);
                        }
                        modData.BuildInSubModuleList = subModItemList;
                    }
                }

                moduleDatas.Add(modData);
            }

            return moduleDatas;
        }

        /// <summary>
        /// Returns the DAP context first, then one context per default plugged module in dictionary
        /// order. The DAP context receives all pluggable ports and the template flag, and its slot
        /// becomes the first of the DAP's fixed slots when any are declared. Each module context
        /// takes its slot from the dictionary key and its mandatory flag from the stored tuple.
        /// </summary>
        public List<FlatDapModuleContext> GetBuildInModuleData(string devID)
        {
            if (!HasInstalled) return null;

            //-------Dap部分---------
            var dap = _gsdInterpreter.GetDeviceAccessPoint(devID);
            if (dap == null) return null;
            List<FlatDapModuleContext> nodeCxts = new List<FlatDapModuleContext>();

            bool isSmartGSDTemplate = this.IsSmartGSDTemplate();
            FlatDapModuleContext dapCxt = dap.GenerateFlatDapModuleContext(
                _gsdInterpreter.GetAllPluggablePorts().ArrayToList<GSDI.Common.PortSubmodule>(), isSmartGSDTemplate);
            nodeCxts.Add(dapCxt);

            // Only the first fixed slot is used; further fixed slots of the DAP are ignored here.
            var fixedInSlots = dap.PlugData.FixedInSlots.ArrayToList<uint>();
            if (fixedInSlots != null && fixedInSlots.Count() > 0)
            {
                dapCxt.Item.SlotNumber = fixedInSlots[0];
            }
            //-------模子模块部分---------
            var modsWithIsMan = dap.GetDefaultPluggedModule();

            // A null map means no default modules, leaving the list with the DAP context alone.
            if (modsWithIsMan != null)
            {
                foreach (var modWithIsMan in modsWithIsMan)
                {
                    var module = modWithIsMan.Value.gMod;
                    if (module == null) continue;

                    var modContext = GenerateModuleFlatContext(module, modWithIsMan.Key, modWithIsMan.Value.isMandatory);
                    nodeCxts.Add(modContext);
                }
            }

            return nodeCxts;
        }

        /// <summary>
        /// Builds one module context: the module item, then subitems for its default submodules and
        /// for its system-defined interface and port submodules, sorted by slot. Interface and port
        /// subitems are always mandatory and take their slot name from the module's Subslots entry
        /// with the same number, or null when there is none.
        /// </summary>
        private static FlatDapModuleContext GenerateModuleFlatContext(
            GSDI.Common.Module mod, uint fixedInSlot, bool isMandatory)
        {
            var moduleDataItem = mod.GenerateModuleDataBaseInfo();
            FlatDapModuleContext modContext = new FlatDapModuleContext();
            modContext.Item = new PlugModuleDataItem();
            modContext.Item.Type = PlugModuleType.Module;
            modContext.Item.Info = moduleDataItem;
            modContext.Item.SlotNumber = fixedInSlot;
            modContext.Item.IsMandatory = isMandatory;

            #region 默认添加的子模块
            var subMods = mod.GetDefaultPluggedSubmodule();
            var defaultsubMod = mod.GetModuleDefaultVirtualSubmodules()?.FirstOrDefault(); //寻找MOD下默认子模块GSD是通过IsDefaultRequired，对应T-gs中ModeDefaultModuleRefId
            if (subMods != null && subMods.Count > 0)
            {
                // Folding needs all three conditions: defaults {1: V}, where V is the first
                // default virtual submodule, are folded into the module item, while {1: V, 2: W}
                // or {1: W} are listed as subitems, one per subslot.
                if (subMods.Count == 1 && subMods.ContainsKey(1) && subMods[1].gsdSubMod == defaultsubMod)
                {
                    modContext.virSubmoduleRefId = subMods[1].gsdSubMod?.GsdID;
                    modContext.virSubSlotNumber = 1;
                    //这个前面已经添加过默认的Item了，不用再继续添加
                    modContext.Item.IoData = subMods[1].gsdSubMod?.IOData?.GsdIOData2IoData();
                }
                else
                {
                    modContext.SubItems = new List<PlugModuleDataItem>();
                    foreach (var subMod in subMods)
                    {
                        modContext.SubItems.Add(new PlugModuleDataItem()
                        {
                            Type = PlugModuleType.VirtualSubmodule,
                            Info = subMod.Value.gsdSubMod?.GenerateModuleDataBaseInfo(),
                            IoData = subMod.Value.gsdSubMod?.IOData?.GsdIOData2IoData(),
                            SlotNumber = subMod.Key,
                            IsMandatory = subMod.Value.isMandatory
                        });
                    }
                }
            }
            #endregion

            // Maps subslot number to its Subslot declaration so interface and port subitems can
            // carry that subslot's Name; a later declaration with the same number overwrites an
            // earlier one.
            Dictionary<uint, GSDI.Common.Subslot> dSlots = new Dictionary<uint, GSDI.Common.Subslot>();

            var slots = mod.Subslots;
            if (slots != null)//针对具有自定义名称的子模块插槽
            {
                foreach (GSDI.Common.Subslot subslot in slots)
                {
                    if (subslot != null)
                    {
                        dSlots[subslot.SubslotNumber] = subslot;
                    }
                }
            }


            // Makes sure a list exists for the interface and port subitems when the folded branch
            // above created none.
            if (modContext.SubItems == null)
            {
                modContext.SubItems = new List<PlugModuleDataItem>();
            }

            #region 系统默认的IM1模块
            // Interface submodules are added on top of any default submodules, so a subslot number
            // may appear twice if both declare it.
            if (mod.HasSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule))
            {
                var iMs = mod.GetSystemDefinedSubmodules(GSDI.SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule)?.ArrayToList<GSDI.Common.InterfaceSubmodule>()
                    ?? new List<GSDI.Common.InterfaceSubmodule>();

                foreach (var item in iMs)
                {
                    if (item == null) continue;
                    modContext.SubItems.Add(new PlugModuleDataItem()
                    {
                        Type = PlugModuleType.InterfaceSubmodule,
                        Info = item.GenerateModuleDataBaseInfo(),
                        IsMandatory = true,
                        SlotNumber = item.SubslotNumber,
                        SlotName = dSlots.ContainsKey(item.SubslotNumber) ? dSlots[item.SubslotNumber]?.Name : null,
                    });
                }
            }
            #endregion

            #region 系统默认的IM3模块
            if (mod.HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule))
            {
                var imp = mod.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule)?.ArrayToList<GSDI.Common.PortSubmodule>()
                    ?? new List<GSDI.Common.PortSubmodule>();

                foreach (var item in imp)
                {
                    if (item == null) continue;
                    modContext.SubItems.Add(new PlugModuleDataItem()
                    {
                        Type = PlugModuleType.PortSubmodule,
                        Info = item.GenerateModuleDataBaseInfo(),
                        IsMandatory = true,
                        SlotNumber = item.SubslotNumber,
                        SlotName = dSlots.ContainsKey(item.SubslotNumber) ? dSlots[item.SubslotNumber]?.Name : null,
                    });
                }
            }
            #endregion

            // Orders subitems by SlotNumber ascending only; List.Sort is not stable, so items with
            // equal SlotNumber may change their relative order.
            modContext.SubItems.Sort((x, y) =>
            {
                if (x.SlotNumber > y.SlotNumber) return 1;
                else if (x.SlotNumber < y.SlotNumber) return -1;
                else return 0;
            });

            return modContext;
        }

        /// <summary>
        /// The DAP's physical slots as a list; null when not installed or the ID names no DAP.
        /// </summary>
        public List<uint> GetDevicePhysicalSlots(string devRefId)
        {
            if (!HasInstalled) return null;
            var dap = _gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;
            return dap.PhysicalSlots.ArrayToList<uint>();
        }

        /// <summary>
        /// Returns the subslot numbers available for the DAP itself, when both IDs are equal, or
        /// for one module, with duplicates removed. For the DAP, virtual submodule slots are
        /// counted when there are several or the file is a template, while a lone virtual submodule
        /// counts only if it has input or output data; declared Subslots and PhysicalSubslots are
        /// then added.
        /// </summary>
        public List<uint> GetModulePhysicalSlots(string devRefId, string moduleRefId)
        {
            if (!HasInstalled) return null;
            var dap = _gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;

            if (devRefId == moduleRefId)
            {// 对于一个没有自定义子模块的DAP系统会使用默认虚拟子块
                var allSlotNumbers = new List<uint>();
                bool isSmartGSDTemplate = this.IsSmartGSDTemplate();
                if (dap.VirtualSubmodules != null)
                {
                    if (dap.VirtualSubmodules.ArrayToList<PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule>().Count() > 1 || isSmartGSDTemplate) //多个虚拟子模块都要考虑子槽位
                    {
                        foreach (PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule virsub in dap.VirtualSubmodules)
                        {
                            // The DAP's plug data for the submodule is preferred; without it the
                            // submodule's own plug data is used, and 1 is the fallback when
                            // neither names fixed slots. Two virtual submodules, one fixed in 1
                            // and one with no fixed slots, give 1 and 1, which Distinct reduces to
                            // 1.
                            var subPlug = dap.GetSubmodulePlugData(virsub.GsdID);
                            if (subPlug == null)
                            {
                                var pPlug = virsub.PlugData;
                                if (pPlug != null && pPlug.FixedInSlots != null) //Siemens Smart200 GSDML-V2.8导入时 pPlug.FixedInSlots为null
                                {
                                    allSlotNumbers.AddRange(pPlug.FixedInSlots.ArrayToList<uint>());
                                }
                                else
                                {
                                    allSlotNumbers.Add(1); //20220824 发现无法编辑IM1
                                }

                            }
                            else // 没有一个no-suffix代表自定义子模块的固定槽位
                            {
                                if (subPlug.FixedInSlots != null)
                                {
                                    allSlotNumbers.AddRange(subPlug.FixedInSlots.ArrayToList<uint>());
                                }
                                else
                                {
                                    allSlotNumbers.Add(1); //对于一个没有槽位规定的虚拟子模块默认为1槽
                                }
                            }
                        }
                    }
                    else
                    {
                        // With a single virtual submodule its fixed slots are added only when it
                        // carries input or output data, so an IO-less default submodule
                        // contributes no subslot of its own.
                        var virSub = dap.VirtualSubmodules.ArrayToList<PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule>()[0];
                        if (virSub.IOData.InputLength > 0 || virSub.IOData.OutputLength > 0)
                        {
                            allSlotNumbers.AddRange(virSub.PlugData.FixedInSlots.ArrayToList<uint>());
                        }
                    }
                }

                // Declared Subslots and PhysicalSubslots are added in every DAP case; a null array
                // on either side contributes nothing.
                var ret = dap.Subslots?.ArrayToList<GSDI.Common.Subslot>().Select(sslot => sslot.SubslotNumber).ToList(); ;
                var subslotNumbers = ret ?? new List<uint>();
                allSlotNumbers.AddRange(subslotNumbers);

                var slotNumbers = dap.PhysicalSubslots?.ArrayToList<uint>();
                var slotslotNumbers = slotNumbers ?? new List<uint>();
                allSlotNumbers.AddRange(slotslotNumbers);

                // Distinct removes repeats such as a subslot listed both as a fixed slot and in
                // Subslots.
                return allSlotNumbers.Distinct().ToList();
            }
            else
            {
                // For a module, PhysicalSubslots come first; only when it has none and more than
                // one virtual submodule are their fixed slots used, and declared Subslot numbers
                // are appended after, with repeats removed. Physical none, virtual fixed {1} and
                // {2}, and Subslots {2, 3} give 1, 2, 3.
                var module = _gsdInterpreter.GetModule(moduleRefId);
                if (module == null) return null;
                var subslots = module.Subslots;

                var ret = subslots?.ArrayToList<GSDI.Common.Subslot>().Select(sslot => sslot.SubslotNumber).ToList();

                var subslotNumbers = ret ?? new List<uint>();



                var slotNumbers = module.PhysicalSubslots?.ArrayToList<uint>();
                var slotslotNumbers = slotNumbers ?? new List<uint>();

                if (slotslotNumbers.Count == 0 && module.VirtualSubmodules.ArrayToList<PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule>().Count() > 1)
                {

                    foreach (object virsub in module.VirtualSubmodules)
                    {
                        var tmp = ((PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule)virsub).PlugData;
                        if (tmp != null && tmp.FixedInSlots != null)
                        {
                            slotslotNumbers.AddRange(tmp.FixedInSlots.ArrayToList<uint>());
                        }
                    }
                }

                if (subslotNumbers != null)
                {
                    slotslotNumbers = slotslotNumbers.Concat(subslotNumbers).Distinct().ToList();
                }

                return slotslotNumbers;
            }
        }

        /// <summary>
        /// When the second ID is the DAP's own GsdID the DAP context is built with all pluggable
        /// ports. Otherwise the module must be one the DAP declares, and the DAP's plug data for it
        /// must allow at least one slot; its context is then built with slot 0 and mandatory false.
        /// </summary>
        public FlatDapModuleContext GetModuleData(string devRefId, string moduleOrDapRefId)
        {
            if (!HasInstalled) return null;
            var dap = _gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;
            if (moduleOrDapRefId == dap.GsdID)
            {
                bool isSmartGSDTemplate = this.IsSmartGSDTemplate();
                return dap.GenerateFlatDapModuleContext(
                    _gsdInterpreter.GetAllPluggablePorts().ArrayToList<GSDI.Common.PortSubmodule>(), isSmartGSDTemplate);
            }
            var module = dap.GetModule(moduleOrDapRefId);
            if (module == null) return null;
            var plug = dap.GetModulePlugData(module.GsdID);
            if (plug == null || plug.AllowedInSlots == null || plug.AllowedInSlots.Length == 0) return null;
            return GenerateModuleFlatContext(module, 0, false);
        }

        /// <summary>
        /// Tries sources in a fixed order and returns the first info whose OrderNumber is set:
        /// virtual submodules, pluggable ports, the interpreter's submodule structure element, the
        /// module, then the DAP's system-defined port and interface submodules. When those fail and
        /// the module ID equals the DAP ID, the DAP's own info is returned whatever its
        /// OrderNumber; otherwise an empty ModuleDataBaseInfo.
        /// </summary>
        public ModuleDataBaseInfo GetSubModuleBaseInfo(string devRefId, string moduleRefId, string submoduleRefId)
        {
            if (!HasInstalled) return null;
            ModuleDataBaseInfo info = null;
            var vsubmod = this._gsdInterpreter.GetAllVirtualSubmodules().ArrayToList<GSDI.Common.VirtualSubmodule>()
                ?.Find(sub => sub?.GsdID == submoduleRefId);
            info = vsubmod?.GenerateModuleDataBaseInfo();
            if (info != null && info.OrderNumber != null) return info;

            var pownmod = this._gsdInterpreter.GetAllPluggablePorts().ArrayToList<GSDI.Common.PortSubmodule>()
                ?.Find(sub => sub?.GsdID == submoduleRefId);

            info = pownmod?.GenerateModuleDataBaseInfo();
            if (info != null && info.OrderNumber != null) return info;


            //----------------------------从生成的T-gs文件中取部分信息------------
            var sse = this._gsdInterpreter.GetSubmoduleStructureElement(submoduleRefId);
            if (sse != null)
            {
                // The structure element is copied field by field, with HardwareRelease going to
                // FirmwareVersion and SoftwareRelease to SoftwareVerison.
                info = new ModuleDataBaseInfo();
                info.OrderNumber = sse.OrderNumber;
                info.IdentNumber = sse.IdentNumber;
                info.FirmwareVersion = sse.HardwareRelease;
                info.SoftwareVerison = sse.SoftwareRelease;
                info.Description = sse.InfoText;
                if (info != null && info.OrderNumber != null) return info;
            }

            var m = this._gsdInterpreter.GetModule(moduleRefId);
            if (m != null)
            {
                info = m.GenerateModuleDataBaseInfo();
                if (info != null && info.OrderNumber != null) return info;
            }
            var dap = this._gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap != null)
            {
                if (dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule) != null)
                {
                    var isImp = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule).ArrayToList<GSDI.Common.PortSubmodule>()
                    ?.Find(sub => sub?.GsdID == submoduleRefId);
                    info = isImp?.GenerateModuleDataBaseInfo();
                    if (info != null && info.OrderNumber != null) return info;
                }
                if (dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule) != null)
                {
                    var isIMp = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule).ArrayToList<GSDI.Common.InterfaceSubmodule>()
                    ?.Find(sub => sub?.GsdID == submoduleRefId);
                    info = isIMp?.GenerateModuleDataBaseInfo();
                    if (info != null && info.OrderNumber != null) return info;
                }
                // This return does not test OrderNumber, so for the DAP ID it ends the search even
                // with an incomplete info.
                if (moduleRefId == devRefId)
                {
                    info = dap.GenerateModuleDataBaseInfo();
                    return info;
                }
            }

            //无法获取更多信息的时候返回一个空
            return new ModuleDataBaseInfo();
        }

        /// <summary>
        /// A virtual submodule ID yields a non-mandatory VirtualSubmodule item at slot 0 with its
        /// IO data; otherwise a pluggable port ID yields a PortSubmodule item at the port's own
        /// subslot number. An ID that is neither gives null, and the DAP is only checked to exist.
        /// </summary>
        public FlatDapModuleContext GetSubModuleData(string devRefId, string submoduleRefId)
        {
            if (!HasInstalled) return null;
            var dap = this._gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;
            var vsubmod = this._gsdInterpreter.GetVirtualSubmodule(submoduleRefId);

            PlugModuleDataItem plugItem = new PlugModuleDataItem();
            if (vsubmod != null)
            {
                plugItem.Type = PlugModuleType.VirtualSubmodule;
                plugItem.Info = vsubmod?.GenerateModuleDataBaseInfo();
                plugItem.IoData = vsubmod?.IOData.GsdIOData2IoData();
                plugItem.SlotNumber = 0;
                plugItem.IsMandatory = false;
            }
            else
            {
                var pownmod = this._gsdInterpreter.GetPluggablePort(submoduleRefId);
                if (pownmod == null) return null;
                plugItem.Type = PlugModuleType.PortSubmodule;
                plugItem.Info = pownmod?.GenerateModuleDataBaseInfo();
                plugItem.SlotNumber = pownmod.SubslotNumber;
                plugItem.IsMandatory = false;
            }

            return new FlatDapModuleContext() { Item = plugItem };
        }

        /// <summary>
        /// 获取子模块读写参数
        /// </summary>
        /// <param name="devRefId"></param>
        /// <param name="subModRefId"></param>
        /// <returns></returns>
        public List<ParameterRecord> GetSubMouleParameter(string devRefId, string subModRefId)
        {
            // Picks the submodule whose parameter records are wanted: the DAP's first default
            // virtual submodule when both IDs match, else the virtual submodule with that ID, else
            // the first default virtual submodule of a module with that ID. When that yields no
            // record list, FindSubModuleParRecordDataInDap searches the DAP. Null means no
            // records; each record with refs becomes one ParameterRecord with its menu tree.
            if (!HasInstalled) return null;
            var dap = this._gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;

            PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule gsvsub = null;
            if (devRefId == subModRefId)
            {//默认值
                gsvsub = dap.GetDapDefaultVirtualSubmodules()?.FirstOrDefault();
            }
            else
            {
                gsvsub = this._gsdInterpreter.GetVirtualSubmodule(subModRefId);
                if (gsvsub == null)
                {
                    var mod = dap.GetModule(subModRefId);
                    gsvsub = mod?.GetModuleDefaultVirtualSubmodules()?.FirstOrDefault();
                }
            }

            var parasRD = gsvsub?.ParameterRecordData?.ArrayToList<PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData>();
            if (parasRD == null)
            {
                parasRD = FindSubModuleParRecordDataInDap(subModRefId, dap);
            }
            // An empty record list is reported as null as well, so callers see one result for no
            // parameters.
            if (parasRD == null || parasRD.Count == 0)
            {
                return null;
            }
            List<ParameterRecord> readWriteRecords = new List<ParameterRecord>();
            foreach (var record in parasRD)
            {
                var refDataList = record.Refs.ArrayToList<GSDI.Common.RefData>();
                if (record != null && refDataList != null)
                {
                    readWriteRecords.Add(GenerateParameterRecord(record, refDataList));
                }
            }

            return readWriteRecords;
        }
        /// <summary>
        /// Searches the DAP in order and stops at the first hit: its first system-defined interface
        /// submodule when the ID matches, then system-defined ports by ID, then a pluggable port
        /// the DAP allows in at least one slot, then the DAP's submodule or virtual submodule with
        /// that ID. Only the first interface submodule is compared, and a matched node without
        /// record data gives null.
        /// </summary>
        private List<PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData> FindSubModuleParRecordDataInDap(
            string subModRefId,
            GSDI.Common.DeviceAccessPoint dap)
        {
            List<PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData> parasRD = null;
            if (subModRefId == null || dap == null) { return parasRD; }

            GSDI.Common.InterfaceSubmodule isubmod = null;
            if (dap.HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule))
            {
                isubmod = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule)?.ArrayToList<GSDI.Common.InterfaceSubmodule>()
                ?.FirstOrDefault();
                if (isubmod != null && isubmod.GsdID == subModRefId)//IM模块
                {
                    parasRD = isubmod.ParameterRecordData?.ArrayToList<PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData>();
                }
            }

            if (parasRD == null && dap.HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule))
            {
                var imod = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule)?.ArrayToList<GSDI.Common.PortSubmodule>();
                foreach (var im in imod)
                {
                    if (im != null && im.GsdID == subModRefId)
                    {
                        parasRD = im.ParameterRecordData?.ArrayToList<PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData>();
                        break;
                    }
                }
            }
            // Each later step runs only while no record list was found, so an earlier match hides
            // any later node with the same ID.
            if (parasRD == null)//子模块中的IM3模块，IM3扩展模块支持自定义子槽位
            {
                var subMod = _gsdInterpreter.GetPluggablePort(subModRefId);
                if (subMod != null)
                {
                    var plugMod = dap.GetSubmodulePlugData(subMod.GsdID);
                    if (plugMod != null && plugMod.AllowedInSlots != null
                    && plugMod.AllowedInSlots.Length > 0)
                    {
                        parasRD = subMod.ParameterRecordData?.ArrayToList<PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData>();
                    }
                }
            }

            if (parasRD == null)
            {
                var virsub = dap.GetSubmodule(subModRefId) as PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule;
                if (virsub == null)
                {
                    virsub = dap.VirtualSubmodules.ArrayToList<PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule>()
                  ?.Find(sub => sub?.GsdID == subModRefId);
                }
                if (virsub != null)
                {
                    parasRD = virsub.ParameterRecordData?.ArrayToList<PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData>();
                }
            }

            return parasRD;
        }

        /// <summary>
        /// 获取可以写记录数据的SubMoudle类型的ID
        /// </summary>
        /// <param name="devRefId">dap-id, gsdml中的DAP id，SCL配置文件中的,0001是DAP ID, 导入的时候直接把他进入SCL配置文件中</param>
        /// <param name="subModRefId">subModule-id, gsdml中的Module-id，SCL配置文件中的313是Module ID|</param>
        /// <returns></returns>
        public List<uint> GetWriteableIMRecords(string devRefId, string subModRefId)
        {
            // Returns the IM record numbers a submodule accepts for writing. The DAP ID asks for
            // the DAP's default virtual submodule unless the file is a template; template files
            // and other IDs search interface submodules, then system-defined ports, then pluggable
            // ports when the DAP has no system-defined ports. A matched node without records
            // returns the initial empty list, while the virtual-submodule paths can return null.
            if (!HasInstalled) return null;
            List<uint> writeableIMRecords =new List<uint>();
            var dap = this._gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;

            PnConfigLib.Gsd.Interpreter.Common.VirtualSubmodule gsvsub = null;

            if (devRefId == subModRefId && !this.IsSmartGSDTemplate())
            {//默认的虚拟子模块
                gsvsub = dap.GetDapDefaultVirtualSubmodules()?.FirstOrDefault();
                writeableIMRecords = gsvsub?.Writeable_IM_Records?.ArrayToList<uint>();
            }
            else
            {
                bool nodeFound = false;
                //跟节点为DAP
                var sysInterfaceMods = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule)?.ArrayToList<GSDI.Common.InterfaceSubmodule>() ?? new List<GSDI.Common.InterfaceSubmodule>();//IM4模块
                foreach (var sysMod in sysInterfaceMods)
                {
                    if (sysMod.GsdID == subModRefId)
                    {
                        nodeFound = true;
                        //判断断该模块是否支持读记录操作
                        if (sysMod.Writeable_IM_Records != null)
                        {
                            writeableIMRecords = sysMod.Writeable_IM_Records.ArrayToList<uint>();
                        }
                        break;
                    }
                }

                if (!nodeFound)
                {
                    var sysPortMods = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule);//IM3
                    var sysportMods = (sysPortMods == null ? null : sysPortMods.ArrayToList<GSDI.Common.PortSubmodule>()) ?? new List<GSDI.Common.PortSubmodule>();
                    foreach (var sysMod in sysportMods)
                    {
                        
                        if (sysMod.GsdID == subModRefId)
                        {
                            nodeFound = true;
                            if (sysMod.Writeable_IM_Records != null)
                            {
                                writeableIMRecords = sysMod.Writeable_IM_Records.ArrayToList<uint>();
                            }
                            break;
                        }
                    }
                    
                    // Pluggable ports are searched only when the DAP declares no system-defined
                    // ports at all; with some declared, an ID missing from them falls through to
                    // the virtual-submodule lookup.
                    if (sysportMods.Count() == 0)
                    { 
                        //判断是否为子模块中的IM3模块，IM3扩展模块支持自定义子槽位	
                        PnConfigLib.Gsd.Interpreter.Common.PortSubmodule portMod = _gsdInterpreter.GetAllPluggablePorts().ArrayToList<GSDI.Common.PortSubmodule>()
                            ?.Find(sub => sub?.GsdID == subModRefId);
                        if (portMod != null)
                        { 
                            nodeFound = true;
                            if (portMod.Writeable_IM_Records != null)
                            {
                                writeableIMRecords = portMod.Writeable_IM_Records.ArrayToList<uint>();
                            }
                        }
                    }

                }
                // Still not found: use the virtual submodule with that ID, or the first default
                // virtual submodule of a module with that ID.
                if (!nodeFound)
                {
                    gsvsub = this._gsdInterpreter.GetVirtualSubmodule(subModRefId);

                    if (gsvsub == null)
                    {
                        var mod = dap.GetModule(subModRefId);
                        gsvsub = mod?.GetModuleDefaultVirtualSubmodules()?.FirstOrDefault();
                    }
                    writeableIMRecords = gsvsub?.Writeable_IM_Records?.ArrayToList<uint>();
                }
            }

            return writeableIMRecords;
        }

        /// <summary>
        /// 获取端口参数
        /// </summary>
        /// <param name="devRefId">dap-id</param>
        /// <param name="moduleRefId">module-id</param>
        /// <param name="portSubmodRefId">port subModule-id</param>
        /// <returns></returns>
        public PortParameter GetPortParameter(string devRefId, string moduleRefId, string portSubmodRefId)
        {
            // Finds a port submodule and builds its PortParameter; the first interface submodule
            // of the same owner supplies the DCP and PTP boundary flags. With both IDs equal the
            // owner is the DAP, otherwise the module with moduleRefId. System-defined ports are
            // matched by ID first, then a pluggable port is used when the owner's plug data allows
            // it in at least one slot; null when nothing matches.
            if (!HasInstalled) return null;
            var dap = this._gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;

            PortParameter param = null;
            if (devRefId == moduleRefId)
            {//对于IM子模块
                GSDI.Common.InterfaceSubmodule isubmod = null;
                if (dap.HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule))
                {
                    isubmod = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule)?.ArrayToList<GSDI.Common.InterfaceSubmodule>()
                        ?.FirstOrDefault();
                }

                if (dap.HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule))
                {
                    var imports = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule)?.ArrayToList<GSDI.Common.PortSubmodule>();
                    foreach (var imp in imports)
                    {
                        if (imp != null && imp.GsdID == portSubmodRefId)
                        {
                            param = GeneratePortParam(isubmod, imp);
                            break;
                        }
                    }
                }
                // The interface submodule found above is reused, so a pluggable port still gets
                // the owner's boundary flags.
                if (param == null)
                {
                    //对于子模块中的Port电口
                    var subMod = _gsdInterpreter.GetPluggablePort(portSubmodRefId);
                    if (subMod != null)
                    {
                        var plugMod = dap.GetSubmodulePlugData(subMod.GsdID);
                        if (plugMod != null && plugMod.AllowedInSlots != null
                        && plugMod.AllowedInSlots.Length > 0)
                        {
                            param = GeneratePortParam(isubmod, subMod);
                        }
                    }
                }
            }
            else
            {
                //模块
                var module = dap.GetModule(moduleRefId);
                // An ID the DAP does not declare as a module returns null before any port lookup.
                if (module == null) return null;

                GSDI.Common.InterfaceSubmodule isubmod = null;
                //对于模块中的IM子模块
                if (module.HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule))
                {
                    isubmod = module.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule)?.ArrayToList<GSDI.Common.InterfaceSubmodule>()
                        ?.FirstOrDefault();
                }

                if (module.HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule))
                {
                    var imports = module.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyPortSubmodule)?.ArrayToList<GSDI.Common.PortSubmodule>() ?? new List<GSDI.Common.PortSubmodule>();
                    {
                        foreach (var imp in imports)
                        {
                            if (imp != null && imp.GsdID == portSubmodRefId)
                            {
                                param = GeneratePortParam(isubmod, imp);
                                break;
                            }
                        }
                    }
                }

                if (param == null)
                {
                    //对于子模块中的Port电口
                    var subMod = _gsdInterpreter.GetPluggablePort(portSubmodRefId);
                    if (subMod != null)
                    {
                        var plugMod = module.GetSubmodulePlugData(subMod.GsdID);
                        if (plugMod != null && plugMod.AllowedInSlots != null
                        && plugMod.AllowedInSlots.Length > 0)
                        {
                            param = GeneratePortParam(isubmod, subMod);
                        }
                    }
                }
            }

            return param;
        }

        /// <summary>
        /// Three outcomes: onlySupportRT for an unknown ID or a submodule without isochrone
        /// support, supportRTAndIRT when isochrone mode is supported but optional, and
        /// onlySupportIRT when it is required.
        /// </summary>
        public supportRTType GetSubmoduleIRTsupportType(string subModRefId)
        {
            var rType = supportRTType.onlySupportRT;
            var vsubmod = this._gsdInterpreter.GetVirtualSubmodule(subModRefId);
            if (vsubmod == null) return rType;
            rType = supportRTType.onlySupportRT;//IM模块不配置IrtProperties
            if (vsubmod.IsIsochroneModeSupported)
            {
                rType = supportRTType.supportRTAndIRT;
                if (vsubmod.IsochroneMode.IsIsochroneModeRequired)
                {
                    rType = supportRTType.onlySupportIRT;
                }
            }
            return rType;
        }

        /// <summary>
        /// API of the virtual submodule with this ID, 0 when none is found; not gated on
        /// HasInstalled.
        /// </summary>
        public uint GetSubmoduleAPI(string subModRefId)
        {
            var vsubmod = this._gsdInterpreter.GetVirtualSubmodule(subModRefId);
            var api = vsubmod == null ? 0 : vsubmod.API;
            return api;
        }

        /// <summary>
        /// Reads IsParameterizationDisallowed from the DAP's first interface submodule and gives
        /// false when it has none. The DAP is used without a null check, so an ID naming no DAP
        /// throws NullReferenceException.
        /// </summary>
        public bool GetSubmoduleParamDisallowed(string devRefId)
        {
            var disallowed = false;
            var dap = _gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap.HasSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule))
            {
                var isubmod = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule)?.ArrayToList<GSDI.Common.InterfaceSubmodule>()
                        ?.FirstOrDefault();
                disallowed = isubmod == null ? false : isubmod.IsParameterizationDisallowed;
            }
            return disallowed;
        }

        /// <summary>
        /// isExist is set only when exactly one default submodule exists: for the DAP its subslot
        /// is 1, for a module it is the dictionary key, so a single default at subslot 2 gives
        /// virSubslot 2. The API comes from that submodule, 0 when missing; with none or several
        /// defaults the result keeps isExist false and API 0.
        /// </summary>
        public ModuleVirSubslotInfo GetModuleVirSubSlotAndAPI(string devRefId, string moduleID)
        {
            ModuleVirSubslotInfo virsubInfo = new ModuleVirSubslotInfo() { virAPI = 0, isExist = false };
            if (devRefId == moduleID)//dap
            {
                var vModSubMods = this._gsdInterpreter.GetDeviceAccessPoint(devRefId).GetDapDefaultVirtualSubmodules();

                if (vModSubMods != null && vModSubMods.Count() > 0 && vModSubMods.Count() == 1)
                {
                    virsubInfo.isExist = true;
                    virsubInfo.virSubslot = 1;
                    virsubInfo.virAPI = vModSubMods.FirstOrDefault()?.API ?? 0;
                }
            }
            else
            {
                var module = this._gsdInterpreter.GetModule(moduleID);
                var vModSubMods = module.GetDefaultPluggedSubmodule();
                if (vModSubMods != null && vModSubMods.Count() > 0 && vModSubMods.Count() == 1)
                {
                    virsubInfo.isExist = true;
                    virsubInfo.virSubslot = vModSubMods.Keys.FirstOrDefault();
                    // Item1 is the first tuple element of the stored value, the submodule whose
                    // API is read.
                    virsubInfo.virAPI = vModSubMods.Values.FirstOrDefault().Item1?.API ?? 0;
                }
            }
            return virsubInfo;
        }

        /// <summary>
        /// 获取关联模块和关联插槽信息
        /// </summary>
        /// <param name="devRefId">设备参考ID</param>
        /// <param name="moduleRefId">模块参考ID</param>
        /// <returns><see cref="List<uint>"/></returns>
        public List<uint> GetPluggableModuleSlotRelation(string devRefId, string moduleRefId)
        {
            // Returns the slots the DAP's plug data allows the module in; null when not installed,
            // or when the DAP, the module or its plug data is unknown.
            if (!HasInstalled) return null;
            var dap = this._gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;


            dap.GetDefaultModules(); // 这个方法对应GetDefaultPluggedModule，否则后续操作可能会出现模块为空的情况

            PnConfigLib.Gsd.Interpreter.Common.Module module = dap.GetModule(moduleRefId);
            if (module == null) return null;
            PnConfigLib.Gsd.Interpreter.Common.ModulePlugData plugData = dap.GetModulePlugData(moduleRefId);
            if (plugData == null) return null;
            return plugData.AllowedInSlots.ArrayToList<uint>();
        }

        /// <summary>
        /// 获取关联关系
        /// </summary>
        /// <param name="devRefId">设备id参考值</param>
        /// <param name="subModRefId">子模块id参考值</param>
        /// <returns><see cref="List<SubslotRelationOnModule>"/></returns>
        public List<SubslotRelationOnModule> GetPluggableSubModuleSlotRelation(string devRefId, string subModRefId)
        {
            // When the DAP's plug data covers the submodule, one relation with the DAP as owner is
            // returned. Otherwise one relation per module that declares the submodule and has plug
            // data for it; an empty list means no module does, and null means not installed, an
            // unknown DAP or no modules list.
            if (!HasInstalled) return null;
            var dap = this._gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return null;

            // 子模块插槽属于设备
            var plugData = dap.GetSubmodulePlugData(subModRefId);
            if (plugData != null)
            {
                var subslots = new SubslotRelationOnModule()
                {
                    ModuleRefId = dap.GsdID,
                    Subslots = plugData.AllowedInSlots.ArrayToList<uint>()
                };
                return new List<SubslotRelationOnModule>() { subslots };
            }

            // 子模块属于模块
            var modules = dap.Modules;
            if (modules == null) return null;

            var relationList = new List<SubslotRelationOnModule>();
            foreach (GSDI.Common.Module module in modules)
            {
                if (module == null) continue;
                // 从模块中获取子模块
                var mod = module.GetSubmodule(subModRefId);
                if (mod == null) continue;
                // 从模块中获取插拔数据
                var data = module.GetSubmodulePlugData(subModRefId);
                if (data != null)
                {
                    var subslots = new SubslotRelationOnModule()
                    {
                        ModuleRefId = module.GsdID,
                        Subslots = data.AllowedInSlots.ArrayToList<uint>()
                    };
                    relationList.Add(subslots);
                }
            }

            return relationList;
        }

        /// <summary>
        /// Decodes a unit-specific diagnostic: the identifier string is parsed as an unsigned
        /// decimal, throwing FormatException or OverflowException on bad input, and the matching
        /// unit diagnostic type supplies name, help and field definitions. Each field is read from
        /// bytes at its offset and becomes "Name value. " in RefText; a Single-typed Unsigned8
        /// field named Code with byte 5 gives "Code 5. ". An unknown identifier returns an empty
        /// AlarmData.
        /// </summary>
        public AlarmData GetUnitDiagDescription(string gsdName, string userStructureIdentifier, byte[] bytes)
        {
            var usid = Convert.ToUInt32(userStructureIdentifier);
            var utd = _gsdInterpreter.GetUnitDiagnosticType(usid);

            if (utd == null)
            {
                return new AlarmData();
            }

            string temp = "";

            var refs = utd.Refs;
            // With no field definitions only the type's name and help are returned, and RefText is
            // empty.
            if (refs == null) return new AlarmData()
            {
                Description = utd.Name,
                RefText = temp,
                Help = utd.Help
            };
            foreach (GSDI.Common.RefData re in refs)
            {
                string tempDesc = re.Name;
                StringBuilder value = new StringBuilder();
                // Offsets index straight into bytes; a one-byte field past the end throws
                // IndexOutOfRangeException, which is not caught here.
                int length = (int)re.Length;
                int byteOff = (int)re.ByteOffset;
                var diagItems = re.Values;
                if (re.DataType == DataTypes.Unsigned8)
                {
                    byte o = bytes[byteOff];
                    value.Append(o.ToString());
                }
                else if (re.DataType == DataTypes.Integer8)
                {
                    sbyte o = (sbyte)bytes[byteOff];
                    value.Append(o.ToString());
                }
                else if ((int)re.DataType == 254 || (int)re.DataType == 255)
                {
                    // These two raw type codes are read as a bit field inside one byte, and code
                    // 254 forces a length of one bit. The loop builds a mask of bitLen ones
                    // starting at bitOff: BitOffset 2 and BitLength 3 give 4 + 8 + 16 = 0x1C, and
                    // byte 0xFF masked and shifted right by 2 gives 7.
                    byte o = bytes[byteOff];
                    int bitOff = (int)re.BitOffset;
                    int bitLen = (int)re.BitLength;
                    if ((int)re.DataType == 254) bitLen = 1;

                    int value0 = 0x0;
                    for (int i = bitOff; i < (bitOff + bitLen); i++)
                    {
                        int t = 0x1 << i;
                        value0 = value0 + t;
                    }

                    o = (byte)(o & value0);
                    o = (byte)(o >> bitOff);
                    value.Append(o.ToString());
                }
                else if (re.DataType == DataTypes.OctetString || re.DataType == DataTypes.VisibleString)
                {
                    // Strings start with a space, so with the space added when joining the name,
                    // RefText shows two spaces before the text; each byte becomes one char, so
                    // only single-byte characters come out as written.
                    value.Append(" ");
                    if (length > 0)
                    {
                        for (int i = byteOff; i < (byteOff + length); i++)
                        {
                            value.Append((char)bytes[i]);
                        }
                    }

                }
                else if (re.DataType == DataTypes.Integer16)
                {
                    // The field is read in big-endian order, and the offset must leave enough
                    // bytes in the buffer. If it does not, the call throws an ArgumentException and
                    // the exception is not caught here.
                    short o = BinaryPrimitives.ReadInt16BigEndian(bytes.AsSpan(byteOff));
                    value.Append(o.ToString());
                }
                else if (re.DataType == DataTypes.Unsigned16)
                {
                    ushort o = BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(byteOff));
                    value.Append(o.ToString());
                }
                else if (re.DataType == DataTypes.Integer32)
                {
                    int o = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(byteOff));
                    value.Append(o.ToString());
                }
                else if (re.DataType == DataTypes.Unsigned32)
                {
                    uint o = BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(byteOff));
                    value.Append(o.ToString());
                }
                else if (re.DataType == DataTypes.Float32)
                {
                    float o = BinaryPrimitives.ReadSingleBigEndian(bytes.AsSpan(byteOff));
                    value.Append(o.ToString());
                }
                else if (re.DataType == DataTypes.Float64)
                {
                    double o = BinaryPrimitives.ReadDoubleBigEndian(bytes.AsSpan(byteOff));
                    value.Append(o.ToString());
                }
                else if (re.DataType == DataTypes.Unsigned64)
                {
                    ulong o = BinaryPrimitives.ReadUInt64BigEndian(bytes.AsSpan(byteOff));
                    value.Append(o.ToString());
                }

                // Single-valued fields and strings show their decoded value after the name. Enum
                // fields show the Text of the value item whose Value prints the same as the
                // decoded number; an enum value with no item, or any other value type, shows the
                // name alone.
                if (re.ValueType == GSDI.ValueTypes.Single || re.DataType == DataTypes.OctetString || re.DataType == DataTypes.VisibleString)
                {
                    tempDesc = tempDesc + " " + value.ToString();
                }
                else
                {
                    //Type = Enum
                    if (re.ValueType == ValueTypes.Enum)
                    {
                        foreach (var di in diagItems)
                        {
                            var inst = di as PnConfigLib.Gsd.Interpreter.Common.ValueItem;
                            if (inst != null)
                            {
                                if (inst.Value.ToString().Equals(value.ToString()))
                                {
                                    tempDesc = tempDesc + " " + inst.Text;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Every field ends with ". ", so RefText has a trailing period and space.
                temp = temp + tempDesc.ToString() + ". ";
            }
            return new AlarmData()
            {
                Description = utd.Name,
                RefText = temp,
                Help = utd.Help
            };
        }

        /// <summary>
        /// Finds channel diagnostic texts by error type range: above ChannelError_0x001F up to
        /// UserDefined_0x7FFF uses the file's channel diagnostics, ChannelError_0x0000 to 0x001F or
        /// UserDefined_0x8000 to 0x8FFF uses system-defined ones, and UserDefined_0x9000 to 0x9FFF
        /// uses profile ones matched on API too. With containExtErrorType set, the extended error
        /// type picks an extended entry whose name gets the added value filled in.
        /// </summary>
        public ChannelAlarmData GetChannalDiagDescription(string gsdName, ushort errorType, bool containExtErrorType, ushort extChannelErrorType, ushort extChannelAddValue, uint APINumber)
        {
            //错误代码和扩展错误代码的组合是一个唯一说明
            string tempDesc = "";           //FLL461D
            string alarmHelpText = "";       //报警帮助信息   FLL461F
            string AlarmExtHelpText = "";    //扩展报警帮助信息 FLL461F
            string AlarmExtNameText = "";    //扩展报警名称   FLL461D

            // The lower bound is exclusive here, so ChannelError_0x001F itself falls to the
            // system-defined branch below.
            if (GSDI.ErrorTypes.ChannelError_0x001F < (GSDI.ErrorTypes)errorType
                 && (GSDI.ErrorTypes)errorType <= GSDI.ErrorTypes.UserDefined_0x7FFF)
            {
                if (this._gsdInterpreter.GetChannelDiagnostics() == null)
                {
                    return new ChannelAlarmData();
                }

                PnConfigLib.Gsd.Interpreter.Common.ChannelDiagnostic cd
                            = this._gsdInterpreter.GetChannelDiagnostic(errorType);

                if (cd == null) { return new ChannelAlarmData(); }

                tempDesc = cd.Name;
                alarmHelpText = cd.Help;
                // Without an extended type only name and help are returned; the extended range is
                // searched only when the flag is set.
                if (!containExtErrorType)
                {
                    return new ChannelAlarmData()
                    {
                        AlarmNameText = tempDesc,
                        AlarmHelpText = alarmHelpText,
                    };
                }
                else
                {
                    // Extended types outside the UserDefined 0x0001 to 0x7FFF range leave the
                    // extended texts empty in this branch while name and help are kept.
                    if (GSDI.ErrorTypes.UserDefined_0x0001 <= (GSDI.ErrorTypes)extChannelErrorType
                        && (GSDI.ErrorTypes)extChannelErrorType <= GSDI.ErrorTypes.UserDefined_0x7FFF)
                    {
                        //SubModule。
                        if (cd.ExtendedChannelDiagnostics == null) { return new ChannelAlarmData() { AlarmNameText = tempDesc, AlarmHelpText = alarmHelpText, }; }

                        foreach (GSDI.Common.ChannelDiagnostic item in cd.ExtendedChannelDiagnostics)
                        {
                            if (item.ErrorType == extChannelErrorType)
                            {
                                AlarmExtNameText = item.Name;
                                AlarmExtHelpText = item.Help;
                                AlarmExtNameText = GetEXTChannelDaigTxt(AlarmExtNameText, extChannelAddValue, item.ExtChannelAddValueDataItems);
                                break;
                            }
                        }
                    }
                }

            }
            else if ((GSDI.ErrorTypes.ChannelError_0x0000 <= (GSDI.ErrorTypes)errorType
                        && (GSDI.ErrorTypes)errorType <= GSDI.ErrorTypes.ChannelError_0x001F)
                || (GSDI.ErrorTypes.UserDefined_0x8000 <= (GSDI.ErrorTypes)errorType
                        && errorType <= 0x8FFF))
            {
                //系统预留的报警描述内容

                if (_gsdInterpreter.GetSystemDefinedChannelDiagnostics() == null)
                {
                    return new ChannelAlarmData();
                }
                var sysC = _gsdInterpreter.GetSystemDefinedChannelDiagnostic(errorType);
                if (sysC == null) { return new ChannelAlarmData(); }

                // This branch fills only the extended texts from the system entry; AlarmNameText
                // and AlarmHelpText come back empty, and a missing extended list returns an
                // all-empty result.
                if (containExtErrorType)
                {
                    if (GSDI.ExtErrorTypes.UserDefined_0x0001 <= (GSDI.ExtErrorTypes)extChannelErrorType
                       && (GSDI.ExtErrorTypes)extChannelErrorType <= GSDI.ExtErrorTypes.UserDefined_0x7FFF) //PLC
                    {

                        if (sysC.ExtendedChannelDiagnostics == null) { return new ChannelAlarmData(); }

                        foreach (GSDI.Common.ChannelDiagnostic item in sysC.ExtendedChannelDiagnostics)
                        {
                            if (item.ErrorType == extChannelErrorType)
                            {
                                AlarmExtNameText = item.Name;
                                AlarmExtHelpText = item.Help;
                                AlarmExtNameText = GetEXTChannelDaigTxt(AlarmExtNameText, extChannelAddValue, item.ExtChannelAddValueDataItems);
                                break;
                            }
                        }
                    }
                    else if (GSDI.ExtErrorTypes.UserDefined_0x9000 <= (GSDI.ExtErrorTypes)extChannelErrorType
                        && (GSDI.ExtErrorTypes)extChannelErrorType <= GSDI.ExtErrorTypes.UserDefined_0x9FFF) // Profile 0x9000- 0x9FFF
                    {

                        if (sysC.ProfileExtendedChannelDiagnostics == null) { return new ChannelAlarmData(); }


                        foreach (GSDI.Common.ProfileChannelDiagnostic item in sysC.ProfileExtendedChannelDiagnostics)
                        {
                            // Profile extended entries here must match the caller's API as well as
                            // the error type.
                            if (item.ErrorType == extChannelErrorType && item.API == APINumber)
                            {
                                AlarmExtNameText = item.Name;
                                AlarmExtHelpText = item.Help;
                                AlarmExtNameText = GetEXTChannelDaigTxt(AlarmExtNameText, extChannelAddValue, item.ExtChannelAddValueDataItems);
                                break;
                            }
                        }

                    }

                }
            }
            else if (GSDI.ErrorTypes.UserDefined_0x9000 <= (GSDI.ErrorTypes)errorType
                && (GSDI.ErrorTypes)errorType <= GSDI.ErrorTypes.UserDefined_0x9FFF)
            {
                // The profile entry is found by a linear scan that must match both error type and
                // API; the first match is used.
                PnConfigLib.Gsd.Interpreter.Common.ProfileChannelDiagnostic pcd = null;
                if (_gsdInterpreter.GetProfileChannelDiagnostics() == null)
                {
                    return new ChannelAlarmData();
                }

                foreach (GSDI.Common.ProfileChannelDiagnostic item in _gsdInterpreter.GetProfileChannelDiagnostics())
                {
                    if (item.ErrorType == errorType && item.API == APINumber)
                    {
                        pcd = item;
                        break;
                    }
                }

                if (pcd == null) { return new ChannelAlarmData(); }

                tempDesc = pcd.Name;
                alarmHelpText = pcd.Help;
                if (containExtErrorType)
                {
                    if (GSDI.ExtErrorTypes.UserDefined_0x0001 <= (GSDI.ExtErrorTypes)extChannelErrorType
                       && (GSDI.ExtErrorTypes)extChannelErrorType <= GSDI.ExtErrorTypes.UserDefined_0x7FFF)
                    {
                        //SubModule。
                        if (pcd.ExtendedChannelDiagnostics == null) { return new ChannelAlarmData() { AlarmNameText = tempDesc, AlarmHelpText = alarmHelpText, }; }

                        foreach (GSDI.Common.ChannelDiagnostic item in pcd.ExtendedChannelDiagnostics)
                        {
                            if (item.ErrorType == extChannelErrorType)
                            {
                                AlarmExtNameText = item.Name;
                                AlarmExtHelpText = item.Help;
                                AlarmExtNameText = GetEXTChannelDaigTxt(AlarmExtNameText, extChannelAddValue, item.ExtChannelAddValueDataItems);
                                break;
                            }
                        }
                    }
                    else if (GSDI.ExtErrorTypes.UserDefined_0x9000 <= (GSDI.ExtErrorTypes)extChannelErrorType
                        && (GSDI.ExtErrorTypes)extChannelErrorType <= GSDI.ExtErrorTypes.UserDefined_0x9FFF) // Profile 0x9000- 0x9FFF
                    {


                        if (pcd.ProfileExtendedChannelDiagnostics == null) { return new ChannelAlarmData() { AlarmNameText = tempDesc, AlarmHelpText = alarmHelpText, }; }


                        foreach (GSDI.Common.ProfileChannelDiagnostic item in pcd.ProfileExtendedChannelDiagnostics)
                        {
                            // Inside a profile entry, profile extended diagnostics are matched on
                            // error type only, not on API.
                            if (item.ErrorType == extChannelErrorType)
                            {
                                AlarmExtNameText = item.Name;
                                AlarmExtHelpText = item.Help;
                                AlarmExtNameText = GetEXTChannelDaigTxt(AlarmExtNameText, extChannelAddValue, item.ExtChannelAddValueDataItems);
                                break;
                            }
                        }

                    }
                }

            }

            // Error types outside every range reach this return with all four texts empty.
            return new ChannelAlarmData()
            {
                AlarmNameText = tempDesc,
                AlarmHelpText = alarmHelpText,

                AlarmExtNameText = AlarmExtNameText,
                AlarmExtHelpText = AlarmExtHelpText,
            };

        }


        /// <summary>
        /// Converts the requested send clock to time units, reads the send clock factors and
        /// reduction ratios from the timing properties, and collects every update time, clock ×
        /// ratio in units, that is a multiple of the requested clock and at least the minimum
        /// interval. Selector is sorted by units and UpdateTime is its smallest entry. IsValid is
        /// set whenever timing data exists, even when no candidate passes.
        /// </summary>
        public CalcUpdateTimeResult CalcIoDeviceUpdateTime(string devRefId, float sendClockMs)
        {
            // https://oss.profibus.com/wiki/GsdIntegration/index.php/Basic_Data_and_Timing_Parameters
            // IRT 基准：
            // UpdateTime = SendClock * ReductionRatio * 0.03125 ms (3.9.2.5.1 7)
            // 每一帧基准 31.25us = 1/32ms，确定下来
            // ReductionRatio 考虑到 FastStartUp (FSU) on-offset 的问题，非2的倍数ST会减少1（如5减少为4）

            //微短要求：
            //1、SendClock*8 >= MinDeviceInterval*0.03125, MinDeviceInterval 最小刷新时间 1 * 512, MinDeviceInterval 参数由DAP项目里支持通讯服务决定
            //2、Model=PN-R005-FW1.0 时，响应时间为刷新时间的3倍
            //3、4ms 保证2s周期不丢包的情况下，不允许通过 IO Device 的GSDML 和全局转换文件修改 ‘最小刷新时间’, 而是开放 SendClock 可配
            CalcUpdateTimeResult result = new CalcUpdateTimeResult();
            if (!HasInstalled) return result;
            var dap = this._gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null) return result;
            var submod = dap.GetSystemDefinedSubmodules(SystemDefinedSubmoduleTypes.AnyInterfaceSubmodule)?.ArrayToList<GSDI.Common.InterfaceSubmodule>()?.FirstOrDefault();

            // the interface's application relations, else (older descriptions) the access point's
            result.TimeProperties = (submod?.ApplicationRelations ?? dap.ApplicationRelations)
                ?.TimingProperties
                ?.GenerateSendClockFactor();

            if (result.TimeProperties == null) return result;

            // The DAP's minimum interval is raised to 128 units, 4 ms; a DAP declaring 256 keeps
            // 256, i.e. 8 ms.
            uint minTime = dap.MinDeviceInterval;
            minTime = Math.Max(minTime, MicroWinMinUpdateTimeFactor);

            // 1 ms gives 1 × 1000 / 31.25 = 32 units and 0.5 ms gives 16. The cast truncates, so a
            // value below one unit becomes 0 and is then raised to 1.
            uint sendClock = (uint)(sendClockMs * 1000.0f / s_PNTimeBase); // s_PNTimeBase 31.25f
            // send clock最小是1
            if (sendClock < 1)
            {
                sendClock = 1;
            }
            var clkValues = result.TimeProperties.SendClock;
            // A requested clock that appears in the supported list narrows the search to that one
            // clock; otherwise all supported clocks are tried and only multiples of the requested
            // clock survive the filter.
            if ((result.TimeProperties.SendClock).Contains(sendClock))
            {
                clkValues = new List<uint>() { sendClock };
            }

            SortedDictionary<uint, float> selector = new SortedDictionary<uint, float>();
            foreach (uint clock in clkValues)
            {
                if (clock > 0)
                {
                    var ratios = result.TimeProperties.ReductionRatioPow2;
                    // clock & (clock - 1) is zero only for powers of two: 32 & 31 = 0 uses
                    // ReductionRatioPow2, while 48 & 47 = 32 uses ReductionRatioNonPow2.
                    if ((clock & (clock - 1)) != 0)
                    {
                        // smart200不能被2的N次方整除，因而应该减少1个master cycle
                        ratios = result.TimeProperties.ReductionRatioNonPow2;
                    }

                    foreach (var r in ratios)
                    {
                        uint actualUpdateTimeF = clock * r;//返回的结果实际为clock的倍数，进一步通过s_PNTimeBase得到更长的数值，后续进一步转微秒单位
                        // With clock 32 and minTime 128, ratio 2 gives 64 and is dropped as below
                        // the minimum, while ratio 4 gives 128 units × 31.25 µs = 4000 µs, stored
                        // under key 128 as 4 ms. A key reached from two clocks keeps the later
                        // value, which is the same time.
                        if (sendClock <= actualUpdateTimeF && actualUpdateTimeF % sendClock == 0 && actualUpdateTimeF >= minTime)
                        {
                            var t = actualUpdateTimeF * s_PNTimeBase;
                            selector[actualUpdateTimeF] = t / 1000.0f; // s_PNTimeBase单位是微秒，需要除以1000代表单位是毫秒
                        }
                    }
                }
            }


            // ToList of a SortedDictionary keeps ascending key order, so First is the shortest
            // valid update time; with no candidates UpdateTime keeps its default.
            result.Selector = selector.ToList();
            if (selector.Count > 0)
            {
                result.UpdateTime = selector.First();
            }
            result.IsValid = true;
            return result;
        }

        /// <summary>
        /// Resolves the submodule in four steps: the interpreter's virtual submodules, the DAP's
        /// virtual submodules, the DAP's physical submodules read as virtual submodules, then the
        /// first default virtual submodule of a module with that ID. Null when none is found or it
        /// has no isochrone mode; otherwise WrapperExtension converts the mode.
        /// </summary>
        public IsochroneParameters GetSubMoudleIsoParam(string devRefId, string submoduleRefId)
        {
            if (!HasInstalled)
                return null;

            GSDI.Common.DeviceAccessPoint dap =
                _gsdInterpreter.GetDeviceAccessPoint(devRefId);
            if (dap == null)
                return null;

            var virSubMod = _gsdInterpreter.GetVirtualSubmodule(submoduleRefId);
            if (virSubMod == null) // dap状态下，会查不到，使用此方法兼容
                virSubMod = dap.VirtualSubmodules.ArrayToList<GSDI.Common.VirtualSubmodule>()?.Find(sub => sub?.GsdID == submoduleRefId);

            if (virSubMod == null) //物理子模块
                virSubMod = dap.PhysicalSubmodules.ArrayToList<GSDI.Common.VirtualSubmodule>()?.Find(sub => sub?.GsdID == submoduleRefId);

            if (virSubMod == null)
            {
                var module = dap.GetModule(submoduleRefId);
                if (module != null)
                    virSubMod = module?.GetModuleDefaultVirtualSubmodules()?.FirstOrDefault();
            }
            
            if (virSubMod == null)
                return null;

            var isoMode = virSubMod.IsochroneMode;
            if (isoMode == null)
                return null;

            return WrapperExtension.GetIsochroneMode(isoMode);
        }

        #region local mehtods   

        /// <summary>
        /// Fills one placeholder in an extended diagnostic name with the added value; the data
        /// item's type decides how extChannelAddValue is masked and printed. "Value {1:d}" with
        /// item 1 of type Unsigned8 and added value 0x1234 gives "Value 52", since the low byte
        /// 0x34 is 52. Texts without a placeholder, without data items, or without an item of that
        /// Id come back unchanged.
        /// </summary>
        private string GetEXTChannelDaigTxt(string alarmExtNameText, uint extChannelAddValue, Array extChannelAddValueDataItems)
        {
            /*
			 处理扩展通道诊断字符串中参数替换问题,由于我们目前需要展示的信息只有多语言支持部分，参数替换后不能增加多语言字符串，因此
			 暂时不用二次查表来进行替换。
			 {1...3: { Text @569p538 GSD2.3} interprets the channel-specific extended error type 
			 extension as one of the following data types: 
			 •	1-byte Integer
			 •	2-byte Integer
			 •	4-byte Integer
			 •	1-byte Unsigned
			 •	2-byte Unsigned
			 •	4-byte Unsigned
			 •	32-bit Float.
			 */
            string alarmExtNameAction = alarmExtNameText;

            try
            {
                // Only the first "{n" placeholder number is used to choose the data item, whose
                // value replaces "{n:d}". Any other placeholder form stays in the text unchanged.
                Match m = Regex.Match(alarmExtNameText, @"\{(\d+)", RegexOptions.None, TimeSpan.FromMilliseconds(500));
                if (!m.Success)
                { return alarmExtNameAction; }

                if (extChannelAddValueDataItems == null)
                {
                    return alarmExtNameAction;
                }

                string group = m.Groups[1].Value;

                foreach (PnConfigLib.Gsd.Interpreter.Common.AddValueDataItem item in extChannelAddValueDataItems)
                {
                    DataItemTypes type = item.DataType;
                    // Convert.ToUInt16 throws OverflowException for a number above 65535; the
                    // catch below then returns the text unchanged.
                    if (item.Id == Convert.ToUInt16(group)) //1
                    {
                        string tempIt = "";
                        switch (type)
                        { //只考虑d格式会 d 按照十进制输出，不会进行大小端转换，后续实际测试验证
                            // Signed types reinterpret the low bits: Integer8 with value 0xFF
                            // prints -1, and Integer16 with 0x8000 prints -32768.
                            case DataItemTypes.Integer8:
                                tempIt = ((sbyte)(extChannelAddValue & 0xFF)).ToString(); break;
                            case DataItemTypes.Integer16:
                                tempIt = ((Int16)(extChannelAddValue & 0xFFFF)).ToString(); break;
                            case DataItemTypes.Integer32:
                                tempIt = ((Int32)(extChannelAddValue & 0xFFFFFFFF)).ToString(); break;
                            case DataItemTypes.Unsigned8:
                                tempIt = ((byte)(extChannelAddValue & 0xFF)).ToString(); break;
                            case DataItemTypes.Unsigned16:
                                tempIt = ((UInt16)(extChannelAddValue & 0xFFFF)).ToString(); break;
                            case DataItemTypes.Unsigned32:
                                tempIt = (extChannelAddValue & 0xFFFFFFFF).ToString(); break;
                            // Convert.ToSingle converts the numeric value rather than
                            // reinterpreting its bits, so an added value of 3 prints 3.
                            case DataItemTypes.Float32:
                                tempIt = Convert.ToSingle(extChannelAddValue).ToString(); break;
                        }

                        // Replace changes every occurrence of the exact "{n:d}" text, so the same
                        // placeholder repeated in one name is filled everywhere.
                        alarmExtNameAction = alarmExtNameText.Replace("{" + group + ":d}", tempIt);
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
            }
            return alarmExtNameAction;

        }

        /// <summary>
        /// Turns one parameter record into a ParameterRecord with a menu tree. Refs are first keyed
        /// by ParamID or name; menus then take the refs they name, removing them from the ref map,
        /// and submenus move under the menus that reference them. What stays in each map is
        /// attached at top level, so every kept ref appears once, either under a menu or in
        /// RecordDataList.
        /// </summary>
        private static ParameterRecord GenerateParameterRecord(PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData record,
            List<GSDI.Common.RefData> refList)
        {
            ParameterRecord recordValue = new ParameterRecord()
            {
                Index = record.Index,
                Length = record.Length,
                MenuItem = new RecordMenuItem() { Name = record.Name, GsdId = record.RecordDataID }
            };


            /*1.先根据RefDataID或Name把RefData生成RecordDataList，并生成Dictionary，Key是RecordDataGsdId,ValueTuple<refData:RefData, RecordData : RecordData >
             *2.根据传入的record中的menu生成菜单项，生成Dictionary，Key是MenuItem(RecordMenuItem)，ValueTuple<menuData, recordMenuItem:RecordMenuItem>
             *4.获取menu里面的ParamRefs,根据ParamRefID或Name保存到recordMenuItem.RecordDataList，并删除1步骤的这条记录
             *5.创建一级菜单，并获取每个菜单的menu.MenuRefs，根据MenuRefs找到RecordMenuItem,添加到一级菜单的MenuItems列表，并从dicMenu里面移除这条记录
             *6.最后数据存储到recordValue里面
             *7.返回recordValue
             * */

            //根据参数数据生成参数字典项Dictionary，[参数Key，(参数RefData,生成的参数RecordData)]
            Dictionary<string, (GSDI.Common.RefData refData, RecordData recordData, int idx)> idRefDataDic = CreateRefDataMapping(refList);

            //根据参数菜单生成菜单字典项Dictionary,如，[参数Key，(Menu的二级菜单,菜单RecordMenuItem,参数记录index)]
            Dictionary<string, (GSDI.Common.MenuData gMenuData, RecordMenuItem menuRecordData, int idx)> idMenuDic =
                CreateMenuItemMapping(record, idRefDataDic);


            if (idMenuDic.Count > 0)
            {
                // idx holds the position in the file's list, so ordering by it restores file order
                // after the dictionary removals.
                recordValue.MenuItem.MenuItems = idMenuDic.Values.OrderBy(x => x.idx).Select(x => x.menuRecordData).ToList();
            }
            //剩下的内容直接添加到 RecordDataList;
            if (idRefDataDic.Count > 0)//SCL中的Name,如Active、ProfilEnergyControlCommand、ProfilEnergyQuery
            {
                recordValue.MenuItem.RecordDataList = idRefDataDic.Values.OrderBy(x => x.idx).Select(x => x.recordData).ToList();
            }

            return recordValue;
        }

        /// <summary>
        /// 获取端口参数
        /// </summary>
        /// <param name="interfaceSub">interfaceSub</param>
        /// <param name="port">接口</param>
        /// <returns></returns>
        private static PortParameter GeneratePortParam(
            GSDI.Common.InterfaceSubmodule interfaceSub,
            GSDI.Common.PortSubmodule port)
        {
            // Boundary flags default to false when no interface submodule was found. The
            // transmission list takes the first source present: the MAU type list, the plain MAU
            // type array, or the single MAU type unless it is Undefined; with none the list is
            // empty.
            bool isDCP_Boundary =false;
            bool isPTP_Boundary = false;
            if(interfaceSub != null)
            { 
                isDCP_Boundary = interfaceSub.IsDCPBoundarySupported;
                isPTP_Boundary= interfaceSub.IsPTPBoundarySupported;
            }

            List<TransmissionParam> transList = new List<TransmissionParam>();
            if (port.MAUTypeList != null)
            {
                foreach (GSDI.Common.MauTypeItem item in port.MAUTypeList.MAUTypeItems)
                {
                    TransmissionParam trans = new TransmissionParam();
                    trans.Value = item.Value;
                    transList.Add(trans);
                }
            }
            else if (port.MAUTypes != null)
            {
                foreach (uint item in port.MAUTypes)
                {
                    TransmissionParam trans = new TransmissionParam();
                    trans.Value = item;
                    transList.Add(trans);
                }
            }
            else if (port.MAUType != MauTypes.Undefined)
            {
                TransmissionParam trans = new TransmissionParam();
                trans.Value = (uint)port.MAUType;
                transList.Add(trans);
            }

            var param = new PortParameter()
            {
                PortDeactivationSupported = port.IsPortDeactivationSupported,
                transmissionValueList = transList,
				DCP_BoundarySupported= isDCP_Boundary,
				PTP_BoundarySupported= isPTP_Boundary
			};
            return param;
        }

        /// <summary>
        /// Runs the two menu passes in order: LinkMenuItemsWithRecordData must run first so every
        /// menu has its RecordMenuItem before MapMenuItemsToHierarchy moves submenus under their
        /// parents. A record with no menu items gives an empty map.
        /// </summary>
        private static Dictionary<string, (GSDI.Common.MenuData gMenuData, RecordMenuItem menuRecordData, int idx)>
            CreateMenuItemMapping(
            PnConfigLib.Gsd.Interpreter.Common.ParameterRecordData record,
            Dictionary<string, (GSDI.Common.RefData refData, RecordData recordData, int idx)> idRefDataDic)
        {
            Dictionary<string, (GSDI.Common.MenuData gMenuData, RecordMenuItem menuRecordData, int idx)> idMenuDic
                = new Dictionary<string, (GSDI.Common.MenuData gMenuData, RecordMenuItem menuRecordData, int idx)>();

            // A null result from ArrayToList becomes an empty list so both passes can loop over
            // it.
            var menuList = record.MenuItems.ArrayToList<GSDI.Common.MenuData>() ?? new List<GSDI.Common.MenuData>();

            LinkMenuItemsWithRecordData(idRefDataDic, idMenuDic, menuList);
            MapMenuItemsToHierarchy(idMenuDic, menuList);

            return idMenuDic;
        }

        /// <summary>
        /// For each menu still in the map under its MenuItemID, resolves each MenuRef by MenuRefID,
        /// else by name, appends the referenced RecordMenuItem to this menu's MenuItems and removes
        /// it from the map, so only top-level menus remain. menuItem is a tuple copy, but it shares
        /// the RecordMenuItem reference, so the stored entry changes too.
        /// </summary>
        private static void MapMenuItemsToHierarchy(Dictionary<string, (GSDI.Common.MenuData gMenuData, RecordMenuItem menuRecordData, int idx)> idMenuDic,
            List<GSDI.Common.MenuData> menuList)
        {
            foreach (var menu in menuList)
            {
                if (menu == null) continue;
                string menuKey = menu.MenuItemID;
                if (string.IsNullOrEmpty(menuKey))
                {
                    if (!string.IsNullOrEmpty(menu.Name))
                    {
                        if (!idMenuDic.ContainsKey(menu.Name))
                        {
                            menuKey = menu.Name;
                        }
                    }
                }
                //一级菜单                    
                if (!string.IsNullOrEmpty(menuKey) && idMenuDic.ContainsKey(menuKey))
                {
                    var menuItem = idMenuDic[menuKey];

                    //寻找子菜单
                    var menuRefs = menu.MenuRefs.ArrayToList<GSDI.Common.MenuRef>();
                    if (menuRefs != null)
                    {
                        foreach (var refData in menuRefs)
                        {
                            if (refData == null) continue;
                            string key = string.Empty;
                            if (!string.IsNullOrEmpty(refData.MenuRefID)
                                && idMenuDic.ContainsKey(refData.MenuRefID))
                            {
                                key = refData.MenuRefID;
                            }
                            else if (!string.IsNullOrEmpty(refData.Name)
                                && idMenuDic.ContainsKey(refData.Name))
                            {
                                key = refData.Name;
                            }

                            if (!string.IsNullOrEmpty(key))
                            {
                                var refMenuItem = idMenuDic[key];
                                if (menuItem.menuRecordData.MenuItems == null)
                                {
                                    menuItem.menuRecordData.MenuItems = new List<RecordMenuItem>() { (refMenuItem.menuRecordData) };
                                }
                                else
                                {
                                    menuItem.menuRecordData.MenuItems.Add(refMenuItem.menuRecordData);
                                }
                                // Removing the child keeps it from also showing as a top-level
                                // menu and from being attached to a second parent.
                                idMenuDic.Remove(key);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a RecordMenuItem for each menu, keyed by MenuItemID or by name when the ID is
        /// empty and the name is unused, and records its position. Each ParamRef resolves by
        /// ParamRefID, else name, and the matching RecordData moves from the ref map into the
        /// menu's RecordDataList, so a parameter named by two menus lands only in the first. A
        /// repeated MenuItemID overwrites the earlier entry.
        /// </summary>
        private static void LinkMenuItemsWithRecordData(
            Dictionary<string,(GSDI.Common.RefData refData, RecordData recordData, int idx)> idRefDataDic,
            Dictionary<string,(GSDI.Common.MenuData gMenuData, RecordMenuItem menuRecordData, int idx)> idMenuDic,
            List<GSDI.Common.MenuData> menuList)
        {
            int menuIdx = 0;
            foreach (var menu in menuList)
            {
                // The index counts every menu, including ones skipped for lacking a key, so it
                // matches the position in the file's list.
                int index = menuIdx++;
                string menuKey = menu.MenuItemID;
                if (string.IsNullOrEmpty(menuKey))
                {
                    if (!string.IsNullOrEmpty(menu.Name))
                    {
                        if (!idMenuDic.ContainsKey(menu.Name))
                            menuKey = menu.Name;
                    }
                }
                if (!string.IsNullOrEmpty(menuKey))
                {
                    var menuRecordItem = new RecordMenuItem
                    {
                        Name = menu.Name,
                        GsdId = menu.MenuItemID,
                        RecordDataList = new List<RecordData>()
                    };
                    // The stored tuple and item share the RecordMenuItem instance, so adding to
                    // item.menuRecordData fills the entry held in the map.
                    var item = idMenuDic[menuKey] = (menu, menuRecordItem, index);

                    //绑定菜单下的隶属参数，并非菜单主
                    var refs = menu.ParamRefs.ArrayToList<GSDI.Common.ParamRef>();
                    if (refs != null)
                    {
                        foreach (var refData in refs)
                        {
                            if (refData == null) continue; //剔除
                            string key = string.Empty;
                            if (!string.IsNullOrEmpty(refData.ParamRefID)
                                && idRefDataDic.ContainsKey(refData.ParamRefID))
                            {
                                key = refData.ParamRefID;
                            }
                            else if (!string.IsNullOrEmpty(refData.Name)
                                && idRefDataDic.ContainsKey(refData.Name))
                            {
                                key = refData.Name;
                            }

                            if (!string.IsNullOrEmpty(key))
                            {
                                item.menuRecordData.RecordDataList.Add(idRefDataDic[key].recordData);
                                // Removing the ref is what leaves only unclaimed parameters for
                                // the top-level RecordDataList.
                                idRefDataDic.Remove(key);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Keys each ref by ParamID when present, else by name when that name is not yet a key;
        /// refs with neither, or a repeated name, are dropped, while a repeated ParamID replaces
        /// the earlier entry. Each entry keeps the ref, its RecordData and its position in refList,
        /// null entries counted.
        /// </summary>
        private static Dictionary<string, (GSDI.Common.RefData refData, RecordData recordData, int idx)>
            CreateRefDataMapping(List<GSDI.Common.RefData> refList)
        {
            var idRefDataDic
                = new Dictionary<string, (GSDI.Common.RefData refData, RecordData recordData, int idx)>();
            int refIdx = 0;
            foreach (var refData in refList)
            {
                // The position is taken before the null check, so indices stay aligned with
                // refList even across null entries.
                int index = refIdx++;
                if (refData == null) continue;
                GSDI.Common.RefData tmpRefData = null;
                string key = string.Empty;
                //优先考虑
                if (!string.IsNullOrEmpty(refData.ParamID))
                {
                    tmpRefData = refData;
                    key = refData.ParamID;
                }
                else if (!string.IsNullOrEmpty(refData.Name))
                {
                    if (!idRefDataDic.ContainsKey(refData.Name))
                    {
                        tmpRefData = refData;
                        key = refData.Name;
                    }
                }

                if (!string.IsNullOrEmpty(key) && tmpRefData != null)
                {
                    // Values maps each value item's printed Value to its Text; ToDictionary throws
                    // ArgumentException if two items print the same Value.
                    var recordData = new RecordData
                    {
                        TextId = tmpRefData.NameTextID,
                        Name = tmpRefData.Name,
                        DataType = (uint)tmpRefData.DataType,
                        ByteOffset = tmpRefData.ByteOffset,
                        BitOffset = tmpRefData.BitOffset,
                        DefaultValue = tmpRefData.DefaultValue.ToString(),
                        IsChangeable = tmpRefData.IsChangeable,
                        Values = tmpRefData.Values?.ArrayToList<GSDI.Common.ValueItem>()?
                        .ToDictionary(x => $"{x.Value}", x => x.Text),
                    };
                    // With no value items, the first entry read as an area item supplies MinValue
                    // and MaxValue as text.
                    if (recordData.Values == null || recordData.Values.Count == 0)
                    {
                        var area = tmpRefData.Values?.ArrayToList<GSDI.Common.AreaItem>()?.First();
                        if (area != null)
                        {
                            recordData.MinValue = $"{area.MinValue}";
                            recordData.MaxValue = $"{area.MaxValue}";
                        }
                    }
                    idRefDataDic[key] = (tmpRefData, recordData, index);
                }
            }
            return idRefDataDic;
        }
        #endregion

        #endregion
    }
}
