using PnConfigLib.Consistency;
using PnConfigLib.PnProjectManager;

namespace PnConfigLib.MicroWin.MWPNProject
{
    /// <summary>
    /// TiTp计算返回结果
    /// </summary>
    public class MicroWinPnTiToResult
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public PNConfigLibReturnCode ReturnCode { get; set; } = PNConfigLibReturnCode.Failure;
        /// <summary>
        /// 返回值
        /// </summary>
        public PNTiToValue TiToResult;
    }
}
