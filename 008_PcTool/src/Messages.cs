/// <summary>
/// The texts of the communication library: file and folder names of the trace files, names of
/// the drive's data groups and of the telegram configuration's XML, and log and error messages.
/// </summary>
internal static class Messages
{
    // Connection and user management (OmsCommunication)
    internal static string mn() => "";
    internal static string nn() => ", ";
    /// <summary>
    /// The example's device scan passes the same S7ONLINE text as a literal, so change both
    /// together.
    /// </summary>
    internal static string wq() => "S7ONLINE";
    internal static string wr() => "Connect failed, or the drive asks for a login.";
    internal static string ws() => "No user name: user management is off.";
    // The user list comes first and the role list second, as IUmacParser.Parse takes them.
    internal static string wt() => "UMAC_USERS";
    internal static string wu() => "UMAC_ROLES";
    internal static string wv() => "USER_LIST";
    internal static string ww() => "ROLE_LIST";
    internal static string wx() => "User ";
    internal static string wy() => ", role ";
    internal static string wz() => ", privileges: ";
    // XPath of a value in a data group: xa + group + xb + value + xc
    internal static string xa() => "//";
    internal static string xb() => "/";
    internal static string xc() => "";

    // Trace files (TraceService); wo is the environment variable of the folder the trace folder wp is in
    internal static string wo() => "TEMP";
    internal static string wp() => "Trace";
    internal static string ve() => "_unzip";
    internal static string vf() => "config.acx";
    /// <summary>
    /// vg, vh and vn keep their leading dot, so "data" + vh gives "data.xml".
    /// </summary>
    internal static string vg() => ".acx";
    internal static string vh() => ".xml";
    internal static string vi() => "tracedata.zip";
    internal static string vn() => ".tcz";
    internal static string vo() => "tce";
    internal static string vp() => "data.zip";
    internal static string vq() => "tce.zip";
    internal static string vr() => "tce.ini";
    internal static string vs() => "tmp.xml";
    /// <summary>
    /// Passed to string.Format, a text containing {2} needs at least three arguments; with fewer,
    /// FormatException is thrown.
    /// </summary>
    internal static string vj() => "Trace {0}: state {1}, {2} records";
    /// <summary>
    /// Texts that end in ": " keep a space before whatever is appended to them.
    /// </summary>
    internal static string vk() => "TraceGetData failed: ";
    internal static string vl() => "Reset trace {0}: {1}";
    internal static string vm() => "TraceReset failed: ";
    internal static string vt() => "GenTraceConfigZip failed: ";
    internal static string vu() => "TraceSetConfig: ";
    internal static string vv() => "Trace configuration file ";
    internal static string vw() => " not found.";
    internal static string vx() => "Trace {0}: state {1}";
    internal static string vy() => "Reset all traces: {0}";
    internal static string vz() => "Trace configuration {0} set, handle {1}";
    internal static string wa() => "Set trace configuration failed: {0}";
    internal static string wb() => "Trace configuration error {0} at entry {1}";
    internal static string wc() => "TraceSetConfig failed: ";
    internal static string wd() => "TraceSetConfig done.";
    internal static string we() => "{0} traces on the drive";
    internal static string wf() => "Starting trace {0}";
    internal static string wg() => "Start trace {0}: {1}";
    internal static string wh() => "TraceStart failed: ";
    internal static string wi() => "Stop trace {0}: {1}";
    internal static string wj() => "TraceStop failed: ";
    internal static string wk() => "GetTraceStatus";
    /// <summary>
    /// wl has the same text as vj, so change both together to keep the logs alike.
    /// </summary>
    internal static string wl() => "Trace {0}: state {1}, {2} records";
    internal static string wm() => "GetTraceStatus failed: ";
    internal static string wn() => "GetTraceStatus done.";

    // Telegram configuration XML (TelegramConfig)
    internal static string Anybus() => "Anybus";
    internal static string Generate_Header() => "Header";
    internal static string Generate_Version() => "Version";
    internal static string Generate_FormatVersion() => "FormatVersion";
    internal static string Generate_Filetype() => "Filetype";
    internal static string Generate_Timestamp() => "Timestamp";
    internal static string Generate_DOClass() => "DOClass";
    internal static string Generate_PPOVersion() => "PPOVersion";
    internal static string Generate_TelegramConfig() => "TelegramConfig";
    internal static string Generate_Enum() => "Enum";
    internal static string Generate_ValueList() => "ValueList";
    internal static string Generate_NumberOfSlots() => "NumberOfSlots";
    internal static string Generate_ConfigId() => "ConfigId";
    internal static string Generate_CFG() => "CFG";
    internal static string Generate_PPO() => "PPO";
    internal static string Generate_dd_MM_yyyy_hh_mm_ss() => "dd.MM.yyyy hh:mm:ss";
    /// <summary>
    /// These texts equal the TelegramConfig property names the example reads, such as
    /// TLG_MAIN_SIMPLE and TLG_SLOTLEN_REC.
    /// </summary>
    internal static string Generate_TLGMAINSIMPLE() => "TLG_MAIN_SIMPLE";
    internal static string Generate_TLGMAINEXTENDED() => "TLG_MAIN_EXTENDED";
    internal static string Generate_TLGSUPPOFFREC() => "TLG_SUPPOFF_REC";
    internal static string Generate_TLGSUPPOFFTRA() => "TLG_SUPPOFF_TRA";
    internal static string Generate_TLGSUPPONE() => "TLG_SUPP_ONE";
    internal static string Generate_TLGSUPPTWO() => "TLG_SUPP_TWO";
    internal static string Generate_TLGSLOTLENREC() => "TLG_SLOTLEN_REC";
    internal static string Generate_TLGSLOTLENTRA() => "TLG_SLOTLEN_TRA";
    internal static string Generate_TLGADDDATCTRWORD() => "TLG_ADD_DAT_CTR_WORD";
    // the type attribute of a value and its types
    internal static string ValueAttributeName() => "Type";
    internal static string Generate_V1() => "V1";
    internal static string Generate_V2() => "V2";
    internal static string Generate_V3() => "V3";
    internal static string Generate_BaudRate() => "BaudRate";
    internal static string Hex() => "Hex";

    // Address checks (DriveDataAddressStructure); Value is also the telegram XML's value element
    internal static string Value() => "Value";
    internal static string DataType() => "DataType";
    /// <summary>
    /// The trailing spaces let these join. For example, The_Address_of_ + DONumber_ +
    /// _property_is_not_sent_ reads "The address of DONumber, property is not sent."
    /// </summary>
    internal static string The_Address_of_() => "The address of ";
    internal static string DONumber_() => "DONumber, ";
    internal static string ParameterNumber_() => "ParameterNumber, ";
    internal static string Index_() => "Index, ";
    internal static string BitNumber_() => "BitNumber, ";
    internal static string _property_is_not_sent_() => "property is not sent.";
    internal static string Data_Type_of_Parameter_is_not_sent_() => "Data type of parameter is not sent.";
    internal static string The_Value_cannot_be_null_() => "The value cannot be null.";
}
