using System.Collections.Generic;
using System.Linq;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// Parameter write message, on the parameter channel. The payload is u16 service 2, u16
    /// count, then per value: u16 number, u16 index, u16 wire type, u16 byte count and the value
    /// as EncodeValue writes it, padded to even length. The answer is u16 service, u16 count, then
    /// per value u16 0 (written) or 0xFFFF followed by the u16 drive error code.
    /// </summary>
    internal class ParameterWriteGroup : MessageCodec<IEnumerable<IParameterAccess>>
    {
        /// <summary>
        /// Sent first in the payload and expected first in the answer.
        /// </summary>
        internal const ushort WriteService = 2;
        private readonly List<IParameterAccess> accesses;

        internal ParameterWriteGroup(List<IParameterAccess> accesses)
        {
            this.accesses = accesses;
        }

        protected override byte GetProtocolVersion()
        {
            return 1;
        }

        protected override byte GetChannelFlags()
        {
            return 48;
        }

        /// <summary>Cuts the writes into groups whose requests stay within maxSize bytes (one write may stand alone above it).</summary>
        internal static List<ParameterWriteGroup> SplitIntoGroups(IEnumerable<IParameterAccess> writes, int maxSize, int prefixLength)
        {
            List<ParameterWriteGroup> groups = new List<ParameterWriteGroup>();
            List<IParameterAccess> current = new List<IParameterAccess>();
            // 16 bytes of fixed overhead plus the prefix count towards every group.
            int size = 16 + prefixLength;
            foreach (IParameterAccess access in writes)
            {
                // 8 bytes for the four u16 fields, plus the data length rounded by this formula.
                // Example: length 3 counts as 4, length 4 counts as 6.
                int length = 8 + (GetDataLength(access.ParameterDescription.AcxType) + 2) / 2 * 2;
                // The Count check keeps a single write larger than maxSize in a group of its own.
                // Example: maxSize 40, prefix 0, writes of 14: 16+14 is 30, and another 14 would
                // make 44, so the second write starts a new group.
                if (current.Count > 0 && size + length > maxSize)
                {
                    groups.Add(new ParameterWriteGroup(current));
                    current = new List<IParameterAccess>();
                    size = 16 + prefixLength;
                }
                current.Add(access);
                size += length;
            }
            // An empty input gives no groups.
            if (current.Count > 0)
            {
                groups.Add(new ParameterWriteGroup(current));
            }
            return groups;
        }

        internal override IEnumerable<IParameterAccess> ErrorResult(OnlineError error)
        {
            // Every write gets the same error, in the original order.
            return accesses.Select(a => IParameterAccess.NewInstance(a.ParameterDescription, a.ParameterValue, error)).ToList();
        }

        protected override byte[] BuildPayload()
        {
            byte[] payload = System.BitConverter.GetBytes(WriteService);
            // BitConverter writes in the machine's byte order. The count cast keeps only 16 bits.
            AppendBytes(ref payload, System.BitConverter.GetBytes((ushort)accesses.Count));
            foreach (IParameterAccess access in accesses)
            {
                IParameter parameter = access.ParameterDescription;
                byte[] value = EncodeValue(parameter.AcxType, access.ParameterValue);
                AppendBytes(ref payload, System.BitConverter.GetBytes(parameter.ParameterNumber));
                AppendBytes(ref payload, System.BitConverter.GetBytes(parameter.ParameterIndex));
                AppendBytes(ref payload, System.BitConverter.GetBytes(GetWireTypeCode(parameter.AcxType)));
                AppendBytes(ref payload, System.BitConverter.GetBytes((ushort)value.Length));
                AppendBytes(ref payload, value);
                // Pads after each value, so the next value's number starts at an even offset.
                PadToEven(ref payload);
            }
            return payload;
        }

        protected override bool IsAcceptedStatus(byte status)
        {
            // Only status 2 is accepted.
            return 2 == status;
        }

        protected override IEnumerable<IParameterAccess> ParsePayload(byte[] response, int offset)
        {
            // A wrong service, a wrong count or a truncated header makes every write fail with the
            // internal error.
            if (!TryReadField(response, ref offset, out ushort service) || service != WriteService
                || !TryReadField(response, ref offset, out ushort count) || count != accesses.Count)
            {
                return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
            }
            List<IParameterAccess> results = new List<IParameterAccess>();
            foreach (IParameterAccess access in accesses)
            {
                // A truncated answer drops the results already parsed and fails every write.
                if (!TryReadField(response, ref offset, out ushort status))
                {
                    return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                }
                // Any status other than 0xFFFF counts as written, not only 0.
                OnlineError error = new OnlineError(true);
                if (status == 0xFFFF)
                {
                    if (!TryReadField(response, ref offset, out ushort driveError))
                    {
                        return ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    }
                    error = OnlineError.FromDriveError(driveError);
                }
                results.Add(IParameterAccess.NewInstance(access.ParameterDescription, access.ParameterValue, error));
            }
            return results;
        }
    }
}
