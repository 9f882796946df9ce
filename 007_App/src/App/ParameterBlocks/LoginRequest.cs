/*
 * Supplies MessageCodec with protocol version 1 and channel flags 32, a login payload of user
 * name, password and access code, and a parser that maps the reply's status word to an
 * OnlineError. The password and access code stay in SecureString fields until BuildPayload passes
 * them to EncodeSecureString.
 */
using System;
using System.Security;
using System.Text;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    internal class LoginRequest : MessageCodec<OnlineError>
    {
        private readonly string _userName;
        private readonly SecureString _password;
        private readonly SecureString _accessCode;

        protected override byte GetProtocolVersion()
        {
            return 1;
        }

        protected override byte GetChannelFlags()
        {
            return 32;
        }

        internal LoginRequest(string userName, SecureString password, SecureString accessCode)
        {
            _userName = userName;
            _password = password;
            _accessCode = accessCode;
        }

        /// <summary>
        /// The error comes back unchanged, so every failure reaches the caller as the OnlineError
        /// that ParsePayload built.
        /// </summary>
        internal override OnlineError ErrorResult(OnlineError error)
        {
            return error;
        }

        protected override byte[] BuildPayload()
        {
            // The header is the 16-bit words 4 and 3 in the platform's byte order, and each of the
            // three fields follows as a 16-bit byte count and then its bytes. A 5-byte name, an
            // 8-byte password and a 6-byte code give 4 + 3 × 2 + 19 = 29 bytes.
            byte[] payload = BitConverter.GetBytes((ushort)4);
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)3));
            // The length is the byte count of the encoded data.
            byte[] userNameBytes = Encoding.UTF8.GetBytes(_userName);
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)userNameBytes.Length));
            AppendBytes(ref payload, userNameBytes);
            // The length word holds the encoded byte count that EncodeSecureString returns, not
            // the secret's character count.
            byte[] passwordBytes = EncodeSecureString(_password);
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)passwordBytes.Length));
            AppendBytes(ref payload, passwordBytes);
            byte[] accessCodeBytes = EncodeSecureString(_accessCode);
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)accessCodeBytes.Length));
            AppendBytes(ref payload, accessCodeBytes);
            return payload;
        }

        protected override bool IsAcceptedStatus(byte status)
        {
            return 2 == status;
        }

        /// <summary>
        /// Only the first status word is inspected. A truncated buffer yields an internal error,
        /// status 4 is the only success, and any other status becomes a device error with code
        /// 65535.
        /// </summary>
        protected override OnlineError ParsePayload(byte[] response, int offset)
        {
            ushort status;
            if (!TryReadField<ushort>(response, ref offset, out status))
            {
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            }
            if (status == 4)
            {
                return new OnlineError(true);
            }
            // Status 61444 skips the two bytes after the status word and returns the 16-bit value
            // there as the device error code. A buffer that ends too early gives the internal
            // error instead.
            if (status == 61444)
            {
                offset += 2;
                ushort errorCode;
                if (!TryReadField<ushort>(response, ref offset, out errorCode))
                {
                    return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                }
                return OnlineError.FromSX3ErrorResult(errorCode);
            }
            // Only statuses other than 4 and 61444 reach this point and become error code 65535.
            return OnlineError.FromSX3ErrorResult(65535);
        }
    }
}
