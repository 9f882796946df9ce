/*
 * Describes one parameter field in a record: text ID, name, data type code, byte and bit offsets,
 * and changeability. Default, min and max values are held as strings, and value choices as a
 * string map.
 */
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    public class RecordData
    {
        public string TextId { get; set; }
        public string Name { get; set; }
        public uint DataType { get; set; }
        public uint ByteOffset { get; set; }
        public uint BitOffset { get; set; }
        public string DefaultValue { get; set; }
        public bool IsChangeable { get; set; }
        public Dictionary<string, string> Values { get; set; }
        public string MinValue { get; set; }
        public string MaxValue { get; set; }
    }
}
