/*
 * Pairs a submodule's base info with its IO data.
 */
namespace PnConfigLib.MicroWin.GSD
{
    public class SubModuleItem
    {
        public SubMoudleBaseInfo SubModuleBaseInfo { get; set; }

        public IoData IoData { get; set; }
    }
}
