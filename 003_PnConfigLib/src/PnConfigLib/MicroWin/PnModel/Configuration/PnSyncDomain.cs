/*
 * XML model of a sync domain: id, name, float send clock and two performance flags, all written as
 * attributes.
 */
using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnSyncDomain
    {
        [XmlAttribute]
        public string SyncDomainId { get; set; }

        [XmlAttribute]
        public string SyncDomainName { get; set; }

        [XmlAttribute]
        public float SendClock { get; set; }

        [XmlAttribute]
        public bool ActivateHighPerformance { get; set; }

        [XmlAttribute]
        public bool PermitUsageOfFastForwarding { get; set; }
    }
}
