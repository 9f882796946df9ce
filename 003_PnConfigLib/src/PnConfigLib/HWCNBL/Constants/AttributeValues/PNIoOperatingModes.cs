/*
 * Flags for an interface's operating role. IOControllerAndIODevice is IOController | IODevice (1 |
 * 2 = 3), and an unset field is None.
 */
using System;

namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    [Flags]
    public enum PnIoOperatingModes
    {
        None = 0,
        IOController = 1,
        IODevice = 2,
        IOControllerAndIODevice = 3,
    }
}
