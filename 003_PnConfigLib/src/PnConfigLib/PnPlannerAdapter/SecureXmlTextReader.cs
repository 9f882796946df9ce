using System.IO;
using System.Xml;

namespace PnConfigLib.PnPlannerAdapter
{
    /// <summary>
    /// An XML text reader that neither processes document type definitions nor resolves external
    /// resources.
    /// </summary>
    internal class SecureXmlTextReader : XmlTextReader
    {
        public SecureXmlTextReader(Stream input)
            : base(input)
        {
            DtdProcessing = DtdProcessing.Prohibit;
            XmlResolver = null;
        }
    }
}
