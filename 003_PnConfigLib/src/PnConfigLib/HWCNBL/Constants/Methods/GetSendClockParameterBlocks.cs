/*
 * Holds only the Name string for GetSendClockParameterBlocks.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetSendClockParameterBlocks
    {
        public const string Name = "GetSendClockParameterBlocks";
    }
}
