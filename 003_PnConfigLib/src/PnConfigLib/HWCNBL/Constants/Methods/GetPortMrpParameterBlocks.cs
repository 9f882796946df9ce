/*
 * String constants for GetPortMrpParameterBlocks: the call's Name and the PDPortMrpDataBlockEntry
 * name.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
  internal static class GetPortMrpParameterBlocks
  {
    public const string Name = "GetPortMrpParameterBlocks";
    public const string PDPortMrpDataBlockEntry = "PDPortMrpDataBlockEntry";
  }
}
