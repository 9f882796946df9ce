using System;
using System.ComponentModel;
using PnConfigLib.MicroWin.PnModel.Configuration;

namespace PnConfigLib.MicroWin.PnModel.ListOfNodes
{
    /// <summary>
    /// Controller entry for the property grid, with its interface.
    /// </summary>
    [Serializable]
    public class PnControllerNode
    {
        /// <summary>
        /// These attributes only shape how the property grid shows the property; they do not change
        /// the value.
        /// </summary>
        [Category("Device")]
        [DisplayName("DeviceId")]
        [Description("DeviceId.")]
        public string DeviceId { get; set; }

        [Category("Device")]
        [DisplayName("DeviceName")]
        [Description("DeviceName.")]
        public string DeviceName { get; set; }

        [Category("Device")]
        [DisplayName("DeviceVersion")]
        [Description("DeviceVersion.")]
        public string DeviceVersion { get; set; }

        /// <summary>
        /// May be null. The list of nodes then gets a controller entry with a null interface.
        /// </summary>
        public PnControllerInterfaceNode Interface { get; set; }
    }
}
