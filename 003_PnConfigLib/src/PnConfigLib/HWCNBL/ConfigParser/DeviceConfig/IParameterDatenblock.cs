/*
 * Describes a parameter data block with its length, offset, raw data, complete block bytes and the
 * datasets it contains.
 */
using System.Collections.Generic;

namespace PnConfigLib.HWCNBL.ConfigParser.DeviceConfig
{
  public interface IParameterDatenblock
  {
    byte[] GetCompleteDataBlock();
    byte[] GetData();
    int BlockLength { get; }
    int BlockOffset { get; }
    IEnumerable<IDataset> Datasets { get; }
  }
}
