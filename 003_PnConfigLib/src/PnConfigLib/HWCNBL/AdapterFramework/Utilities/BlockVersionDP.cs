/*
 * Declares the constant high and low version bytes, 1 and 0, for BlockVersionDP.
 */
using System;

namespace PnConfigLib.HWCNBL.AdapterFramework.Utilities
{
  static class BlockVersionDP
  {
    public const Byte VersionHigh = 1;
    public const Byte VersionLow = 0;
  }
}
