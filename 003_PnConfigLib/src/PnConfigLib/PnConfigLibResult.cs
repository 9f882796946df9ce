/*
 * Holds the outcome of a configuration run: consistency log messages plus a dictionary of XML
 * documents keyed by string. The return code is not stored but derived on each read from the most
 * severe message present.
 */
using PnConfigLib.Consistency;
using PnConfigLib.PnProjectManager;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PnConfigLib
{
    public class PnConfigLibResult
    {
        public PnConfigLibResult()
        {
            Messages = new List<ConsistencyLog>();
            ReturnObject = null;
        }

        public IList<ConsistencyLog> Messages { get; }

        public void SetMessages(IList<ConsistencyLog> list)
        {
            // Replaces rather than appends; the cast works because the constructor always creates
            // a List.
            Messages.Clear();
            ((List<ConsistencyLog>)Messages).AddRange(list);
        }

        public PNConfigLibReturnCode ReturnCode
        {
            get
            {
                // Errors outrank warnings: one warning plus one error yields Failure, and an empty
                // message list yields Success.
                if(Messages.Any(consistencyLog => consistencyLog.Severity == LogSeverity.Error))
                {
                    return PNConfigLibReturnCode.Failure;
                }
                else if(Messages.Any(consistencyLog => consistencyLog.Severity == LogSeverity.Warning))
                {
                    return PNConfigLibReturnCode.SuccessWithWarning;
                }
                else
                {
                    return PNConfigLibReturnCode.Success;
                }
            }
        }

        public Dictionary<string, XDocument> ReturnObject { get; private set; }

        public void SetReturnObject(IDictionary<string, XDocument> dictionary)
        {
            // The argument must be a Dictionary instance, otherwise the cast throws; null passes
            // through and leaves ReturnObject null.
            ReturnObject = (Dictionary<string, XDocument>)dictionary;
        }
    }
}
