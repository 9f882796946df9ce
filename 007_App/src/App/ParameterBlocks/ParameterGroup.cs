/*
 * Splits parameters into read requests that fit a size limit, and decodes the replies.
 * SplitIntoGroups sorts the parameters and packs them into instances of this class, keeping both
 * the request estimate and the response estimate within maxSize. Each group builds its payload
 * through OmsBufferAdapter. ParsePayload walks the reply one run at a time, where a run is a
 * stretch of parameters with the same number and consecutive indices, as found by
 * GroupContiguousRuns. SplitIntoGroups uses the same run rule, and a reply must hold one block per
 * run, in order. Any malformed reply becomes ErrorResult for the whole group.
 */
using System.Collections.Generic;
using System.Linq;

using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
internal class ParameterGroup : MessageCodec<IEnumerable<IParameterAccess>>
{
    private readonly ushort head;
    /// <summary>
    /// Stored in the sorted order from SplitIntoGroups, the only caller of the private constructor.
    /// ParsePayload rebuilds the runs from this order.
    /// </summary>
    private readonly IEnumerable<IParameter> chunkParameters;

    protected override byte GetProtocolVersion()
    {
        return 1;
    }

    internal IEnumerable<IParameter> Parameters()
    {
        return this.chunkParameters;
    }

    protected override byte GetChannelFlags()
    {
        return 48;
    }

    private ParameterGroup(ushort head, IEnumerable<IParameter> chunk_param)
    {
        this.chunkParameters = chunk_param;
        this.head = head;
    }

    internal static List<MessageCodec<IEnumerable<IParameterAccess>>> SplitIntoGroups(
        ushort head,
        IEnumerable<IParameter> param2create,
        ushort maxSize,
        ushort offset)
    {
        // Sorting by number and then index puts consecutive indices of one parameter next to each
        // other, so they can share a run.
        IEnumerable<IParameter> sorted = from p in param2create
                                         orderby p.ParameterNumber, p.ParameterIndex
                                         select p;
        List<MessageCodec<IEnumerable<IParameterAccess>>> groups = new List<MessageCodec<IEnumerable<IParameterAccess>>>();
        List<IParameter> current = null;
        IParameter previous = null;
        // Running byte estimates for the current group. The first group's request also counts the
        // caller's offset; later groups start from a plain 12.
        ushort requestSize = (ushort)(12 + offset);
        ushort responseSize = 12;
        foreach (IParameter parameter in sorted)
        {
            // A parameter continues the run when it has the previous parameter's number and an
            // index exactly one higher. A repeated index starts a new run. A continuing parameter
            // adds only its data length to the response and nothing to the request.
            bool continuesRun = false;
            ushort parameterNumber = parameter.ParameterNumber;
            int? previousNumber = previous?.ParameterNumber;
            if (parameterNumber == previousNumber.GetValueOrDefault() && previousNumber != null)
            {
                int parameterIndex = parameter.ParameterIndex;
                int? previousIndex = previous?.ParameterIndex;
                int? indexDelta = parameterIndex - previousIndex;
                if (indexDelta.GetValueOrDefault() == 1 && indexDelta != null)
                {
                    responseSize += GetDataLength(parameter.AcxType);
                    continuesRun = true;
                }
            }
            if (!continuesRun)
            {
                // A new run starts on an even byte, matching the pad byte ParsePayload skips after
                // each run. It then costs 8 request bytes, plus 4 response header bytes and its
                // data.
                if (responseSize % 2 != 0)
                {
                    responseSize++;
                }
                requestSize += 8;
                responseSize += 4;
                responseSize += GetDataLength(parameter.AcxType);
            }
            // The first parameter always opens a group. After that, a group is closed as soon as
            // either estimate exceeds maxSize, and the current parameter moves to a new group even
            // if it is in the middle of a run.
            if (current == null || requestSize > maxSize || responseSize > maxSize)
            {
                if (current != null)
                {
                    // Example with offset 0, maxSize 40 and 4-byte types: (5,0), (5,1) and (5,2)
                    // bring the request to 20 and the response to 28. Adding (6,0) brings them to
                    // 28 and 36. A further (7,0) takes the response to 44, which opens a second
                    // group.
                    groups.Add(new ParameterGroup(head, current));
                }
                current = new List<IParameter>
                {
                    parameter
                };
                // Sizes restart for a group that holds only this parameter. Example: with a 4-byte
                // type, responseSize becomes 12 + 4 + 4 = 20.
                requestSize = (ushort)((groups.Count == 0 ? 12 + offset : 12) + 8);
                // No size check follows this reset, so a single parameter larger than maxSize
                // still gets a group of its own.
                responseSize = 12 + 4;
                responseSize += GetDataLength(parameter.AcxType);
            }
            else
            {
                current.Add(parameter);
            }
            previous = parameter;
        }
        // Empty input leaves current null, and the method returns an empty list.
        if (current != null)
        {
            groups.Add(new ParameterGroup(head, current));
        }
        return groups;
    }

    /// <summary>
    /// Each parameter gets the value 0 and the given error, in stored order.
    /// </summary>
    internal override IEnumerable<IParameterAccess> ErrorResult(OnlineError serviceError)
    {
        List<IParameterAccess> results = new List<IParameterAccess>();
        foreach (IParameter parameter in this.Parameters())
        {
            results.Add(IParameterAccess.NewInstance(parameter, 0, serviceError));
        }
        return results;
    }

