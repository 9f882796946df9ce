/*
 * Locates one value in a record by byte and bit offset, with a bit-field flag and a string value.
 */
namespace PnConfigLib.MicroWin.GSD
{
    public class ParameterRecordDataItem
    {
        public uint ByteOffset { get; set; }
        public uint BitOffset { get; set; }
        public bool IsBitField { get; set; }
        public string ValueField { get; set; }
    }
}
