/*
 * String constants for GetIsochronousModeData: its Name, the entry name, the module name and the
 * data model name.
 */
namespace PnConfigLib.HWCNBL.Constants.Methods
{
    internal static class GetIsochronousModeData
    {
        public const string Name = "GetIsochronousModeData";
        public const string IsochronousModeDataBlockEntry = "IsochronousModeDataBlockEntry";
        /// <summary>
        /// The field is called ModuleParameter, but the value is just "Module", the same string as
        /// GetDataRecordsConf.Module.
        /// </summary>
        public const string ModuleParameter = "Module";
        public const string PnIsoDataModel = "PnIsoDataModel";
    }
}
