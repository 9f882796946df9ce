using System;
using System.ComponentModel;
using PnConfigLib.MicroWin.PnModel.Configuration;

namespace PnConfigLib.MicroWin.PnModel.ListOfNodes
{
    /// <summary>
    /// IO device entry for the property grid: its description file, the access point in it, and
    /// its interface.
    /// </summary>
    [Serializable]
    public class PnDeviceNode
    {
        [Category("Device")]
        [DisplayName("DeviceId")]
        [Description("DeviceId.")]
        public string DeviceId { get; set; }

        [Category("Device")]
        [DisplayName("DeviceName")]
        [Description("DeviceName.")]
        public string DeviceName { get; set; }

        [Category("Device")]
        [DisplayName("GsdPath")]
        [Description("GsdPath.")]
        public string GsdPath { get; set; }

        [Category("Device")]
        [DisplayName("GsdRefId")]
        [Description("GsdRefId.")]
        public string GsdRefId { get; set; }

        public PnDeviceInterfaceNode Interface { get; set; }
    }
}
