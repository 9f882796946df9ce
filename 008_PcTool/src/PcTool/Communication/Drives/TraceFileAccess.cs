/*
 * Loads recorded trace data from an XML file into numeric series. Each RECORDER element becomes
 * one list of doubles, appended to the caller's dataset in document order. There is one shared
 * instance, created on the first GetInstance call; later calls return it and ignore the logger
 * they pass. Each VALUE element's text and type attribute, the latter read by ParseXmlAttribute,
 * also fill an intermediate TraceResultDataValue.
 */
using OMSPlus.Models;
using PcTool.Communication.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PcTool.Communication.Abstractions;

namespace PcTool.Communication.Drives
{
    public class TraceFileAccess
    {
        private static TraceFileAccess instance;
        private readonly ILogger _logger;
        private TraceFileAccess(ILogger logger)
        {
            _logger = logger;
        }

        public static TraceFileAccess GetInstance(ILogger logger)
        {
            if (instance == null)
            {
                instance = new TraceFileAccess(logger);
            }
            return instance;
        }

        /// <summary>
        /// Copies the named attribute's value into attributeValue and returns how many attributes
        /// matched. XML attribute names are unique per element, so the count is 0 or 1. On 0,
        /// attributeValue keeps the caller's value.
        /// </summary>
        private int ParseXmlAttribute(XElement itemElement, string attributeName, ref string attributeValue)
        {
            var attributeList = itemElement.Attributes(attributeName).Select(attribute => attribute);
            if (attributeList.Count() > 0)
            {
                foreach (var eachAttribute in attributeList)
                {
                    attributeValue = eachAttribute.Value.ToString();
                }
            }

            return attributeList.Count();
        }
        /// <summary>
        /// Returns false for a null or empty path or a missing file. dataset is appended to, not
        /// cleared. The result is true whenever dataset ends non-empty, which includes entries
        /// present before the call. XDocument.Load runs outside the try, so a malformed file throws
        /// to the caller instead of returning false.
        /// </summary>
        public bool ReadTraceDataFromXml(string xmlFile, ref List<List<double>> dataset)
        {
            if (string.IsNullOrEmpty(xmlFile) || !File.Exists(xmlFile))
            {
                return false;
            }

            var document = XDocument.Load(xmlFile);
            if (document == null)
            {
                return false;
            }

            TraceResult result = new TraceResult();

            try
            {
                foreach (var trace in document.Descendants("RECORDER").Select(e => e))
                {
                    TraceResultData eachTrace = new TraceResultData();
                    var eachTraceVal = new List<double>();
                    eachTrace.ID = trace.Element("ID")?.Value;
                    eachTrace.ArrayLength = trace.Element("ARRAYLENGTH")?.Value;
                    foreach (var recordVal in trace.Elements("VALUE")?.ToList())
                    {
                        var eachTraceDataVal = new TraceResultDataValue();
                        eachTraceDataVal.Value = recordVal?.Value;
                        if (recordVal.HasAttributes)
                        {
                            string tempValueType = string.Empty;
                            if (this.ParseXmlAttribute(recordVal, ValueCons.STRING_TYPE, ref tempValueType) > 0)
                            {
                                eachTraceDataVal.DataType = tempValueType;
                            }
                        }
                        eachTrace.ValueList.Add(eachTraceDataVal);
                        double tempValue;
                        // Values parse with the invariant culture, so "1.5E3" gives 1500 whatever
                        // the machine locale. Anything unparseable, including an empty VALUE, is
                        // logged and stored as 0, which keeps one number per VALUE element.
                        if (double.TryParse(eachTraceDataVal.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tempValue))
                        {
                            eachTraceVal.Add(tempValue);
                        }
                        else
                        {
                            this._logger.Debug("Invalide value.");
                            eachTraceVal.Add(0);
                        }
                    }
                    result.TraceResultDataList.Add(eachTrace);
                    dataset.Add(eachTraceVal);
                }
            }
            catch (Exception ex)
            {
                // Series appended to dataset before the exception stay there, even though false is
                // returned.
                _logger.Debug($"Error while reading trace {ex.Message}");
                return false;
            }
            return dataset.Count > 0;
        }
    }
}
