namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// 模块虚拟子槽信息
    /// </summary>
    public class ModuleVirSubslotInfo
    {
        /// <summary>
        /// 虚拟子槽是否存在
        /// </summary>
        public bool isExist { get; set; }

        /// <summary>
        /// 虚拟子槽
        /// </summary>
        public uint virSubslot { get; set; }
        /// <summary>
        /// 虚拟API
        /// </summary>
        public uint virAPI { get; set; }
    }
}
