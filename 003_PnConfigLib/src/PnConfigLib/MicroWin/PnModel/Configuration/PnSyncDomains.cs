/*
 * XML model of sync domains; the list is written as repeated SyncDomain elements without a wrapper
 * element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnSyncDomains
    {
        [XmlElement(ElementName = "SyncDomain")]
        public List<PnSyncDomain> SyncDomainList { get; set; }
    }
}
