using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.ES.CDParser.Trace;
using Xunit;

namespace Tests.Part001
{
    public class TraceConfigTests
    {
        private static readonly string[] PointFields =
            { "NAME", "ID", "DO", "COMPONENT", "FUNCTIONPLAN", "BLOCK", "CONNECTOR", "DOCLASS", "IDENTIFIER", "NUMBER", "INDEX", "BIT" };

        [Theory]
        [InlineData("UsrPar", typeof(TDPUserParameter))]
        [InlineData("DCCPIN", typeof(TDPDccPin))]
        [InlineData("INTPAR", typeof(TDPInternalParam))]
        [InlineData("INTVAR", typeof(TDPInternalVariable))]
        [InlineData("SIGNALNAME", typeof(TDPComponentSignal))]
        public void SignalGroupIsReadInEachDataFormat(string format, Type pointType)
        {
            // Every field but NAME holds its position number as text, so a field written back to
            // the wrong element fails the comparison.
            var point = new XElement("TRACED_DATA", PointFields.Select((n, i) => new XElement(n, n == "NAME" ? "speed" : (i + 1).ToString())),
                new XElement("DATATYPE", "0x0A"));
            var doc = new XDocument(new XElement("Config",
                new XElement(Table.HeaderElement, new XElement("version", "1000002"), new XElement("Mode", "2")),
                new XElement(Table.GroupElement, new XElement(Table.GroupName, "signal"), new XElement("FORMAT", format), point, point)));

            var config = TraceConfigParser.LoadConfigFromXML(doc);

            Assert.Equal(1000002u, config.TraceHeader.Version);
            Assert.Equal(2, config.TraceHeader.Mode);
            Assert.Equal(2, config.TraceSignal.TraceDataList.Count);
            var read = config.TraceSignal.TraceDataList[0];
            Assert.IsType(pointType, read);
            foreach (var field in read.ToXML().Elements())
            {
                // DATATYPE is read from hex "0x0A" and written back in decimal as "10". Every
                // other field must come back unchanged.
                Assert.Equal(field.Name == "DATATYPE" ? "10" : point.Element(field.Name).Value, field.Value);
            }
        }

        // Group names as LoadConfigFromXML dispatches them; the writers keep a loaded name.
        private static XElement Named(XElement group, string name)
        {
            group.Element(Table.GroupName).Value = name;
            return group;
        }

        [Fact]
        public void ConfigurationIsLoadedSavedToAFileAndLoadedBack()
        {
            var type = new TRCGroupType { TRACE_GUID = 77, TRACE_COUNT = 3, RECORD_CYCLE = 4.5f, SAMPLE_COUNT = 500, TRIGGER_DELAY = 12 };
            var trigger = new TRCGroupTrigger();
            trigger.TraceDataList.Add(new TDPUserParameter("speed", 1, 2, 63, 0, 0, 8));
            var triggerXml = Named(trigger.ToXML(), "Trigger");
            // The trigger group is read with its points under Table.TriggerDataElement rather than
            // TRACED_DATA.
            triggerXml.Element("TRACED_DATA").Name = Table.TriggerDataElement;
            var condition = new TRCGroupCondition { Format = Table.TwoValueConditionFormat, COMP_Value1 = 7.5f, COMP_Value2 = 9 };
            var signalPoint = new TDPInternalVariable("torque", 5, 2, "r80", 1, 3, 8).ToXML();
            var doc = new XDocument(new XElement("Config", new TRCGroupHeader { Version = 1000003, Mode = 1, Author = "me", Comment = "a note" }.ToXML(),
                Named(type.ToXML(), "Type"), triggerXml, Named(condition.ToXML(), "Condition"),
                new XElement(Table.GroupElement, new XElement(Table.GroupName, "Signal"), new XElement("FORMAT", "IntVar"), signalPoint)));
            // A fresh name is used on each run, and the file is deleted right after reading.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            // read on a machine whose decimal separator is a comma
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE, RECORD_CYCLE 4.5 and COMP_Value1 7.5 survive only if load and save
            // ignore the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var loaded = TraceConfigParser.LoadConfigFromXML(doc);
            TraceConfigParser.XDocToXml(TraceConfigParser.SaveConfig(loaded), path);
            string text = File.ReadAllText(path);
            File.Delete(path);
            var saved = XDocument.Parse(text);
            var reloaded = TraceConfigParser.LoadConfigFromXML(saved);
            CultureInfo.CurrentCulture = culture;

            // The saved file uses CRLF line breaks.
            Assert.Contains("\r\n", text);
            foreach (var config in new[] { loaded, reloaded })
            {
                Assert.Equal(new uint[] { 1000003, 1 }, new uint[] { config.TraceHeader.Version, config.TraceHeader.Mode });
                Assert.Equal(("me", "a note"), (config.TraceHeader.Author, config.TraceHeader.Comment));
                // SAMPLE_COUNT is cast so that all four values fit one int array.
                Assert.Equal(new[] { 77, 3, 500, 12 }, new[] { config.TraceType.TRACE_GUID, config.TraceType.TRACE_COUNT, (int)config.TraceType.SAMPLE_COUNT, config.TraceType.TRIGGER_DELAY });
                Assert.Equal(4.5f, config.TraceType.RECORD_CYCLE);
                Assert.Equal(new[] { 7.5f, 9f }, new[] { config.TraceCondition.COMP_Value1, config.TraceCondition.COMP_Value2 });
            }
            var triggerPoint = Assert.IsType<TDPUserParameter>(Assert.Single(loaded.TraceTrigger.TraceDataList));
            // The trigger point comes back element for element as it was built.
            Assert.True(XNode.DeepEquals(trigger.TraceDataList[0].ToXML(), triggerPoint.ToXML()));
            Assert.IsType<TDPInternalVariable>(Assert.Single(loaded.TraceSignal.TraceDataList));
            // The signal point is saved unchanged, under the last group of the file.
            Assert.True(XNode.DeepEquals(signalPoint, saved.Root.Elements().Last().Element("TRACED_DATA")));
        }
    }
}
