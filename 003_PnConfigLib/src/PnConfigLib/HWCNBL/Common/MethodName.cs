namespace PnConfigLib.HWCNBL.Common
{
    /// <summary>
    /// Names of the methods a port's business logic registers.
    /// </summary>
    internal static class MethodName
    {
        internal const string GetPortParameterBlocks = Constants.Methods.GetPortParameterBlocks.Name;
        internal const string CreatePortInterconnection = PortBL.CreatePortInterconnection.Name;
    }
}
