using System;

namespace PnConfigLib.HWCNBL.Utilities.Enums
{
    /// <summary>
    /// Backed by ulong so that up to 64 independent capability bits fit. Each member must be a
    /// single bit.
    /// </summary>
    [Flags]
    public enum ScalanceDeviceCapabilities : ulong
    {
        /// <summary>
        /// Device is a modular device
        /// </summary>
        Modular = 0x0000000000000001,

        /// <summary>
        /// Devide is a managed device
        /// </summary>
        Managed = 0x0000000000000002
    }
}
