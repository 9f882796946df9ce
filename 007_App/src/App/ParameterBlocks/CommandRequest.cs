/*
 * Supplies MessageCodec with protocol version 1, channel flags 32, a payload that wraps the
 * caller's command bytes, and a parser that maps the reply's status word to an OnlineError.
 */
using System;
using System.Text;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    internal class CommandRequest : MessageCodec<OnlineError>
    {
        private readonly byte[] _command;

        protected override byte GetProtocolVersion()
        {
            return 1;
        }

        protected override byte GetChannelFlags()
        {
            return 32;
        }

        /// <summary>
        /// The array is kept by reference, so changes the caller makes to it before BuildPayload
        /// runs show up in the payload.
        /// </summary>
        internal CommandRequest(byte[] command)
        {
            _command = command;
        }

        internal override OnlineError ErrorResult(OnlineError error)
        {
            return error;
        }

        protected override byte[] BuildPayload()
        {
            // Three 16-bit words in the platform's byte order come before the command bytes: 3, 1,
            // then the command's length, so a 5-byte command gives 6 + 5 = 11 bytes.
            byte[] payload = BitConverter.GetBytes((ushort)3);
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)1));
            // A null command throws NullReferenceException here.
            AppendBytes(ref payload, BitConverter.GetBytes((ushort)_command.Length));
            AppendBytes(ref payload, _command);
            return payload;
        }

        protected override bool IsAcceptedStatus(byte status)
        {
            return 2 == status;
        }

        protected override OnlineError ParsePayload(byte[] response, int offset)
        {
            ushort status;
            if (!TryReadField<ushort>(response, ref offset, out status))
            {
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            }
            switch (status)
            {
                // Status 3 is the only success, 61443 carries a device error code, and any other
                // status becomes error code 65535.
                case 3:
                    return new OnlineError(true);
                case 61443:
                    // The two bytes after the status word are skipped, and the 16-bit value that
                    // follows is the error code.
                    offset += 2;
                    ushort errorCode;
                    if (!TryReadField<ushort>(response, ref offset, out errorCode))
                    {
                        return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    }
                    return OnlineError.FromSX3ErrorResult(errorCode);
                default:
                    return OnlineError.FromSX3ErrorResult(65535);
            }
        }
    }
}
