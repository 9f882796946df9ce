namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// 子模块基本信息
    /// </summary>
    public class SubMoudleBaseInfo
    {
        /// <summary>
        /// 子模块派生子槽号
        /// </summary>
        public uint FixedInsubSlot { get; set; }
        /// <summary>
        /// 子模块识别号
        /// </summary>
        public uint SubModuleIdentNumber { get; set; }
        /// <summary>
        /// 子模块ID，用于PcL中的BL指定子模块
        /// </summary>
        public string SubModuleID { get; set; }
        /// <summary>
        /// 子模块名称
        /// </summary>
        public string SubMoudleName { get; set; }
        /// <summary>
        /// 子模块货号
        /// </summary>
        public string OrderNumber { get; set; }
        /// <summary>
        /// 子模块固件版本
        /// </summary>
        public string FirmwareVersion { get; set; }
    }
}
