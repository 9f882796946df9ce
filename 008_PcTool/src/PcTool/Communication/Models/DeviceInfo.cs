namespace PcTool.Communication.Models
{
    /// <summary>
    /// Data for one device found by discovery. Every field is a string and may be null when the
    /// device did not report it.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// Name des Geräts.
        /// </summary>
        public string? DeviceName { get; set; }

        /// <summary>
        /// Ip Adresse des Geräts.
        /// </summary>
        public string? IpAddress { get; set; }

        /// <summary>
        /// Typ des Geräts.
        /// </summary>
        public string? DeviceType { get; set; }

        /// <summary>
        /// MAC Adresse des Geräts.
        /// </summary>
        public string? Mac { get; set; }

        /// <summary>
        /// Subnetz-Abdeckung des Geräts.
        /// </summary>
        public string? SubnetMask { get; set; }
    }
}
