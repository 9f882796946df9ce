using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using PnConfigLib.Compiler;
using PnConfigLib.Compiler.DataTypes;
using PnConfigLib.ConfigReader;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.Consistency;
using PnConfigLib.Consistency.Checker;
using PnConfigLib.DataModel.LAddresses;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.GSDImport;
using PnConfigLib.HWCNBL;

namespace PnConfigLib.PnProjectManager
{
    /// <summary>
    /// Runs a configuration through the library: read, import the device descriptions, check
    /// the inputs, configure the project, check it, and compile one document per controller.
    /// </summary>
    internal class ProjectManager
    {
        internal PnConfigLibResult RunPnConfigLib(string configFilePath, string listOfNodesFilePath, string topologyFilePath)
        {
            return RunPnConfigLib(configFilePath, listOfNodesFilePath, topologyFilePath, null);
        }

        /// <summary>
        /// With an output path, each controller's document is also saved there, as
        /// "PROFINET Driver_{controller}.xml".
        /// </summary>
        internal PnConfigLibResult RunPnConfigLib(string configFilePath, string listOfNodesFilePath, string topologyFilePath, string outputPath)
        {
            Reset();
            var result = new PnConfigLibResult();
            try
            {
                new ConfigReader.ConfigReader().DeserializeXMLFiles(configFilePath, out Configuration configuration,
                    listOfNodesFilePath, out ListOfNodes listOfNodes, topologyFilePath, true, out Topology topology);
                result = Run(configuration, listOfNodes, topology, listOfNodesFilePath, out _, out _);
            }
            catch (ConsistencyCheckException)
            {
                result.SetMessages(new ConsistencyManager().GetAllMessages());
            }

            if (!string.IsNullOrEmpty(outputPath) && result.ReturnObject != null)
            {
                Directory.CreateDirectory(outputPath);
                foreach (KeyValuePair<string, XDocument> document in result.ReturnObject)
                {
                    document.Value.Save(Path.Combine(outputPath, $"PROFINET Driver_{document.Key}.xml"));
                }
            }

            return result;
        }

        /// <summary>
        /// The model's device descriptions are found from the output file's folder where their
        /// paths are relative; a compiled project's data (of its first controller) is written to
        /// the output file.
        /// </summary>
        internal PnConfigLibResult RunPnConfigLib(Configuration configuration, ListOfNodes listOfNodes, string outputFileFullPath, Topology topology)
        {
            Reset();
            try
            {
                PnConfigLibResult result = Run(AsRead(configuration), AsRead(listOfNodes), AsRead(topology), outputFileFullPath, out _, out List<HwConfiguration> snapshots);
                if (result.ReturnObject != null && snapshots.Count > 0 && !string.IsNullOrEmpty(outputFileFullPath))
                {
                    new MicroWin.PnData.PnDataParser(snapshots[0].ChildNodes).SaveHwConfigurationData(outputFileFullPath);
                }

                return result;
            }
            catch (ConsistencyCheckException)
            {
                var result = new PnConfigLibResult();
                result.SetMessages(new ConsistencyManager().GetAllMessages());
                return result;
            }
        }

        /// <summary>
        /// The Ti/To values of the first IO device whose interface runs isochronously, after the
        /// project is configured and checked; null when there is none or the checks fail.
        /// </summary>
        internal PNTiToValue CalculateTiTo(Configuration configuration, ListOfNodes listOfNodes, Topology topology)
        {
            Reset();
            PnConfigLibResult result = Run(AsRead(configuration), AsRead(listOfNodes), AsRead(topology), null, out Project project, out _);
            if (result.ReturnCode == PNConfigLibReturnCode.Failure || project == null)
            {
                return null;
            }

            Interface isochronousInterface = project.BusinessLogicList.OfType<HWCNBL.PNInterface.IInterfaceBusinessLogic>().Select(bl => bl.Interface)
                .FirstOrDefault(pnInterface => pnInterface.PnIOD != null && pnInterface.AttributeAccess.GetAnyAttribute(HWCNBL.Constants.PnConstants.AttributeNamePnIsochron, new DataModel.AttributeUtilities.AttributeAccessCode(), false));
            if (isochronousInterface == null)
            {
                return null;
            }

            isochronousInterface.BaseActions.CallMethod(new DataModel.AttributeUtilities.MethodData { Name = HWCNBL.Constants.Methods.CalculateIsochronParametersForGsdml.Name });
            return HWCNBL.Isochrone.PnIsochronUtilities.GetTiToValue(isochronousInterface);
        }

