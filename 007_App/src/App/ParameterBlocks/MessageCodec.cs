/*
 * Provides the framing shared by request/response messages, plus helpers that subclasses use to
 * lay out and read payload fields. BuildRequest writes a 12-byte header, an optional prefix and
 * the subclass payload, and records the tag. ParseResponse checks a reply's header against that
 * tag, the subclass channel flags and its accepted statuses, then hands the rest to ParsePayload.
 * Because the tag is held in the instance, BuildRequest must run before ParseResponse on the same
 * object, and each object tracks one outstanding request. Multi-byte fields go through
 * BitConverter and so use the machine's byte order.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Runtime.InteropServices;
using System.Text;
using Siemens.ES.OmsPlus;
using ParameterValues;

namespace App.ParameterBlocks
{
    internal abstract class MessageCodec<TResult>
    {
        /// <summary>
        /// Layout in both directions: marker 0x33, tag, version or status, flags, four reserved
        /// bytes, then two ushorts. In requests these are the prefix and payload lengths; in
        /// replies bytes 8–9 are skipped and bytes 10–11 hold the status.
        /// </summary>
        private const int HeaderLength = 12;
        /// <summary>
        /// SX3 code reported whenever a header byte does not match.
        /// </summary>
        private const int GeneralError = 65535;
        /// <summary>
        /// Set by BuildRequest and compared with byte 1 of the reply.
        /// </summary>
        private byte requestTag;
        internal TResult ParseResponse(byte[] response)
        {
            // A reply of 12 bytes or more guarantees that the status read at offset 10 succeeds,
            // so that read result is not checked.
            if (response.Length < HeaderLength)
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            int offset = 0;
            if (0x33 != response[offset])
                return ErrorFromCode(GeneralError);
            ++offset;
            if (requestTag != response[offset])
                return ErrorFromCode(GeneralError);
            ++offset;
            // Byte 2 holds the reply status where the request held the protocol version; each
            // subclass decides which values pass.
            if (!IsAcceptedStatus(response[offset]))
                return ErrorFromCode(GeneralError);
            ++offset;
            if (GetChannelFlags() != response[offset])
                return ErrorFromCode(GeneralError);
            ++offset;
            offset += 4; // reserved bytes
            offset += 2;  // data length, omitted
            {
                TryReadField(response, ref offset, out ushort status);
                // A non-zero status word becomes that SX3 code, and the payload is not parsed.
                if (status != 0)
                    return ErrorFromCode(status);
            }
            // Subclass parsing starts at offset 12, right after the header.
            return ParsePayload(response, offset);
        }
        internal TResult ErrorFromCode(int code) => ErrorResult(OnlineError.FromSX3ErrorResult(code));
        internal byte[] BuildRequest(byte[] prefix = null, byte tag = 0)
        {
            // Stored before building so ParseResponse can match the reply; with the default tag,
            // only replies tagged 0 are accepted.
            requestTag = tag;
            byte[] payload = BuildPayload();
            // Bytes 4–7 stay zero. Example: a 3-byte prefix and a 10-byte payload give a 25-byte
            // request, with 3 at offset 8, 10 at offset 10, the prefix at 12 and the payload at
            // 15.
            byte[] request = new byte[HeaderLength + (prefix != null ? prefix.Length : 0) + payload.Length];
            request[0] = 0x33;
            request[1] = tag;
            request[2] = GetProtocolVersion();
            request[3] = GetChannelFlags();
            BitConverter.GetBytes((ushort)(prefix != null ? prefix.Length : 0)).CopyTo(request, 8);
            BitConverter.GetBytes((ushort)payload.Length).CopyTo(request, 10);
            prefix?.CopyTo(request, HeaderLength);
            payload.CopyTo(request, HeaderLength + (prefix != null ? prefix.Length : 0));
            return request;
        }
        protected static void AppendBytes(ref byte[] target, byte[] source)
        {
            // Array.Resize allocates a new array and repoints target at it, so callers must keep
            // using the updated reference. The source is copied to the end.
            Array.Resize(ref target, target.Length + source.Length);
            Array.Copy(source, 0, target, target.Length - source.Length, source.Length);
        }
        /// <summary>
        /// Reads a ushort, byte or uint at offset and moves past it. If too few bytes remain, it
        /// returns false, sets value to 0 and leaves offset unchanged. Any other type argument
        /// throws NotSupportedException.
        /// </summary>
        protected bool TryReadField<TField>(byte[] buffer, ref int offset, out TField value)
            where TField : struct
        {
            if (typeof(TField) == typeof(ushort))
            {
                if (offset + 2 <= buffer.Length)
                {
                    value = (TField)(object)BitConverter.ToUInt16(buffer, offset);
                    offset += 2;
                    return true;
                }
                else
                {
                    value = default;
                    return false;
                }
            }
            else if (typeof(TField) == typeof(byte))
            {
                if (offset + 1 <= buffer.Length)
                {
                    value = (TField)(object)buffer[offset];
                    ++offset;
                    return true;
                }
                else
                {
                    value = default;
                    return false;
                }
            }
            else if (typeof(TField) == typeof(uint))
            {
                if (offset + 4 <= buffer.Length)
                {
                    value = (TField)(object)BitConverter.ToUInt32(buffer, offset);
                    offset += 4;
                    return true;
                }
                else
                {
                    value = default;
                    return false;
                }
            }
            else
                throw new NotSupportedException(string.Format(StringTable.GetString25(), typeof(TField)));
        }
        /// <summary>
        /// The value's size comes from the type code: codes 1–2 read one byte, 3–4 two, 5–7 four
        /// and 8–10 eight, and the value is boxed. A short buffer returns false with a null value
        /// and offset unchanged. An unknown code throws instead of returning false.
        /// </summary>
        protected static bool TryReadTyped(ushort typeCode, ref int offset, byte[] buffer, out object value)
        {
            switch (typeCode)
            {
                case 1: // unsigned8
                    if (offset + 1 <= buffer.Length)
                    {
                        value = buffer[offset];
                        ++offset;
                        return true;
                    }
                    break;
                case 2: // integer8
                    if (offset + 1 <= buffer.Length)
                    {
                        value = (sbyte)buffer[offset];
                        ++offset;
                        return true;
                    }
                    break;
                case 3: // unsigned16
                    if (offset + 2 <= buffer.Length)
                    {
                        value = BitConverter.ToUInt16(buffer, offset);
                        offset += 2;
                        return true;
                    }
                    break;
                case 4: // integer16
                    if (offset + 2 <= buffer.Length)
                    {
                        value = BitConverter.ToInt16(buffer, offset);
                        offset += 2;
                        return true;
                    }
                    break;
                case 5: // unsigned32
                    if (offset + 4 <= buffer.Length)
                    {
                        value = BitConverter.ToUInt32(buffer, offset);
                        offset += 4;
                        return true;
                    }
                    break;
                case 6: // integer32
                    if (offset + 4 <= buffer.Length)
                    {
                        value = BitConverter.ToInt32(buffer, offset);
                        offset += 4;
                        return true;
                    }
                    break;
                case 7: // float
                    if (offset + 4 <= buffer.Length)
                    {
                        value = BitConverter.ToSingle(buffer, offset);
                        offset += 4;
                        return true;
                    }
                    break;
                case 8: // unsigned64
                    if (offset + 8 <= buffer.Length)
                    {
                        value = BitConverter.ToUInt64(buffer, offset);
                        offset += 8;
                        return true;
                    }
                    break;
                case 9: // integer64
                    if (offset + 8 <= buffer.Length)
                    {
                        value = BitConverter.ToInt64(buffer, offset);
                        offset += 8;
                        return true;
                    }
                    break;
                case 10: // double
                    if (offset + 8 <= buffer.Length)
                    {
                        value = BitConverter.ToDouble(buffer, offset);
                        offset += 8;
                        return true;
                    }
                    break;
                default:
                    throw new NotSupportedException(string.Format(StringTable.GetString26(), typeCode));
            }
            value = null;
            return false;
        }
        // Utilities
        protected static byte[] EncodeValue(eAcxDataType type, object value) => type switch
        {
            eAcxDataType.INTEGER8 => BitConverter.GetBytes((short)Convert.ToSByte(value)),
            eAcxDataType.INTEGER16 => BitConverter.GetBytes(Convert.ToInt16(value)),
            eAcxDataType.INTEGER32 => BitConverter.GetBytes(Convert.ToInt32(value)),
            eAcxDataType.UNSIGNED8 => new[] { Convert.ToByte(value) },
            eAcxDataType.UNSIGNED16 => BitConverter.GetBytes(Convert.ToUInt16(value)),
            eAcxDataType.UNSIGNED32 => BitConverter.GetBytes(Convert.ToUInt32(value)),
            eAcxDataType.FLOAT => BitConverter.GetBytes(Convert.ToSingle(value)),
            eAcxDataType.DOUBLE => BitConverter.GetBytes(Convert.ToDouble(value)),
            _ => throw new ArgumentOutOfRangeException(StringTable.GetString27(), type, StringTable.GetString28()),
        };
        /// <summary>
        /// These are wire codes for the eight types that EncodeValue encodes, matching
        /// TryReadTyped's cases; FromWireTypeCode is the inverse. EncodeValue converts through
        /// Convert, which throws OverflowException for out-of-range values, and it writes INTEGER8
        /// as a two-byte short. Codes 8 and 9 are readable by TryReadTyped but have no type here,
        /// and BOOLEAN and NONE throw.
        /// </summary>
        protected static ushort GetWireTypeCode(eAcxDataType type) => type switch
        {
            eAcxDataType.INTEGER8 => 2,
            eAcxDataType.INTEGER16 => 4,
            eAcxDataType.INTEGER32 => 6,
            eAcxDataType.UNSIGNED8 => 1,
            eAcxDataType.UNSIGNED16 => 3,
            eAcxDataType.UNSIGNED32 => 5,
            eAcxDataType.FLOAT => 7,
            eAcxDataType.DOUBLE => 10,
            _ => throw new ArgumentOutOfRangeException(StringTable.GetString27(), type, StringTable.GetString28()),
        };
        protected static eAcxDataType FromWireTypeCode(ushort typeCode) => typeCode switch
        {
            2 => eAcxDataType.INTEGER8,
            4 => eAcxDataType.INTEGER16,
            6 => eAcxDataType.INTEGER32,
            1 => eAcxDataType.UNSIGNED8,
            3 => eAcxDataType.UNSIGNED16,
            5 => eAcxDataType.UNSIGNED32,
            7 => eAcxDataType.FLOAT,
            10 => eAcxDataType.DOUBLE,

            _ => throw new ArgumentOutOfRangeException(StringTable.GetString29(), typeCode, StringTable.GetString30()),
        };
        /// <summary>
        /// Byte size per type. BOOLEAN counts as 1 and NONE as 0, although both wire-code mappings
        /// reject them.
        /// </summary>
        protected static ushort GetDataLength(eAcxDataType type) => type switch
        {
            eAcxDataType.BOOLEAN => 1,
            eAcxDataType.INTEGER8 => 1,
            eAcxDataType.INTEGER16 => 2,
            eAcxDataType.INTEGER32 => 4,
            eAcxDataType.UNSIGNED8 => 1,
            eAcxDataType.UNSIGNED16 => 2,
            eAcxDataType.UNSIGNED32 => 4,
            eAcxDataType.FLOAT => 4,
            eAcxDataType.DOUBLE => 8,
            eAcxDataType.NONE => 0,
            _ => throw new ArgumentOutOfRangeException(StringTable.GetString27(), type, StringTable.GetString28()),
        };
        /// <summary>
        /// Copies the secret into an unmanaged UTF-16 buffer, then turns it into a string and then
        /// into UTF-8 bytes. The finally block zeroes and frees that buffer even if the conversion
        /// throws.
        /// </summary>
        protected static byte[] EncodeSecureString(SecureString value)
        {
            IntPtr pointer = IntPtr.Zero;
            try
            {
                pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Encoding.UTF8.GetBytes(Marshal.PtrToStringUni(pointer));
            }
            finally
            {
                if (pointer != IntPtr.Zero)
                    Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
        /// <summary>
        /// Appends one zero byte when the length is odd, so 5 bytes become 6; even lengths are left
        /// alone.
        /// </summary>
        protected static void PadToEven(ref byte[] data)
        {
            if (data.Length % 2 != 0) AppendBytes(ref data, new byte[] { 0 });
        }

        /// <summary>
        /// Written to request byte 2.
        /// </summary>
        protected abstract byte GetProtocolVersion();
        /// <summary>
        /// Written to request byte 3; ParseResponse requires the same value in reply byte 3.
        /// </summary>
        protected abstract byte GetChannelFlags();

        /// <summary>
        /// Wraps an error in the subclass's result type, and is used for every failure the base
        /// class detects.
        /// </summary>
        internal abstract TResult ErrorResult(OnlineError error);
        protected abstract byte[] BuildPayload();
        protected abstract bool IsAcceptedStatus(byte status);
        /// <summary>
        /// Receives the reply and the offset just past the header.
        /// </summary>
        protected abstract TResult ParsePayload(byte[] response, int offset);
    }
}
