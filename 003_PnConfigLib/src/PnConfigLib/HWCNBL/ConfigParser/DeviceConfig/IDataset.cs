/*
 * Exposes a parameter dataset's number and length, plus its complete block bytes and net bytes.
 */
namespace PnConfigLib.HWCNBL.ConfigParser.DeviceConfig
{
  public interface IDataset
  {
    ushort ParaDS_Len { get; }
    uint ParaDS_Nr { get; }
    byte[] GetCompleteDataBlock();
    byte[] GetDatasetNetto();
  }
}
