/*
 * Keeps a byte array by reference together with a separate length; neither is checked against the
 * other.
 */
namespace PnConfigLib.MicroWin.PnData
{
    public class PnFrameData
    {
        public PnFrameData(byte[] data, int dataLen)
        {
            Data = data;
            DataLen = dataLen;
        }

        public int DataLen { get; }
        public byte[] Data { get; }
    }
}
