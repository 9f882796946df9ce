/*
 * String constants for GetFSHelloBlock: the call's Name and the FSHelloBlock name.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetFSHelloBlock
    {
        public const string Name = "GetFSHelloBlock";
        public const string FSHelloBlock = "FSHelloBlock";
    }

}
