namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// 等时实时参数
    /// </summary>
    public class IsochroneParameters
    {
        /// <summary>
        /// 等时基准时间
        /// </summary>
        public uint T_DC_Base { get; set; }
        /// <summary>
        /// 等时周期参考最小基值
        /// </summary>
        public uint T_DC_Min { get; set; }
        /// <summary>
        /// 等锁周期参考最大基值
        /// </summary>
        public uint T_DC_Max { get; set; }

        /// <summary>
        /// 输入输出基准时间
        /// </summary>
        public uint T_IO_Base { get; set; }

        /// <summary>
        /// 输入最小时间 
        /// </summary>
        public uint T_IO_InputMin { get; set; }

        /// <summary>
        /// 输出最小时间
        /// </summary>
        public uint T_IO_OutputMin { get; set; }
        /// <summary>
        /// 是否需要等时模式
        /// </summary>
        public bool IsIsochroneModeRequired { get; set; }
        /// <summary>
        /// 最小周期
        /// </summary>
        public float T_Cycle_MinMs { get; set; }
        /// <summary>
        /// 输入最小
        /// </summary>
        public float T_IO_InputMinMs { get; set; }
        /// <summary>
        /// 输出最小
        /// </summary>
        public float T_IO_OutputMinMs { get; set; }
    }
}
