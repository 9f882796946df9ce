/*
 * Holds the numeric identifiers the compiler nodes use: attribute ids for variables, class ids for
 * tree nodes and key kinds, plus a few names and constants.
 */
using System.ComponentModel;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class CompilerConstants
    {
        /// <summary>
        /// Numbers are written as AID elements; names or descriptions become Variable Name
        /// attributes.
        /// </summary>
        public enum AttributeId
        {
            ModuleProxy = 0x02,
            DeactivatedConfig = 0x04,
            IOmapping = 0x05,
            Ibase = 0x06,
            Ilength = 0x07,
            Qbase = 0x08,
            Qlength = 0x09,
            LADDR = 0x0a,
            DataRecordsConf = 0x0b,
            NetworkParamConfig = 0x0c,
            IODevParamConfig = 0x0d,
            DataRecordsTransferSequence = 0x0e,
            IOsysParamConfig = 0x0f,
            Link = 0x10,
            /// <summary>
            /// The description makes this variable's Name "DataRecordsConf", the same as
            /// DataRecordsConf, while its AID stays 17.
            /// </summary>
            [Description("DataRecordsConf")] DataRecordsConfCpu = 0x11
        }

        /// <summary>
        /// Each tree node sets one of these as its ClassRID, e.g. IODeviceInterfaceSubmodule uses
        /// Submodule.
        /// </summary>
        public enum ClassRid
        {
            HwConfiguration = 0x01,
            CentralDevice = 0x02,
            ControllerInterface = 0x03,
            ControllerPort = 0x04,
            IOSystem = 0x05,
            IODevice = 0x06,
            ModuleLean = 0x07,
            ModuleProxy = 0x08,
            Submodule = 0x09,
            IOSubmodule = 0x0a,
            NetworkParameters = 0x0b
        }

        /// <summary>
        /// Passed to CompileUtility.GetKey to choose which number a node's Key variable holds.
        /// </summary>
        public enum Keys
        {
            SlotNumber = 0x01,
            SubslotNumber = 0x02,
            StationNumber = 0x03,
            ModuleProxy = 0xFFF0
        }

        internal const uint AsRuntimeIdOffsetHwObject = 0x88E10000;
        /// <summary>
        /// Name given to the root HwConfiguration node.
        /// </summary>
        internal const string HwConfigurationName = "HWConfiguration";
        internal const uint PDPortDataAdjustIndex = 0x802F;
        internal const uint PDPortDataCheckIndex = 0x802B;
        internal const string SubModuleName = "(Sub)Module";
    }
}
