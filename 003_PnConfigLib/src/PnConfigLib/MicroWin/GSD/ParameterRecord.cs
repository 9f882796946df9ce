/*
 * Identifies a parameter record by index and length, together with its RecordMenuItem tree.
 */
using System;

namespace PnConfigLib.MicroWin.GSD
{
    public class ParameterRecord
    {
        public uint Index { get; set; }
        public uint Length { get; set; }
        public RecordMenuItem MenuItem { get; set; }
    }
}
