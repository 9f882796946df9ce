using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.ConfigReader.ListOfNodes;
using PnConfigLib.ConfigReader.Topology;
using PnConfigLib.Consistency;
using PnConfigLib.MWPNProject;
using Xunit;

namespace Tests003
{
    /// <summary>
    /// In this collection because Dispose resets the static consistency log that the other classes
    /// also read.
    /// </summary>
    [Collection("003 consistency log")]
    public class ConfigReaderTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string m_Folder = Directory.CreateTempSubdirectory("pncfg").FullName;

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
            // Clears the messages this test logged, so the next test's assertions on
            // GetAllMessages see only its own.
            ConsistencyManager.Reset();
        }

        private static string ToXml<T>(T model)
        {
            var stream = new MemoryStream();
            new XmlSerializer(typeof(T)).Serialize(stream, model);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(m_Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void TheSampleFilesReadBackAsTheSameModel()
        {
            string configXml = ToXml(MWConfiguration.CreateConfiguration());
            string listOfNodesXml = ToXml(MWListOfNodes.CreateListOfNodes());
            string topologyXml = ToXml(MWTopology.CreateTopology());

            new PnConfigLib.ConfigReader.ConfigReader().DeserializeXMLFiles(
                Write("Configuration.xml", configXml), out Configuration configuration,
                Write("ListOfNodes.xml", listOfNodesXml), out ListOfNodes listOfNodes,
                Write("Topology.xml", topologyXml), true, out Topology topology);

            // Serializing what was read must give exactly the text that was written, so nothing is
            // lost on the way in.
            Assert.Equal(configXml, ToXml(configuration));
            Assert.Equal(listOfNodesXml, ToXml(listOfNodes));
            Assert.Equal(topologyXml, ToXml(topology));

            // the choices and optional values the schema style carries
            var v90 = configuration.Devices.DecentralDevice.Last();
            Assert.Equal(ItemChoiceType.SetInTheProject, v90.DecentralDeviceInterface.EthernetAddresses.IPProtocol.ItemElementName);
            Assert.Equal("192.168.2.127", ((DecentralIPProtocolTypeSetInTheProject)v90.DecentralDeviceInterface.EthernetAddresses.IPProtocol.Item).IPAddress);
            Assert.IsType<ModuleTypeOutputAddresses>(v90.Module[0].Submodule[0].IOAddresses[1]);
            Assert.True(configuration.Subnet[0].DomainManagement.SyncDomains[0].SendClockSpecified);
            Assert.False(topology.PortInterconnection[0].LocalPort.SlotNumberSpecified);
            Assert.Equal(PNDriverInterfaceEnum.CP1625Host, listOfNodes.PNDriver[0].Interface.InterfaceType);
            Assert.Equal(CableLength.max100m, topology.PortInterconnection[2].Properties.Item);
            // The sample files pass the check without logging anything.
            Assert.Empty(new ConsistencyManager().GetAllMessages());
        }

        [Fact]
        public void WithoutATopologyPathTheTopologyIsNull()
        {
            new PnConfigLib.ConfigReader.ConfigReader().DeserializeXMLFiles(
                Write("Configuration.xml", ToXml(MWConfiguration.CreateConfiguration())), out _,
                Write("ListOfNodes.xml", ToXml(MWListOfNodes.CreateListOfNodes())), out ListOfNodes listOfNodes,
                null, true, out Topology topology);

            // A null topology path is not an error and leaves the topology null.
            Assert.Null(topology);
            Assert.Equal("ListOfNodesID", listOfNodes.ListOfNodesID);
        }

        /// <summary>
        /// A well-formed file of another root, text that is not XML even with checking off, and an
        /// unknown attribute all fail as not valid. A null text means the file does not exist.
        /// </summary>
        [Theory]
        [InlineData("<Topology TopologyID=\"T\" />", true, "XML: Not valid (")]
        [InlineData("not xml at all", false, "XML: Not valid (")]
        [InlineData("<Configuration ConfigurationID=\"C\" Unknown=\"1\" />", true, "XML: Not valid (")]
        [InlineData(null, true, "XML: Not exist config XML")]
        public void AConfigurationThatIsNotThatXmlGivesTheReadersError(string text, bool isCheckNeeded, string message)
        {
            // For the null case the path is never written.
            string configPath = text == null ? Path.Combine(m_Folder, "missing.xml") : Write("Configuration.xml", text);
            string listOfNodesPath = Write("ListOfNodes.xml", ToXml(MWListOfNodes.CreateListOfNodes()));

            Assert.Throws<ConsistencyCheckException>(() => new PnConfigLib.ConfigReader.ConfigReader().DeserializeXMLFiles(
                configPath, out _, listOfNodesPath, out _, null, isCheckNeeded, out _));

            ConsistencyLog log = Assert.Single(new ConsistencyManager().GetAllMessages());
            Assert.Equal(ConsistencyType.XML, log.Type);
            Assert.Equal(LogSeverity.Error, log.Severity);
            Assert.StartsWith(message, log.Message);
            // The message names the offending file.
            Assert.Contains(configPath, log.Message);
        }
    }
}