    protected override byte[] BuildPayload()
    {
        return OmsBufferAdapter.GetParameterReadServiceBlock(this.head, this.Parameters());
    }

    protected override bool IsAcceptedStatus(byte serviceCode)
    {
        // Only service code 2 is accepted.
        return 2 == serviceCode;
    }

    protected override IEnumerable<IParameterAccess> ParsePayload(byte[] messageData, int offset)
    {
        ushort responseId;
        if (!this.TryReadField<ushort>(messageData, ref offset, out responseId))
        {
            return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
        }
        // Only response ids 1 and 61441 are decoded. Any other id fails the whole group.
        switch (responseId)
        {
            case 1:
            case 61441:
                {
                    // Runs are rebuilt from the stored parameters so each block in the reply can
                    // be matched to its run. The reply's run count must equal the number of runs.
                    List<List<IParameter>> runs = GroupContiguousRuns(this.Parameters()).ToList();
                    List<IParameterAccess> results = new List<IParameterAccess>();
                    if (!this.TryReadField<ushort>(messageData, ref offset, out var runCount))
                    {
                        return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    }
                    if (runCount != runs.Count)
                    {
                        return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    }
                    foreach (List<IParameter> run in runs)
                    {
                        if (!this.TryReadField<ushort>(messageData, ref offset, out var wireType))
                        {
                            return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                        }
                        // A type of 65535 marks an error block. Two bytes are skipped, a code word
                        // and a detail word are read, and every parameter in the run gets
                        // FromDriveError of that code with the value 0. Parsing then goes on with
                        // the next run.
                        if (wireType == 65535)
                        {
                            offset += 2;
                            if (!this.TryReadField<ushort>(messageData, ref offset, out var driveErrorCode))
                            {
                                return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                            }
                            if (!this.TryReadField<ushort>(messageData, ref offset, out var driveErrorDetail))
                            {
                                return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                            }
                            OnlineError serviceError = OnlineError.FromDriveError(driveErrorCode);
                            foreach (IParameter parameter in run)
                            {
                                results.Add(IParameterAccess.NewInstance(parameter, 0, serviceError));
                            }
                            continue;
                        }
                        // Otherwise the block carries a value count that must equal the run
                        // length, followed by one value per parameter, which TryReadTyped decodes
                        // for this wire type.
                        if (!this.TryReadField<ushort>(messageData, ref offset, out var valueCount))
                        {
                            return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                        }
                        if (valueCount != run.Count)
                        {
                            return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                        }
                        foreach (IParameter parameter in run)
                        {
                            if (!TryReadTyped(wireType, ref offset, messageData, out var value))
                            {
                                return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                            }
                            // A parameter with AcxType 0 takes its type from the reply. A
                            // parameter that already has a type must match the wire type. On a
                            // mismatch only that parameter gets an internal error, and because its
                            // value was already read, parsing stays in step.
                            if (parameter.AcxType == 0)
                            {
                                parameter.AcxType = FromWireTypeCode(wireType);
                                results.Add(IParameterAccess.NewInstance(parameter, value));
                            }
                            else if (wireType == GetWireTypeCode(parameter.AcxType))
                            {
                                results.Add(IParameterAccess.NewInstance(parameter, value));
                            }
                            else
                            {
                                results.Add(IParameterAccess.NewInstance(parameter, 0, OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER)));
                            }
                        }
                        // Blocks start at even offsets, so an odd offset after a run skips one pad
                        // byte, matching the padding counted in SplitIntoGroups.
                        if (offset % 2 != 0)
                        {
                            offset++;
                        }
                    }
                    // Leftover bytes after the last run throw away the results gathered so far and
                    // fail the whole group.
                    if (messageData.Length > offset)
                    {
                        return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
                    }
                    return results;
                }
            default:
                return this.ErrorResult(OnlineError.FromInternalError(eInternalErrorType.E_ILLEGAL_ASSIGNMENT_IN_RESPONSE_BUFFER));
        }
    }

    /// <summary>
    /// Yields each run as its own list in input order, using the same rule as SplitIntoGroups. For
    /// example, (5,0), (5,1), (5,3), (6,4) gives [(5,0),(5,1)], [(5,3)] and [(6,4)].
    /// </summary>
    internal static IEnumerable<List<IParameter>> GroupContiguousRuns(IEnumerable<IParameter> present)
    {
        IParameter prevPara = null;
        List<IParameter> paras = new List<IParameter>();
        foreach (IParameter param in present)
        {
            bool continuesRun = false;
            ushort num = param.ParameterNumber;
            int? previousNumber = prevPara?.ParameterNumber;
            if (num == previousNumber.GetValueOrDefault() && previousNumber != null)
            {
                int parameterIndex = param.ParameterIndex;
                int? previousIndex = prevPara?.ParameterIndex;
                int? indexDelta = parameterIndex - previousIndex;
                if (indexDelta.GetValueOrDefault() == 1 && indexDelta != null)
                {
                    paras.Add(param);
                    continuesRun = true;
                }
            }
            if (!continuesRun)
            {
                if (paras.Any())
                {
                    yield return paras;
                    // A fresh list after each yield keeps runs already handed out from changing.
                    paras = new List<IParameter>();
                }
                paras.Add(param);
            }
            prevPara = param;
        }
        // The last run is always yielded, so empty input gives one empty list.
        yield return paras;
    }
}
}
