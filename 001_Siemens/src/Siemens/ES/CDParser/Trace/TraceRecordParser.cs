/*
 * Declares a static entry point that receives a trace data XML document.
 */
using Siemens.ES.CDParser.Trace;

namespace Siemens.ES.CDParser.Trace
{
    public class TraceRecordParser
    {
        public static void LoadTraceDataFromXML(System.Xml.Linq.XDocument doc)
        {

        }

    }
}
