/*
 * Catalog entry for a submodule: a NodeBaseInfo, through IHasNodeBaseInfo, plus its supported RT
 * type.
 */
using PnConfigLib.Gsd.Interpreter.Common;

namespace PnConfigLib.MicroWin.GSD
{
    public class SubmoduleCatalog : IHasNodeBaseInfo
    {
        public NodeBaseInfo BaseInfo { get; set; }

        public supportRTType SupportRTType { get; set; }
    }
}