        /// <summary>
        /// The model as the reader gives it from a file (written and read back), so that a model
        /// built in memory is checked and configured as its file would be.
        /// </summary>
        private static T AsRead<T>(T model) where T : class
        {
            if (model == null)
            {
                return null;
            }

            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, model);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }

        private static void Reset()
        {
            ConsistencyManager.Reset();
            LAddressContainer.UsedAddresses = new Dictionary<LAddress, PclObject>();
            DataModel.Catalog.DeviceList.Clear();
            DataModel.Catalog.ModuleList.Clear();
            DataModel.Catalog.SubmoduleList.Clear();
        }

        /// <summary>
        /// The steps after reading; the project is null when the inputs are found invalid before
        /// it is configured.
        /// </summary>
        private static PnConfigLibResult Run(Configuration configuration, ListOfNodes listOfNodes, Topology topology, string listOfNodesPath, out Project project, out List<HwConfiguration> snapshots)
        {
            var result = new PnConfigLibResult();
            var cm = new ConsistencyManager();
            project = null;
            snapshots = new List<HwConfiguration>();
            // A relative custom interface path is found beside the list of nodes, as the GSDML
            // paths are, so that every check reads the one file.
            foreach (PNDriverType driver in listOfNodes.PNDriver ?? new List<PNDriverType>())
            {
                string customPath = driver.Interface?.CustomInterfacePath;
                if (!string.IsNullOrEmpty(customPath) && !Path.IsPathRooted(customPath) && !string.IsNullOrEmpty(listOfNodesPath))
                {
                    driver.Interface.CustomInterfacePath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(listOfNodesPath)), customPath);
                }
            }

            if (!ListOfNodesChecker.AreGsdmlFilesExist(listOfNodes.DecentralDevice, listOfNodesPath)
                || !Converter.ImportGSDMLs(listOfNodes, cm, listOfNodesPath)
                || !cm.AreInputsValid(configuration, listOfNodes, topology, listOfNodesPath))
            {
                result.SetMessages(cm.GetAllMessages());
                return result;
            }

            project = new Project(configuration.ConfigurationName ?? configuration.ConfigurationID);
            new ConfigureManager(project, configuration, listOfNodes, topology).Configure(true, listOfNodesPath);
            List<Interface> deviceInterfaces = project.BusinessLogicList.OfType<HWCNBL.PNInterface.IInterfaceBusinessLogic>()
                .Select(bl => bl.Interface).Where(pnInterface => pnInterface.PnIOD != null).ToList();
            if (!ConfigurationFileChecker.PortChecker.IsPortParameterizationValid(
                (configuration.Devices?.DecentralDevice ?? new List<ConfigReader.Configuration.DecentralDeviceType>()).Select(device => device.DecentralDeviceInterface), deviceInterfaces))
            {
                result.SetMessages(cm.GetAllMessages());
                return result;
            }

            foreach (CentralDeviceBL centralDeviceBL in project.BusinessLogicList.OfType<CentralDeviceBL>())
            {
                var snapshot = new HwConfiguration(centralDeviceBL);
                snapshot.GenerateChildren();
                snapshots.Add(snapshot);
            }

            if (cm.ValidatePN())
            {
                result.SetReturnObject(new PNConfigLibCompiler().Run(snapshots));
            }

            result.SetMessages(cm.GetAllMessages());
            return result;
        }
    }
}
