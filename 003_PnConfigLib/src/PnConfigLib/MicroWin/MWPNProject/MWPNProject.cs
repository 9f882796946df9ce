/*
 * Connects the MicroWin-side PROFINET model to the configuration library. RunPnConfig and
 * CalculateTiTo pass the configuration, node list and topology to PNProject and repackage its
 * output. Run and RunInitialDataProject instead drive ProjectManager, or the reader, consistency
 * manager, configure manager and compiler directly, on XML files. RunPnConfig wraps the library
 * run in the smart-template steps: preHandleForSmartTemplate copies matching GSD files into a temp
 * folder, injects virtual submodules through AddVirtualSubmodule and points nodes and submodules
 * at the copy, and postHandleForSmartTemplate empties that folder afterwards. ParseResult writes
 * the generated documents and the consistency log beside the output path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PnConfigLib.Compiler;
using PnConfigLib.Compiler.DataTypes;
using PnConfigLib.ConfigReader;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.Consistency;
using PnConfigLib.Consistency.Checker;
using PnConfigLib.DataModel;
using PnConfigLib.DataModel.LAddresses;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.GSDImport;
using PnConfigLib.HWCNBL;
using PnConfigLib.HWCNBL.PNInterface;
using PnConfigLib.PnProjectManager;
using PnConfigLib.MWPNProject;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using PnConfigLib.MicroWin.PnModel.Configuration;
using PnConfigLib.MicroWin.PnModel.ListOfNodes;
using PnConfigLib.MicroWin.PnModel.Topology;
using static PnConfigLib.Compiler.DataTypes.CompilerConstants;
using PnConfigLib.MicroWin.GSD;
using System.Xml;

namespace PnConfigLib.MicroWin.MWPNProject
{
    /// <summary>
    /// Holds no fields; each call builds its own PNProject or ProjectManager, so calls share only
    /// the temp template folder and the static address container used below.
    /// </summary>
    public class MWPNProject
    {
        /// <summary>
        /// 自动检测通信接口
        /// </summary>
        /// <param name="controllerConf"></param>
        public void TestControllerConf(PnControllerConf controllerConf)
        {


        }
        /// <summary>
        /// 自动检测设备接口
        /// </summary>
        /// <param name="deviceConf"></param>
        public void TestDeviceConf(PnDeviceConf deviceConf)
        {

        }

        /// <summary>
        /// 自动检测子网
        /// </summary>
        /// <param name="subnetConf"></param>
        public void TestSubnetConf(PnSubnetConf subnetConf)
        {

        }
        /// <summary>
        /// 自动检测通信接口在拓扑中的PN端口
        /// </summary>
        /// <param name="controllerNode"></param>
        public void TestControlNode(PnControllerNode controllerNode)
        {

        }
        /// <summary>
        /// 自动检测设备接口在拓扑中的PN端口
        /// </summary>
        /// <param name="deviceNode"></param>
        public void TestDeviceNode(PnDeviceNode deviceNode)
        {

        }
        /// <summary>
        /// 自动检测拓扑中的设备关系
        /// </summary>
        /// <param name="portInterconnection"></param>
        public void TestTopology(PnPortInterconnection portInterconnection)
        {

        }

        /// <summary>
        /// 调用周期计算模块
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="listOfNodes"></param>
        /// <param name="topology"></param>
        /// <returns></returns>
        public MicroWinPnTiToResult CalculateTiTo(PnConfiguration configuration, PnListOfNodes listOfNodes, PnTopology topology)
        {
            // ReturnCode starts at its Failure default, so a null value from CalculateTiToTime
            // leaves the caller with Failure and a null TiToResult.
            var result = new MicroWinPnTiToResult();

            var pnProject = new PNProject();

            var pnValue = pnProject.CalculateTiToTime(configuration, listOfNodes, topology);

            if (pnValue != null)
            {
                result.ReturnCode = PNConfigLibReturnCode.Success;
                result.TiToResult = pnValue;
            }

            return result;
        }

        /// <summary>
        /// 生成配置文件（.db）内容
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="listOfNodes"></param>
        /// <param name="outputFileFullPath"></param>
        /// <param name="topology"></param>
        /// <param name="needSave">是否保存为文件</param>
        /// <returns></returns>
        public MicroWinPnResult RunPnConfig(PnConfiguration configuration, PnListOfNodes listOfNodes,
            string outputFileFullPath, PnTopology topology, bool needSave)
        {
            #region 智能PLC处理

            //生成临时目录下的GsdTemplate文件

            preHandleForSmartTemplate(configuration, listOfNodes);

            #endregion

            // Runs after preHandleForSmartTemplate because the library then reads the GSD paths on
            // listOfNodes and the submodule GSD IDs on configuration that the pre-handle step has
            // rewritten.
            var pnProject = new PNProject();

            var result = pnProject.Run(configuration, listOfNodes, outputFileFullPath, topology);

            // Output files are placed in the folder of outputFileFullPath; with needSave false,
            // ParseResult can still write the log file.
            this.ParseResult(result, outputFileFullPath, needSave);

            // Messages are split by severity into plain strings, so messages of any other severity
            // do not appear in this summary, although ParseResult writes all messages to its log.
            var micorWinResult = new MicroWinPnResult()
            {
                ReturnCode = result.ReturnCode,

                ErrorMessages = result.Messages.Where(log => log.Severity == LogSeverity.Error).Select(log => log.Message).ToList(),

                WarningMessages = result.Messages.Where(log => log.Severity == LogSeverity.Warning).Select(log => log.Message).ToList()
            };

            #region 智能PLC处理

            //删除临时目录下的GsdTemplate文件
            postHandleForSmartTemplate(listOfNodes);

            #endregion
            return micorWinResult;
        }

        /// <summary>
        /// Writes results beside the output file: each ReturnObject entry is saved as PROFINET
        /// Driver_UI{key}.xml, so a key of 1 becomes PROFINET Driver_UI1.xml in that folder.
        /// </summary>
        private void ParseResult(PnConfigLibResult result, string outputFileFullPath, bool needSave)
        {
            var projectFolderPath = Path.GetDirectoryName(outputFileFullPath);

            // Documents are saved only on Success or SuccessWithWarning, only when needSave is
            // set, and only if the library returned a dictionary.
            if (result.ReturnCode == PNConfigLibReturnCode.Success ||
                result.ReturnCode == PNConfigLibReturnCode.SuccessWithWarning)
            {
                //保存配置
                if (result.ReturnObject != null && needSave)
                {
                    foreach (var keyValuePair in result.ReturnObject)
                    {
                        var projectFileName = $"PROFINET Driver_UI{keyValuePair.Key}.xml";
                        //XML文件的保存路径
                        var projectFilePath = System.IO.Path.Combine(projectFolderPath, projectFileName);
                        keyValuePair.Value.Save(projectFilePath);

                    }
                }
            }

            // The log is written on SuccessWithWarning or Failure, so a run with warnings produces
            // both the documents and ConsistencyLog.xml, while a plain Success writes no log.
            if (result.ReturnCode == PNConfigLibReturnCode.SuccessWithWarning ||
                result.ReturnCode == PNConfigLibReturnCode.Failure)
            {
                //写日志文件
                var logFileName = $@"ConsistencyLog.xml";
                var logFilePath = System.IO.Path.Combine(projectFolderPath, logFileName);
                ConsistencyMessageWriter cmw = new ConsistencyMessageWriter();
                cmw.WriteLogs(result.Messages, logFilePath);
            }

        }

        /// <summary>
        /// 运行测试工程
        /// </summary>
        /// <param name="configFilePath"></param>
        /// <param name="listOfNodesFilePath"></param>
        /// <param name="topologyFilePath"></param>
        /// <returns></returns>
        public PnConfigLibResult Run(string configFilePath, string listOfNodesFilePath, string topologyFilePath)
        {
            // Any exception from the project manager becomes a result holding one InternalError
            // log with the exception message, so the caller receives a result rather than the
            // exception; the return code and return object of that result keep PnConfigLibResult's
            // initial values.
            PnConfigLibResult result;
            try
            {
                var pm = new PnProjectManager.ProjectManager();
                result= pm.RunPnConfigLib(configFilePath, listOfNodesFilePath, topologyFilePath);
            }
            catch (Exception e)
            {
                var logs = new List<ConsistencyLog>
                {
                    new ConsistencyLog(ConsistencyType.InternalError, LogSeverity.Error, e.Message)
                };
                result = new PnConfigLibResult();
                result.SetMessages(logs);
            }

            return result;


        }

        /// <summary>
        /// 运行测试工程
        /// </summary>
        /// <returns></returns>
        public PnConfigLibResult RunInitialDataProject()
        {
            // Runs the pipeline three times against fixed example files. The first run goes step
            // by step on models built in memory by MWConfiguration, MWListOfNodes and MWTopology
            // and writes _main files. The second uses ProjectManager with the source configuration
            // and writes _src files, and the third uses a record configuration and writes _record
            // files.
            var configFilePath =
                @"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\Configuration_105v90.xml";
            var listOfNodesFilePath = @"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\ListOfNodes.xml";
            var topologyFilePath = @"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\Topology.xml";
            var isCheckNeeded = true;
            new ConfigReader.ConfigReader().DeserializeXMLFiles(configFilePath, out Configuration configuration,
                listOfNodesFilePath, out var listOfNodes,
                topologyFilePath, isCheckNeeded, out var topology);


            // Resets the static used-address registry before configuring, so logical addresses
            // registered by an earlier run in the same process are not treated as taken.
            LAddressContainer.UsedAddresses =
                new Dictionary<LAddress, PclObject>();

            var cm = new ConsistencyManager();
            var cr = new ConfigReader.ConfigReader();
            var pnCompiler = new PNConfigLibCompiler();
            var useConsistencyCheck = true;
            var result = new PnConfigLibResult();

            var listOfNodeFileFullPath =
                @"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\ListOfNodes.xml";

            //测试：获取配置类
            var pnConfiguration = MWConfiguration.CreateConfiguration();

            //测试：获取节点类
            var pnListOfNodes = MWListOfNodes.CreateListOfNodes();

            //测试：获取拓扑类
            var pnTopology = MWTopology.CreateTopology();

            // Writes each in-memory model to XML with an XmlSerializer for the matching reader
            // type: Configuration, ListOfNodes and Topology in turn.
            var serializer = new XmlSerializer(typeof(Configuration));
            // 创建流对象，准备序列化
            using (var file =
                new FileStream(
                    $@"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\Configuration_105v90——2.xml",
                    FileMode.OpenOrCreate, FileAccess.Write))
            {
                serializer.Serialize(file, pnConfiguration);
            }

            serializer = new XmlSerializer(typeof(ListOfNodes));
            // 创建流对象，准备序列化
            using (var file = new FileStream(
                $@"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\ListOfNodes——2.xml", FileMode.OpenOrCreate,
                FileAccess.Write))
            {
                serializer.Serialize(file, pnListOfNodes);
            }

            serializer = new XmlSerializer(typeof(Topology));
            // 创建流对象，准备序列化
            using (var file =
                new FileStream(
                    $@"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\Topology——2.xml",
                    FileMode.OpenOrCreate, FileAccess.Write))
            {
                serializer.Serialize(file, pnTopology);
            }

            // The project is named after the configuration, and its BusinessLogicList is read
            // below once Configure has run.
            var project = new Project(pnConfiguration.ConfigurationName);
            // GSDML import runs only if all files exist, and the input consistency check runs only
            // if the import also succeeds; the && stops at the first false.
            var isGsdmlConsistent = ListOfNodesChecker.AreGsdmlFilesExist(pnListOfNodes.DecentralDevice,
                listOfNodeFileFullPath);

            if (isGsdmlConsistent && Converter.ImportGSDMLs(pnListOfNodes, cm, listOfNodeFileFullPath))
            {
                isGsdmlConsistent = cm.AreInputsValid(pnConfiguration, pnListOfNodes, pnTopology, listOfNodeFileFullPath);
            }

            var configureManager = new ConfigureManager(project, pnConfiguration, pnListOfNodes, pnTopology);
            configureManager.Configure(useConsistencyCheck, listOfNodeFileFullPath);

            // Keeps only business-logic objects that implement IInterfaceBusinessLogic and have a
            // PnIOD; the null-conditional chain filters out every other object before Cast, so
            // Cast sees only matching items.
            var pclInterfaceList =
                project.BusinessLogicList.Where(bl => (bl as IInterfaceBusinessLogic)?.Interface?.PnIOD != null)
                    .Cast<IInterfaceBusinessLogic>().Select(bl => bl.Interface).ToList();

            // Snapshots, compilation and the _main files happen only when the port
            // parameterization of the decentral device interfaces is valid against the collected
            // interfaces.
            if (ConfigurationFileChecker.PortChecker.IsPortParameterizationValid(
                pnConfiguration.Devices.DecentralDevice.Select(d => d.DecentralDeviceInterface), pclInterfaceList))
            {
                List<CentralDeviceBL> _cdBls = new List<CentralDeviceBL>();

                foreach (var bl in project.BusinessLogicList)
                {
                    var cdBl = bl as CentralDeviceBL;
                    if (cdBl != null) _cdBls.Add(cdBl);
                }

                // Builds one hardware snapshot per central device and calls GenerateChildren on
                // each before the compiler receives the list.
                var snapshotList = new List<HwConfiguration>();
                foreach (var cdBl in _cdBls)
                {
                    var snapshot = new HwConfiguration(cdBl);
                    snapshot.GenerateChildren();
                    snapshotList.Add(snapshot);
                }

                // Validate PN
                if (cm.ValidatePN())
                {
                    //nsc变量生成
                    var xmlDocuments = pnCompiler.Run(snapshotList);
                    // Compiled documents are stored only when PN validation passes; the messages
                    // below are collected either way.
                    result.SetReturnObject(xmlDocuments);
                }

                //获取PN日志文件中的所有的信息
                var messages = cm.GetAllMessages();
                result.SetMessages(messages);

                // Each compiled document is saved as PROFINET Driver_{key}_main.xml, so key 2
                // gives PROFINET Driver_2_main.xml.
                foreach (var keyValuePair in result.ReturnObject)
                {
                    var projectFileName =
                        $"PROFINET Driver_{keyValuePair.Key}_main.xml";
                    var projectFilePath =
                        Path.Combine(
                            @"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\",
                            projectFileName);
                    keyValuePair.Value.Save(projectFilePath);
                }
            }

            {
                // Second pass runs the full ProjectManager pipeline on the original files and
                // replaces the step-by-step result.
                var pm = new PnProjectManager.ProjectManager();
                result = pm.RunPnConfigLib(configFilePath, listOfNodesFilePath, topologyFilePath);
            }


            // The _src suffix keeps these outputs separate from the _main files written above.
            foreach (var keyValuePair in result.ReturnObject)
            {
                var projectFileName =
                    $"PROFINET Driver_{keyValuePair.Key}_src.xml";
                var projectFilePath =
                    Path.Combine(
                        @"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\",
                        projectFileName);
                keyValuePair.Value.Save(projectFilePath);
            }

            // Third pass swaps only the configuration file; the node list and topology paths stay
            // the same.
            configFilePath = @"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\Configuration_105v90_record_IMRecords.xml";

            {
                var pm = new PnProjectManager.ProjectManager();
                result = pm.RunPnConfigLib(configFilePath, listOfNodesFilePath, topologyFilePath);
            }

            foreach (var keyValuePair in result.ReturnObject)
            {
                var projectFileName =
                    $"PROFINET Driver_{keyValuePair.Key}_record.xml";
                var projectFilePath =
                    Path.Combine(
                        @"D:\Training\PN Training\PNConfigLib_01.04\examples\maintest\",
                        projectFileName);
                keyValuePair.Value.Save(projectFilePath);
            }


            // Returns the record run's result; the earlier runs remain only as the files they
            // wrote.
            return result;
        }

        #region 智能PLC处理

        /// <summary>
        /// Empties the SmartGSDTemplate folder under the system temp path that
        /// preHandleForSmartTemplate fills; it deletes every top-level file in it and leaves the
        /// folder itself and any subfolders.
        /// </summary>
        private void postHandleForSmartTemplate(PnListOfNodes listOfNodes)
        {
            var folder = Path.Combine(Path.GetTempPath() + "SmartGSDTemplate");
            if (Directory.Exists(folder))
            {
                var files = Directory.GetFiles(folder);
                foreach (var file in files)
                {

                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// For each device node whose GSD is a smart template, makes a per-device copy in the temp
        /// folder and adds one virtual submodule for each configured submodule at subslot 1000 or
        /// above that has an I/O address. It then stores the new submodule IDs on the configuration
        /// and points the node's GsdPath at the copy, changing both arguments in place.
        /// </summary>
        private void preHandleForSmartTemplate(PnConfiguration configuration, PnListOfNodes listOfNodes)
        {
            foreach (var deviceNode in listOfNodes.DeviceNodeList)
            {
                //判断gsd是否是SmartPLC
                GsdWrapper gsd = new GsdWrapper(deviceNode.GsdPath, "zh");
                if (gsd.IsSmartGSDTemplate())
                {
                    //复制一份并设置新文件名
                    string oldGSdPath = deviceNode.GsdPath;
                    string tempFolder = Path.Combine(Path.GetTempPath() + "SmartGSDTemplate");
                    string newGsdPath = Path.Combine(tempFolder, Path.GetFileName(oldGSdPath));
                    var deviceID = deviceNode.DeviceId;
                    // Replacement keeps the captured text and appends the device ID right after it
                    // in the copy's path, so devices sharing one template get separate copies;
                    // with device ID 3 the matched text T becomes T3, and a path without a match
                    // keeps the original file name.
                    string pattern = @"(PLC200Smart)";
                    string replacement = "$1" + deviceID;

                    try
                    {
                        // The regex is limited to 500 ms, and File.Copy overwrites, so a copy left
                        // by an earlier run is replaced.
                        newGsdPath = Regex.Replace(newGsdPath, pattern, replacement, RegexOptions.None, TimeSpan.FromMilliseconds(500));

                        if (!Directory.Exists(tempFolder))
                        {
                            Directory.CreateDirectory(tempFolder);
                        }
                        File.Copy(oldGSdPath, newGsdPath, true);

                    }
                    catch (Exception e)
                    {

                    }

                    //修改gsd
                    XmlDocument xmlDocument = new XmlDocument();
                    // A null XmlResolver stops the loader from fetching external DTDs or entities
                    // referenced by the GSD file.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(newGsdPath);

                    foreach (PnDeviceConf deviceConf in configuration.DeviceListConf)
                    {
                        // Only configuration entries whose DeviceRefId equals this node's DeviceId
                        // are patched.
                        if (deviceConf.DeviceRefId == deviceNode.DeviceId)
                        {
                            foreach (PnDeviceModule module in deviceConf.DeviceModules)
                            {
                                foreach (var subModule in module.SubModuleList)
                                {
                                    if (subModule.IoAddress != null && subModule.SubSlotNumber >= 1000)
                                    {
                                        // Input wins when both addresses are set; when neither is
                                        // set the default Output is kept.
                                        string ioType = "Output";
                                        if (subModule.IoAddress.InputAddress != null)
                                        {
                                            ioType = "Input";
                                        }
                                        else if (subModule.IoAddress.OutputAddress != null)
                                        {
                                            ioType = "Output";
                                        }
                                        var gsdRefID = AddVirtualSubmodule(xmlDocument, deviceNode.GsdRefId, subModule.SubSlotNumber.ToString(), ioType, subModule.IoLength.ToString());
                                        // An empty ID means the access point or its
                                        // VirtualSubmoduleList was not found, so the submodule
                                        // keeps its previous GsdRefId.
                                        if(gsdRefID != "")
                                        {
                                            subModule.GsdRefId = gsdRefID;
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // Saving the file and redirecting GsdPath are what make the later library run
                    // read the patched copy instead of the original.
                    xmlDocument.Save(newGsdPath);
                    deviceNode.GsdPath = newGsdPath;
                }
            }
        }

        /// <summary>
        /// Adds one VirtualSubmoduleItem under the access point whose ID is deviceGsdRefID and
        /// returns the new item's ID, or an empty string when the access point or its
        /// VirtualSubmoduleList is missing. Example: subSlot 1001, Output and ioLength 8 give ID
        /// VSM_2_1001, SubmoduleIdentNumber 0x10000008, FixedInSubslots 1001 and one 8-octet output
        /// DataItem.
        /// </summary>
        private string AddVirtualSubmodule(XmlDocument doc, string deviceGsdRefID, string subSlot, string ioType, string ioLength)
        {
            var nameSpaceUri = "http://www.profibus.com/GSDML/2003/11/DeviceProfile";
            // The prefix ns maps the GSDML namespace, so the namespaced XPath queries below match
            // elements that sit in the file's default namespace.
            var nsMgr = new XmlNamespaceManager(doc.NameTable);
            nsMgr.AddNamespace("ns", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
            var virSubModuleID = "";
            // local-name() finds the access point whatever namespace prefix the file uses.
            XmlNode devideAccessPoint = doc.SelectSingleNode($@"//*[local-name()='DeviceAccessPointItem' and @ID='{deviceGsdRefID}']");
            if (devideAccessPoint != null)
            {
                XmlAttribute physicalSubslots = devideAccessPoint.Attributes["PhysicalSubslots"];
                if (physicalSubslots != null)
                {
                    // PhysicalSubslots is removed whenever the access point is found, even if no
                    // item is added afterwards.
                    devideAccessPoint.Attributes.Remove(physicalSubslots);
                }

                string xPath1 = $@"//ns:DeviceAccessPointItem[@ID='{deviceGsdRefID}']/ns:VirtualSubmoduleList";
                XmlNode virtualSubmoduleList = devideAccessPoint.SelectSingleNode(xPath1, nsMgr);
                if (virtualSubmoduleList != null)
                {
                    // Elements are created with the GSDML namespace URI so they join the file's
                    // default namespace instead of being written with an empty xmlns.
                    XmlElement virtualSubmoduleItem = doc.CreateElement("VirtualSubmoduleItem", nameSpaceUri);
                    XmlAttribute id = doc.CreateAttribute("ID");
                    // The same VSM_2_{subSlot} string is reused as the DataItem TextId and, with
                    // _Name and _Comment suffixes, as the ModuleInfo text IDs.
                    id.Value = "VSM_2_" + subSlot.ToString();
                    virtualSubmoduleItem.Attributes.Append(id);
                    virSubModuleID = id.Value;

                    XmlAttribute subModuleIdentNumber = doc.CreateAttribute("SubmoduleIdentNumber");
                    // The length is parsed as decimal, added to the type base and written as eight
                    // hex digits: Input with length 16 gives 0x20000000 + 16 = 0x20000010. An
                    // ioType other than Input or Output leaves the base at 0.
                    UInt32 subModuleIdentNumberUint = 0;
                    if (ioType == "Output")
                    {
                        subModuleIdentNumberUint = 0x10000000;
                    }
                    else if (ioType == "Input")
                    {
                        subModuleIdentNumberUint = 0x20000000;
                    }

                    // A non-numeric or negative ioLength makes Convert.ToUInt32 throw.
                    subModuleIdentNumberUint += Convert.ToUInt32(ioLength);
                    subModuleIdentNumber.Value = "0x" + subModuleIdentNumberUint.ToString("X8");
                    virtualSubmoduleItem.Attributes.Append(subModuleIdentNumber);

                    XmlAttribute fixedInSubslots = doc.CreateAttribute("FixedInSubslots");
                    fixedInSubslots.Value = subSlot.ToString();
                    virtualSubmoduleItem.Attributes.Append(fixedInSubslots);

                    XmlAttribute mayIssueProcessAlarm = doc.CreateAttribute("MayIssueProcessAlarm");
                    mayIssueProcessAlarm.Value = "false";
                    virtualSubmoduleItem.Attributes.Append(mayIssueProcessAlarm);

                    //IOData
                    XmlNode iOData = doc.CreateElement("IOData", nameSpaceUri);
                    //input/output
                    XmlNode inOrOutput = doc.CreateElement(ioType, nameSpaceUri);
                    //IoataItem
                    XmlNode dataItem = doc.CreateElement("DataItem", nameSpaceUri);
                    //Length
                    XmlAttribute dataLength = doc.CreateAttribute("Length");
                    dataLength.Value = ioLength;
                    dataItem.Attributes.Append(dataLength);
                    //DataType
                    XmlAttribute dataType = doc.CreateAttribute("DataType");
                    dataType.Value = "OctetString";
                    dataItem.Attributes.Append(dataType);
                    XmlAttribute textIDNameInIoData = doc.CreateAttribute("TextId");
                    textIDNameInIoData.Value = "VSM_2_" + subSlot.ToString();
                    dataItem.Attributes.Append(textIDNameInIoData);

                    // Builds IOData > Input or Output > DataItem, with the middle element named
                    // after ioType.
                    inOrOutput.AppendChild(dataItem);
                    iOData.AppendChild(inOrOutput);
                    virtualSubmoduleItem.AppendChild(iOData);

                    //ModuleInfo
                    XmlNode moduleInfo = doc.CreateElement("ModuleInfo", nameSpaceUri);
                    //Name
                    XmlNode name = doc.CreateElement("Name", nameSpaceUri);
                    XmlAttribute textIDName = doc.CreateAttribute("TextId");
                    textIDName.Value = "VSM_2_" + subSlot.ToString() + "_Name";
                    name.Attributes.Append(textIDName);
                    moduleInfo.AppendChild(name);
                    //InfoTxet
                    XmlNode infoTxet = doc.CreateElement("InfoText", nameSpaceUri);
                    XmlAttribute textIDInfo = doc.CreateAttribute("TextId");
                    textIDInfo.Value = "VSM_2_" + subSlot.ToString() + "_Comment";
                    infoTxet.Attributes.Append(textIDInfo);
                    moduleInfo.AppendChild(infoTxet);
                    virtualSubmoduleItem.AppendChild(moduleInfo);

                    // The new item is appended after any submodules the template already lists.
                    virtualSubmoduleList.AppendChild(virtualSubmoduleItem);

                    //添加默认子模块
                    string xPath2 = $@"//ns:DeviceAccessPointItem[@ID='{deviceGsdRefID}']/ns:UseableSubmodules";
                    XmlNode useableSubmodules = devideAccessPoint.SelectSingleNode(xPath2, nsMgr);
                    if (useableSubmodules != null)
                    {
                        // UseableSubmodules is removed after the first insertion; later calls on
                        // the same document find none and skip this step.
                        useableSubmodules.ParentNode.RemoveChild(useableSubmodules);
                    }
                }
            }

            return virSubModuleID;
        }
        #endregion
    }
}
