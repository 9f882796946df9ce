namespace PcTool.Communication.Models
{
    /// <summary>
    /// Der Klasse enthält Eigenschaften von Drive
    /// </summary>
    public class DriveStateInfo
    {
        /// <summary>
        /// Ip Adresse des Drives.
        /// </summary>
        public string? Ip { get; set; }

        /// <summary>
        /// NameStation Drive.
        /// </summary>
        public string? NameStation { get; set; }

        /// <summary>
        /// Controlmode.
        /// </summary>
        public string? ControlMode { get; set; }

        /// <summary>
        /// Mechanical Type.
        /// </summary>
        public string? MechanicalType { get; set; }

        /// <summary>
        /// Basic Type.
        /// </summary>
        public bool IsBasicModule { get; set; }

        /// <summary>
        /// Compact Type.
        /// </summary>
        public bool IsCompactModule { get; set; }

        /// <summary>
        /// Standard Type.
        /// </summary>
        public bool IsStandardModule { get; set; }

        /// <summary>
        /// PTI type.
        /// </summary>
        public bool IsPtiModule { get; set; }

        /// <summary>
        /// Holds the user name used for the drive login.
        /// </summary>
        public string? UmacUser { get; set; } = string.Empty;

        /// <summary>
        /// The password is stored here as plain text in a string.
        /// </summary>
        public string? UmacPassword { get; set; } = string.Empty;

        /// <summary>
        /// MDI des Drives.
        /// </summary>
        public string? Mdi { get; set; }

        /// <summary>
        /// PositionUnit.
        /// </summary>
        public string? PositionUnit { get; set; }

        /// <summary>
        /// VelocityUnit.
        /// </summary>
        public string? VelocityUnit { get; set; }

        /// <summary>
        /// AccelerationUnit.
        /// </summary>
        public string? AccelerationUnit { get; set; }

        /// <summary>
        /// Jerk.
        /// </summary>
        public string? Jerk { get; set; }

        /// <summary>
        /// IsEditing.
        /// </summary>
        public bool IsEditing { get; set; }
    }
}
