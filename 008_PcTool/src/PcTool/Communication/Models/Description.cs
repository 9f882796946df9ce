/*
 * Plain data models describing one parameter: Description holds its metadata, flags, limits and
 * display settings, and points to a ParameterIdentifier that locates it by number, index and bit,
 * an ExistsInConfig wrapper and a NormInfo. None of these types has logic or validation. Every
 * property is a public auto-property without an initializer, so nested objects, lists,
 * dictionaries and strings start as null, numbers as zero and flags as false until a caller sets
 * them. Readers must null-check nested members before use.
 */
using System.Collections.Generic;

namespace PcTool.Communication.Models
{
    /// <summary>
    /// Nothing keeps related members consistent. HasEnumValues can be true while EnumValueStrings
    /// is null, and Minimum, Maximum and DefaultValue are stored as given, with no check that
    /// Minimum &lt;= DefaultValue &lt;= Maximum.
    /// </summary>
    public class Description
    {
        public bool IsFather { get; set; }

        public bool IsSub { get; set; }

        public ParameterIdentifier ParameterIdentifier { get; set; }

        public bool IsBicoSource { get; set; }

        public bool IsBicoSink { get; set; }

        public int AcxType { get; set; }

        public int DataType { get; set; }

        public int DisplayType { get; set; }

        public int PhysicalUnit { get; set; }

        public int UnitGroup { get; set; }

        public string UnitDescription { get; set; }

        public string EposMode { get; set; }

        public ExistsInConfig ExistsInConfig { get; set; }

        public string ParameterDescription { get; set; }

        public string DialogName { get; set; }

        public int StaticArrayLength { get; set; }

        public bool HasEnumValues { get; set; }

        /// <summary>
        /// Uses the default string comparer, so key lookups are ordinal and case-sensitive. This
        /// property is a plain dictionary, not the EnumValueStrings class declared below.
        /// </summary>
        public Dictionary<string, string> EnumValueStrings { get; set; }

        public int DecimalPlaces { get; set; }

        public double DefaultValue { get; set; }

        public double Maximum { get; set; }

        public double Minimum { get; set; }

        public string Name { get; set; }

        public string ParameterNamePrefix { get; set; }

        public int ArrayLength { get; set; }

        public int DriveAccessLevel { get; set; }

        /// <summary>
        /// Kept apart from DynamicArrayLength, so setting one leaves the other unchanged.
        /// </summary>
        public int DynamicArrayLengthParameterNumber { get; set; }

        public int DynamicArrayLength { get; set; }

        public bool HasSafetyAspects { get; set; }

        /// <summary>
        /// Entries are typed as object, so the list puts no limit on element types and readers must
        /// cast each entry.
        /// </summary>
        public List<object> ReferenceCrcList { get; set; }

        public bool HasValidAccessRights { get; set; }

        public int ReadAccess { get; set; }

        public int ReadWriteAccess { get; set; }

        public int DisplayFilter { get; set; }

        public bool READ_ONLY { get; set; }

        public bool TRACEABLE { get; set; }

        public bool IsIoRelevant { get; set; }

        public bool TIA_MULTIUSER_NOMERGESUPPORT { get; set; }

        public int GR_IBN { get; set; }

        public int GR_DVC { get; set; }

        public bool DISPLAY { get; set; }

        public bool TRC_CON_INPUT { get; set; }

        public bool WRITE_DL { get; set; }

        public bool WRITE_DL_VIA_YDB { get; set; }

        public int BOP_DEC { get; set; }

        public bool NOT_USED5 { get; set; }

        public bool GR_IBN_DRIVE { get; set; }

        public bool EDS_DATASET { get; set; }

        public bool CDS_DATASET { get; set; }

        public bool DDS_DATASET { get; set; }

        public bool MDS_DATASET { get; set; }

        public bool PDS_DATASET { get; set; }

        public bool CON_F_INPUT { get; set; }

        public bool CON_DW_INPUT { get; set; }

        public bool CON_W_INPUT { get; set; }

        public bool BIN_INPUT { get; set; }

        public bool CONNECTABLE_W { get; set; }

        public bool CONNECTABLE_B { get; set; }

        public bool CONNECTABLE_INT_AS_FLOAT { get; set; }

        public bool CONNECTION_FOR_EACH_BIT { get; set; }

        public bool ALLOW_CROSSCONNECTION { get; set; }

        public bool WRITE_ONLY_IBN { get; set; }

        public bool DESC_STRUCTURE { get; set; }

        public bool STRUCTURE { get; set; }

        public bool CONTAIN_COMP_ID { get; set; }

        public bool UNIT_SWITCHER { get; set; }

        public bool ACX_MAKRO_TRIGGER { get; set; }

        public int NORM { get; set; }

        public bool HIDE_SM { get; set; }

        public bool HIDE_ASM { get; set; }

        public bool HIDE_SM_REL { get; set; }

        public bool HIDE_SESM { get; set; }

        public bool HIDE_SRM { get; set; }

        public bool HIDE_BASIC_ADV_APP { get; set; }

        public bool HIDE_BASIC_APP { get; set; }

        public bool HIDE_STANDARD_APP { get; set; }

        public bool HIDE_USA { get; set; }

        public bool HIDE_EUROPE { get; set; }

        public bool HIDE_QUICK_SM { get; set; }

        public bool HIDE_QUICK_ASM { get; set; }

        public bool HIDE_NO_ENCODER { get; set; }

        public bool SAVE { get; set; }

        public bool HAS_MODIFICATION { get; set; }

        public bool IsBitFieldWithoutBits { get; set; }

        public bool IsDynamicArrayHeader { get; set; }

        public NormInfo NormInfo { get; set; }
    }

    /// <summary>
    /// ParameterIndex and BitNumber also default to 0, so only HasIndex and HasBitNumber tell a
    /// real index or bit 0 from one never set.
    /// </summary>
    public class ParameterIdentifier
    {
        public bool IsBit { get; set; }

        public bool IsRuntimeAddress { get; set; }

        public bool IsArrayHeader { get; set; }

        public bool IsBitfieldHeader { get; set; }

        public bool IsHeader { get; set; }

        public bool HasIndex { get; set; }

        public bool HasBitNumber { get; set; }

        public int ParameterNumber { get; set; }

        public int ParameterIndex { get; set; }

        public int BitNumber { get; set; }

        public int Level { get; set; }
    }

    public class ExistsInConfig
    {
        /// <summary>
        /// Stays false unless a caller sets it.
        /// </summary>
        public bool IsDependentOnConfig { get; set; }
    }

    /// <summary>
    /// Wraps a string dictionary whose Values starts as null. Description keeps its enum strings
    /// directly in a Dictionary instead of using this type.
    /// </summary>
    public class EnumValueStrings
    {
        public Dictionary<string, string> Values { get; set; }
    }
}
