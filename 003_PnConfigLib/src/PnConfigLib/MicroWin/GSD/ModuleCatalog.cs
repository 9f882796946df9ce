/*
 * Catalog entry for a module that carries only a NodeBaseInfo, through IHasNodeBaseInfo.
 */
using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.MicroWin.GSD
{
    public class ModuleCatalog : IHasNodeBaseInfo
    {
        public NodeBaseInfo BaseInfo { get; set; }
    }
}
