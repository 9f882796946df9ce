/*
 * Builds a login request that holds the user name and the password as length-prefixed UTF-8
 * strings, and decodes the reply into a ReadResult. MessageCodec adds the header and checks the
 * reply header before ParsePayload sees the bytes after it. A reply of type 2 yields its data
 * block, paired with either plain success or a warning. A reply of type 0xf002 yields the error
 * code it carries.
 */
using System;
using System.Text;
using System.Security;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    internal class LoginMessage : MessageCodec<ReadResult>
    {
        private readonly string userName;
        private readonly SecureString password;

        protected override byte GetProtocolVersion()
        {
            return 1;
        }
        protected override byte GetChannelFlags()
        {
            return 0x20;
        }
        internal LoginMessage(string userName, SecureString password)
        {
            this.userName = userName;
            this.password = password;
        }
        internal override ReadResult ErrorResult(OnlineError error)
        {
            return new ReadResult(error);
        }
        protected override byte[] BuildPayload()
        {
            // Layout: two ushort fields of 2, then the user-name byte count and bytes, then the
            // password byte count and bytes. On a little-endian machine, user "ab" with an empty
            // password gives 2,0,2,0,2,0,'a','b',0,0.
            byte[] payload = BitConverter.GetBytes((ushort)0x2);
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)0x2));
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)Encoding.UTF8.GetByteCount(userName)));
            AppendBytes(ref payload, Encoding.UTF8.GetBytes(userName));
            byte[] passwordBytes = EncodeSecureString(password);
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)passwordBytes.Length));
            AppendBytes(ref payload, passwordBytes);
            return payload;
        }
        /// <summary>
        /// Only reply status 2 passes here; status 4, which command replies accept, fails with the
        /// general error.
        /// </summary>
        protected override bool IsAcceptedStatus(byte status) => 0x2 == status;
        protected override ReadResult ParsePayload(byte[] response, int offset)
        {
            if (!TryReadField(response, ref offset, out ushort responseType))
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (!TryReadField(response, ref offset, out ushort resultKind))
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            switch (responseType)
            {
                case 0x2: // app response
                    if (!TryReadField(response, ref offset, out ushort dataLength))
                        return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    // Rejects a block longer than the bytes that remain, so the copy below stays
                    // inside the buffer.
                    if (dataLength > response.Length - offset)
                        return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    byte[] data = new byte[dataLength];
                    for (int index = 0; index < dataLength; ++index)
                        data[index] = response[index + offset];
                    offset += dataLength;
                    switch (resultKind)
                    {
                        case 0x1:
                            // Kind 1 pairs the data with a plain success error object.
                            return new ReadResult(data, new OnlineError(true));
                        case 0x2:
                            ushort warning;
                            // The warning follows the data block. If it is absent, the read leaves
                            // warning at 0 and that value is passed on.
                            TryReadField(response, ref offset, out warning);
                            return new ReadResult(data, OnlineError.FromOmsWarningResult(warning));
                        default:
                            return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    }
                case 0xf002: // error response
                    if (!TryReadField(response, ref offset, out ushort errorCode))
                        return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    return new ReadResult(OnlineError.FromSX3ErrorResult(errorCode));
                default:
                    // Unknown reply types map to SX3 code 0xffff, the same value the base class
                    // reports for header mismatches.
                    return new ReadResult(OnlineError.FromSX3ErrorResult(0xffff));
            }
        }
    }
}
