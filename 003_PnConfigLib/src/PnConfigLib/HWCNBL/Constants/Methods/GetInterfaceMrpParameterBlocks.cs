/*
 * Public string constants for GetInterfaceMrpParameterBlocks: the call's Name and the
 * PDInterfaceMrpDataBlockEntry name, each spelled exactly like its field.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
  public static class GetInterfaceMrpParameterBlocks
  {
    public const string Name = "GetInterfaceMrpParameterBlocks";
    public const string PDInterfaceMrpDataBlockEntry = "PDInterfaceMrpDataBlockEntry";
  }
}
