namespace Siemens.ES.OmsPlus
{
    public enum eOnlineErrorType
    {
        OK = 0,
        NO_ERROR = OK,
        E_CONNECTIOIN_ERROR,
        E_CONNECTION_LEGITIMIZATION_FAILED,
        E_ONLINE_AUTHENTICATION_PASSWORD_EMPTY,
        E_INTERNAL_ERROR,
        E_SX3_ERROR,
        E_DRIVE_ERROR,
        W_OMS_WARNING,
    }

    public enum eInternalErrorType
    {
        None = 0,
        E_NO_CONNECTION,
        E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER,
    }

    /// <summary>OK is the default value: CCICmdResult succeeds only with OK.</summary>
    public enum eCCIErrorType
    {
        OK = 0,
        None,
        E_CONNECTION_ERROR,
        E_JOBCANCELED_ERROR,
        E_COMMANDWRITE_ERROR,
        E_COMMANDRESPONSE_ERROR,
        AccessForbidden,
    }

    /// <summary>
    /// One byte, as sParameter lays it out. Both spellings the callers use name the same values;
    /// 0 means the type is unknown and is taken from the drive's answer.
    /// </summary>
    public enum eAcxDataType : byte
    {
        NONE = 0,
        eVoid = NONE,
        BOOLEAN,
        eBoolean = BOOLEAN,
        INTEGER8,
        eInteger8 = INTEGER8,
        INTEGER16,
        eInteger16 = INTEGER16,
        INTEGER32,
        eInteger32 = INTEGER32,
        UNSIGNED8,
        eUnsigned8 = UNSIGNED8,
        UNSIGNED16,
        eUnsigned16 = UNSIGNED16,
        UNSIGNED32,
        eUnsigned32 = UNSIGNED32,
        FLOAT,
        eFloatingPoint32 = FLOAT,
        DOUBLE,
        eFloatingPoint64 = DOUBLE,
        eVisibleString,
    }

    public enum eBackupMode
    {
        ES_FULL_UPLOAD,
    }

    public enum eRestoreMode
    {
        ES_FULL_DOWNLOAD,
    }

    public enum eTraceType
    {
        TraceTypeAny,
    }

    /// <summary>
    /// Both vocabularies the callers use. 4 is a finished recording: the trace job waits for it.
    /// </summary>
    public enum eTraceStatus
    {
        TRACE_OFF_CONF_UNDEFINED = 0,
        InTrace = 3,
        TRACE_FINISHED = 4,
        CompletedTePa = TRACE_FINISHED,
    }

    public enum eFKGStatus
    {
        FG_UNDEFINED = -1,
        FG_OFF = 0,
    }
}
