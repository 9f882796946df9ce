namespace Siemens.ES.OmsPlus
{
    /// <summary>
    /// The outcome of one online service: its type and, for device and internal errors, the code
    /// that type carries.
    /// </summary>
    public class OnlineError
    {
        public OnlineError(bool succeeded)
            : this(succeeded ? eOnlineErrorType.OK : eOnlineErrorType.E_CONNECTIOIN_ERROR, 0)
        {
        }

        public OnlineError(eOnlineErrorType errorType, long typeSpecificErrorCode)
        {
            ErrorType = errorType;
            TypeSpecificErroCode = typeSpecificErrorCode;
        }

        public eOnlineErrorType ErrorType { get; }

        public long TypeSpecificErroCode { get; }

        /// <summary>A warning from the session service still counts as success.</summary>
        public bool Succeeded => ErrorType == eOnlineErrorType.OK || ErrorType == eOnlineErrorType.W_OMS_WARNING;

        /// <summary>None means there was nothing to do, which is no error.</summary>
        public static OnlineError FromInternalError(eInternalErrorType error)
        {
            return error == eInternalErrorType.None ? new OnlineError(true) : new OnlineError(eOnlineErrorType.E_INTERNAL_ERROR, (long)error);
        }

        public static OnlineError FromSX3ErrorResult(int code) => new OnlineError(eOnlineErrorType.E_SX3_ERROR, code);

        public static OnlineError FromDriveError(int code) => new OnlineError(eOnlineErrorType.E_DRIVE_ERROR, code);

        public static OnlineError FromOmsWarningResult(ushort warning) => new OnlineError(eOnlineErrorType.W_OMS_WARNING, warning);

        public static explicit operator OnlineError(eOnlineErrorType errorType) => new OnlineError(errorType, 0);

        public override string ToString() => ErrorType + "(" + TypeSpecificErroCode + ")";
    }
}
