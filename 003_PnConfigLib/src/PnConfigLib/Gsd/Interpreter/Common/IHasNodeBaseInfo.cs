namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// Marks the catalogue entries (device, module, submodule) that carry a node's base info.
    /// </summary>
    public interface IHasNodeBaseInfo
    {
    }
}
