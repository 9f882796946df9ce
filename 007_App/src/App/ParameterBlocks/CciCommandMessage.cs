/*
 * Encodes a command request and decodes its reply into a CCICmdResult. The request carries a
 * command code, an address, the runner's sequence and depth bytes and a list of 32-bit arguments.
 * MessageCodec wraps BuildPayload in its header and passes the reply's remaining bytes to
 * ParsePayload. The reply must echo the same command, address, sequence and depth, so the
 * CommandRunner's sequence and depth must stay unchanged between building a request and parsing
 * its reply.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Siemens.ES.OmsPlus;
using Reporting;

namespace App.ParameterBlocks
{
    internal class CciCommandMessage : MessageCodec<CCICmdResult>
    {
        /// <summary>
        /// The copy made by WithResponseFlag gets this same runner, so both messages build and
        /// check against one sequence and depth.
        /// </summary>
        private readonly CommandRunner runner;
        private readonly ushort command;
        private readonly uint address;
        /// <summary>
        /// May be null; BuildPayload then sends an argument length of 0 and no argument bytes.
        /// </summary>
        private readonly List<uint> arguments;
        /// <summary>
        /// Optional; when set, it receives the progress byte of every reply that parses that far.
        /// </summary>
        private readonly MonotonicProgress progress;

        protected override byte GetProtocolVersion()
        {
            return 1;
        }
        protected override byte GetChannelFlags()
        {
            return 0x40;
        }
        internal CciCommandMessage(CommandRunner runner, ushort command, uint address, List<uint> arguments, MonotonicProgress progress = null)
        {
            this.runner = runner;
            this.command = command;
            this.address = address;
            this.arguments = arguments;
            this.progress = progress;
        }
        internal override CCICmdResult ErrorResult(OnlineError error)
        {
            return new CCICmdResult(eCCIErrorType.E_COMMANDWRITE_ERROR, error);
        }
        internal CciCommandMessage WithResponseFlag()
        {
            // The new message uses command 0x8000, so its reply must echo 0x8000 rather than this
            // message's command.
            return new CciCommandMessage(runner, 0x80_00, address, null, progress);
        }
        protected override byte[] BuildPayload()
        {
            // Fixed part: command at 0–1, address at 2–5, sequence at 6, depth at 7 and argument
            // byte count at 8–9, all in BitConverter's machine byte order.
            byte[] payload = new byte[10];
            BitConverter.GetBytes(command).CopyTo(payload, 0);
            BitConverter.GetBytes(address).CopyTo(payload, 2);
            payload[6] = runner.Sequence();
            payload[7] = runner.Depth();
            // Each argument becomes four bytes. Two arguments give 8 argument bytes, a length
            // field of 8 and an 18-byte payload.
            var argumentBytes = arguments?.SelectMany(BitConverter.GetBytes)?.ToArray() ?? Array.Empty<byte>();
            BitConverter.GetBytes((ushort)argumentBytes.Length).CopyTo(payload, 8);
            AppendBytes(ref payload, argumentBytes);
            return payload;
        }

        protected override bool IsAcceptedStatus(byte status) => status == 2 || status == 4;
        protected override CCICmdResult ParsePayload(byte[] response, int offset)
        {
            if (!TryReadField(response, ref offset, out ushort responseCommand))
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (responseCommand != command)
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (!TryReadField(response, ref offset, out uint responseAddress))
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (responseAddress != address)
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (!TryReadField(response, ref offset, out byte resultKind))
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (!TryReadField(response, ref offset, out byte progressValue))
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            // Progress is reported before the sequence, depth and data are checked, so a reply
            // rejected later still moves the progress.
            progress?.Update(progressValue);
            if (!TryReadField(response, ref offset, out byte sequence))
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            // Only command 0x1000, sent while the runner's sequence is still 0, lets the reply set
            // the sequence; every other reply must repeat the current value.
            if (command == 0x10_00 && runner.Sequence() == 0)
                runner.SetSequence(sequence);
            else if (sequence != runner.Sequence())
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (!TryReadField(response, ref offset, out byte depth))
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (depth != runner.Depth())
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (!TryReadField(response, ref offset, out ushort dataLength))
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            if (dataLength % 4 != 0)
            { // fill-up assumptions
                // Example: a length of 6 gets two zero bytes appended to this local copy of the
                // buffer and becomes 8, which yields two words.
                AppendBytes(ref response, new byte[4 - (dataLength % 4)]);
                dataLength += (ushort)(4 - (dataLength % 4));
            }
            List<uint> values = new List<uint>();
            for (int index = 0; index < (dataLength / 4); index++)
            {
                // The read result is not checked: if the buffer runs out, each missing word is
                // added as 0.
                TryReadField(response, ref offset, out uint value);
                values.Add(value);
            }
            // Kind 3 is success with the words as data. Kind 2 returns null. Kinds 1 and 0xff need
            // at least one word, and 0xff turns the first word into a drive error. Any other kind
            // is a response error with no data.
            switch (resultKind)
            {
                case 0x3:
                    return new CCICmdResult(eCCIErrorType.OK, values);
                case 0x2:
                    return null;
                case 0x1:
                    if (values.Count < 1)
                        return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    return new CCICmdResult(eCCIErrorType.E_COMMANDRESPONSE_ERROR, values);
                case 0xff:
                    if (values.Count < 1)
                        return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    return new CCICmdResult(eCCIErrorType.E_COMMANDRESPONSE_ERROR, OnlineError.FromDriveError((int)values[0]));
                default:
                    return new CCICmdResult(eCCIErrorType.E_COMMANDRESPONSE_ERROR);
            }
        }
    }
}
