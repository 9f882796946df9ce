using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PnConfigLib;
using PnConfigLib.Consistency;
using PnConfigLib.MWPNProject;
using PnConfigLib.PnProjectManager;
using Xunit;

namespace Tests003
{
    /// <summary>
    /// The consistency log and the check registrations are static, so every class that uses them
    /// joins this collection by name and none of them run at the same time.
    /// </summary>
    [CollectionDefinition("003 consistency log", DisableParallelization = true)]
    public class ConsistencyLogCollection
    {
    }

    [Collection("003 consistency log")]
    public class ConsistencyLogTests : IDisposable
    {
        public ConsistencyLogTests()
        {
            // Reset on entry and on exit, so a test neither sees nor leaves messages or registered
            // checks.
            ConsistencyManager.Reset();
        }

        public void Dispose()
        {
            ConsistencyManager.Reset();
        }

        [Fact]
        public void TheLogKeepsSeverityAndOrderAndWritesItsXml()
        {
            // A known key becomes its text, with the arguments appended in parentheses and
            // separated by commas.
            ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Warning, string.Empty, "PortTransferRateIsDifferentWarning", "port 1", "port 2");
            ConsistencyLogger.Log(ConsistencyType.XML, LogSeverity.Error, string.Empty, "XML_NotExistTopologyXML", "Topology.xml");
            // A text that is not a key is kept as given, with no parentheses.
            ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Info, string.Empty, "PNPlanner: no text for this one.");

            List<ConsistencyLog> logs = new ConsistencyManager().GetAllMessages();
            Assert.Equal(new[] { LogSeverity.Warning, LogSeverity.Error, LogSeverity.Info }, logs.Select(log => log.Severity));
            Assert.Equal(new[] { ConsistencyType.PN, ConsistencyType.XML, ConsistencyType.PN }, logs.Select(log => log.Type));
            Assert.Equal("Port transfer rate is different warning (port 1, port 2).", logs[0].Message);
            Assert.Equal("XML: Not exist topology XML (Topology.xml).", logs[1].Message);
            Assert.Equal("PNPlanner: no text for this one.", logs[2].Message);

            string file = Path.GetTempFileName();
            try
            {
                new ConsistencyMessageWriter().WriteLogs(logs, file);
                XElement root = XDocument.Load(file).Root;
                Assert.Equal("ConsistencyLogs", root.Name.LocalName);
                Assert.Equal(
                    logs.Select(log => (log.Severity.ToString(), log.Type.ToString(), log.Message)),
                    root.Elements("ConsistencyLog").Select(e => ((string)e.Attribute("Severity"), (string)e.Attribute("Type"), (string)e.Attribute("Message"))));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void EveryMessageTextShipsWithThePart()
        {
            var names = typeof(ConsistencyMessagesEn).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string)).ToList();
            // The number of message texts. Adding or removing one means changing this count.
            Assert.Equal(378, names.Count);
            Assert.All(names, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name));
        }

        [Fact]
        public void ValidatePNRunsTheRegisteredChecksByPriorityAndFailsOnAnError()
        {
            var order = new List<string>();
            ConsistencyManager.RegisterConsistencyCheck("port", () => order.Add("port"));
            // Priority -1 runs before checks of the default priority. Checks of equal priority
            // keep their registration order, as with port before domain.
            ConsistencyManager.RegisterConsistencyCheck("interface", () => order.Add("interface"), -1);
            ConsistencyManager.RegisterConsistencyCheck("domain", () =>
            {
                order.Add("domain");
                ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Warning, "domain", "SyncDomainEmptyName");
            });

            var manager = new ConsistencyManager();
            // A warning does not make validation fail.
            Assert.True(manager.ValidatePN());
            Assert.Equal(new[] { "interface", "port", "domain" }, order);

            ConsistencyManager.RegisterConsistencyCheck("node", () => ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, "node", "IPWrongAddress"));
            // A check registered after a run takes part in the next run, and its error fails it.
            Assert.False(manager.ValidatePN());

            ConsistencyManager.Reset();
            Assert.Empty(manager.GetAllMessages());
            // Reset also drops the registered checks, so the error check no longer runs.
            Assert.True(manager.ValidatePN());
        }

        /// <summary>
        /// Info alone is success, any warning gives SuccessWithWarning, and any error gives Failure
        /// wherever it comes in the list.
        /// </summary>
        [Theory]
        [InlineData(new LogSeverity[0], PNConfigLibReturnCode.Success)]
        [InlineData(new[] { LogSeverity.Info }, PNConfigLibReturnCode.Success)]
        [InlineData(new[] { LogSeverity.Info, LogSeverity.Warning }, PNConfigLibReturnCode.SuccessWithWarning)]
        [InlineData(new[] { LogSeverity.Warning, LogSeverity.Error, LogSeverity.Warning }, PNConfigLibReturnCode.Failure)]
        public void TheReturnCodeFollowsTheWorstSeverity(LogSeverity[] severities, PNConfigLibReturnCode expected)
        {
            var result = new PnConfigLibResult();
            result.SetMessages(severities.Select(s => new ConsistencyLog(ConsistencyType.PN, s, s.ToString())).ToList());
            Assert.Equal(expected, result.ReturnCode);
        }
    }
}
