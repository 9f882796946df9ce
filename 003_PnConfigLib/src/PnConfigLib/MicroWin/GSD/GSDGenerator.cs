/*
 * Plain data holders for GSD query results: NodeBaseInfo carries a device access point's
 * descriptive texts, SlotRelation groups three lists of slot numbers, and SubslotRelationOnModule
 * pairs a module reference with subslot numbers.
 */
using GSDMLCtrl.xsd2003_05_26;
using Interpreter.Gsd.GSDMLCtrl;
using PnConfigLib.Consistency;
using PnConfigLib.GSDImport;
using PnConfigLib.Gsdml;
using System.Collections.Generic;


namespace PnConfigLib.MicroWin.GSD
{
    /// <summary>
    /// Implements IGsdNamedNode; every member is a settable string with no checks, so any field not
    /// assigned stays null.
    /// </summary>
    public class NodeBaseInfo: IGsdNamedNode
    {
        /// <summary>
        /// 主机ID
        /// </summary>
        public string GsdId { get; set; }
        /// <summary>
        /// 种类
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// 子类
        /// </summary>
        public string SubCategory { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 软件版本
        /// </summary>
        public string SoftwareRelease { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        public string GsdName { get; set; }
    }

    /// <summary>
    /// Each list starts empty rather than null, so callers can add slot numbers without creating
    /// the list first.
    /// </summary>
    public class SlotRelation
    {
        /// <summary>
        /// 可允许插入的槽
        /// </summary>
        public List<uint> AllowedInSlots { get; set; } = new List<uint>();
        /// <summary>
        /// 固定插入的槽
        /// </summary>
        public List<uint> FixedInSlots { get; set; } = new List<uint>();
        /// <summary>
        /// 占用的槽
        /// </summary>
        public List<uint> UsedInSlots { get; set; } = new List<uint>();
    }

    public class SubslotRelationOnModule
    {
        public string ModuleRefId { get; set; }

        /// <summary>
        /// Unlike the lists in SlotRelation, this one has no initializer and is null until
        /// assigned.
        /// </summary>
        public List<uint> Subslots { get; set; }
    }


}
