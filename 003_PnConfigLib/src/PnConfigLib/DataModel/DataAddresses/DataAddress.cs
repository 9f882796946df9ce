using PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.DataModel.DataAddresses
{
    /// <summary>
    /// An IO address range of a submodule: input or output, its start byte, its length in bytes
    /// and the bit it starts at.
    /// </summary>
    public class DataAddress
    {
        public DataAddress(IoTypes ioType, int startAddress, int length)
        {
            IoType = ioType;
            StartAddress = startAddress;
            Length = length;
        }

        public IoTypes IoType { get; }

        public int StartAddress { get; }

        public int Length { get; }

        public int BitOffset { get; set; }

        /// <summary>
        /// The bit the range starts at, counted from the given bit.
        /// </summary>
        public int GetBitOffset(int fromBit)
        {
            return BitOffset - fromBit;
        }
    }
}
