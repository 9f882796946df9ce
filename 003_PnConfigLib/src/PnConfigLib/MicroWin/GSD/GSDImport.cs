using Interpreter.Gsd.GSDMLCtrl;
using PnConfigLib.Consistency;
using PnConfigLib.GSDImport;
using System.Collections.Generic;



namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// GSD导入结果结构体
    /// </summary>
    public struct GsdImportResult
    {
        /// <summary>
        /// GSD文件名称
        /// </summary>
        public string GsdName { get; set; }
        /// <summary>
        /// GSD文件绝对地址
        /// </summary>
        public string GsdPath { get; set; }
        /// <summary>
        /// 安装是否成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// GSD验证是否成功
        /// </summary>
        public bool IsValid { get; set; }
        /// <summary>
        /// 安装异常错误列表
        /// </summary>
        public List<string> ErrorMessages { get; set; }

    }

    /// <summary>
    /// GSD删除结果结构体
    /// </summary>
    public struct GsdRemoveResult
    {
        /// <summary>
        /// GSD文件名称
        /// </summary>
        public string GsdName { get; set; }
        /// <summary>
        /// GSD文件绝对地址
        /// </summary>
        public string GsdPath { get; set; }
        /// <summary>
        /// 安装是否成功
        /// </summary>
        public bool IsSuccess { get; set; }
        /// <summary>
        /// 安装异常错误列表
        /// </summary>
        public List<string> ErrorMessages { get; set; }
    }

    /// <summary>
    /// GSD校验结果结构体
    /// </summary>
    public struct GsdValidateResult
    {
        /// <summary>
        /// GSD验证成功
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// 安装异常错误列表
        /// </summary>
        public List<string> ErrorMessages { get; set; }
    }

}
