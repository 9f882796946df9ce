using System;
using System.Xml.Serialization;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    /// <summary>
    /// Name and number of an IO system.
    /// </summary>
    [Serializable]
    public class IoSystemGeneral
    {
        [XmlAttribute]
        public string IoSystemName { get; set; }

        [XmlAttribute]
        public int IoSystemNumber { get; set; }
    }
}
