/*
 * XML model wrapping the sync domains in a SyncDomains element.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDomainManagement
    {
        [XmlElement(ElementName = "SyncDomains")]
        public PnSyncDomains SyncDomains { get; set; }
    }
}
