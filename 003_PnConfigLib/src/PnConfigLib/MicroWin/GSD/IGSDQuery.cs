using GSDMLCtrl.xsd2003_05_26;
using Interpreter.Gsd.GSDMLCtrl;
using PnConfigLib.Gsdml;
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// Common fields of the submodule descriptions. Every value, numbers included, is stored as a
    /// string.
    /// </summary>
    public class MWSubmoduleItemBase
    {
        /// <summary>
        /// 子模块ID
        /// </summary>
        public string GsdId { get; set; }        /// <summary>
        /// 子模块ID
        /// </summary>
        public string SubModuleID { get; set; }
        /// <summary>
        /// 子模块槽号
        /// </summary>
        public string SubSlotNumber { get; set; }
        /// <summary>
        /// 子模块标识号
        /// </summary>
        public string SubmoduleIdentNumber { get; set; }
        /// <summary>
        /// 子模块名称
        /// </summary>
        public string SubModuleName { get; set; }
    }

    public class MWVirtualSubmodule: MWSubmoduleItemBase
    {


        /// <summary>
        /// 输入大小
        /// </summary>
        public string ISize { get; set; }

        /// <summary>
        /// 输出大小
        /// </summary>
        public string QSize { get; set; }

        /// <summary>
        /// 订货号
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// 固件版本
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// 输入输出类型
        /// </summary>
        public string IOType { get; set; }
        /// <summary>
        /// 等时参数配置
        /// </summary>
        public string IsochroneModeReleated { get; set; }

    }

    /// <summary>
    /// 主模块接口子模块
    /// </summary>
    public class MWInterfaceSubmoduleItem : MWSubmoduleItemBase
    {

        /// <summary>
        /// 发送时钟相关
        /// </summary>
        public string SendClockRelated { get; set; }
        /// <summary>
        /// 不允许参数化
        /// </summary>
        public string ParameterizationDisallowed { get; set; }
    }

    /// <summary>
    /// 主模块端口子模块
    /// </summary>
    public class MWPortSubmoduleItem : MWSubmoduleItemBase
    {
    }
    /// <summary>
    /// 内置子模块数据
    /// </summary>
    public class MWBuildinSubmodule : MWSubmoduleItemBase
    {

        /// <summary>
        /// 输入大小
        /// </summary>
        public string ISize { get; set; }

        /// <summary>
        /// 输出大小
        /// </summary>
        public string QSize { get; set; }

        /// <summary>
        /// 订货号
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// 固件
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// 输入输出类型
        /// </summary>
        public string IOType { get; set; }

        /// <summary>
        /// 固定
        /// </summary>
        public string Isfixed { get; set; }

        /// <summary>
        /// 默认使用
        /// </summary>
        public string IsDefaultUsed { get; set; }
        /// <summary>
        /// 等时参数配置
        /// </summary>
        public string IsochroneModeReleated { get; set; }
    }

    /// <summary>
    /// 系统定义子模块数据
    /// </summary>
    public class MWSystemDefinedSubmodule
    {
        /// <summary>
        /// A single interface submodule, plus a list of port submodules that may be null, since it
        /// is never initialised.
        /// </summary>
        public MWInterfaceSubmoduleItem InterfaceSubmoduleItem { get; set; }
        public List<MWPortSubmoduleItem> PortSubmoduleItems { get; set; }
           
    }
    /// <summary>
    /// GSD文件解析数据结构体(保留)
    /// </summary>
    public class MWHeadModuleData
    {
        /// <summary>
        /// GSD ID
        /// </summary>
        public string GsdId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 插槽号
        /// </summary>
        public string SlotNumber { get; set; }

        /// <summary>
        /// 订货号
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// 固件版本
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// 物理插槽
        /// </summary>
        public string PhysicalSlots { get; set; }

        /// <summary>
        /// 子插槽
        /// </summary>
        public string Subslots { get; set; }

        /// <summary>
        /// 固定在插槽
        /// </summary>
        public string FixedInSlots { get; set; }


        /// <summary>
        /// 子插槽集合
        /// </summary>
        public List<MWVirtualSubmodule> VirtualSubmoduleList { get; set; }

        /// <summary>
        /// 系统定义子模块集合
        /// </summary>
        public List<MWSystemDefinedSubmodule> SystemDefinedSubmoduleList { get; set; }

        /// <summary>
        /// 内置子模块集合
        /// </summary>
        public List<MWBuildinSubmodule> BuildinSubmoduleList { get; set; }


    }
}
