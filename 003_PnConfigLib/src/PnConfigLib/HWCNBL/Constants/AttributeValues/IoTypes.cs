/*
 * Bit flags for the kinds of I/O an item has. Each named value is a single bit, so flags combine
 * without clashing: Input | Diagnosis is 0x41.
 */
using System;

namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    [Flags]
    public enum IoTypes
    {
        None = 0x00,
        Input = 0x01,
        Output = 0x02,
        Diagnosis = 0x40,
        /// <remarks>Ersatzwert</remarks>
        Substitute = 0x10,
        OnBoard = 0x20,
        Laddr = 0x80
    };
}
