/*
 * Holds a command result: an error type, the response words and an optional write error. Succeeded
 * is true only for eCCIErrorType.OK. Two results are equal when their error types, their write
 * errors and their response words, compared in order, all match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ParameterValues;

namespace Siemens.ES.OmsPlus
{
public sealed class CCICmdResult : IEquatable<CCICmdResult>
{
private readonly eCCIErrorType errorType;
private readonly IEnumerable<uint> responseArguments;
private readonly OnlineError specificCommandWriteError;

public eCCIErrorType ErrorType
{
    get
    {
        return this.errorType;
    }
}

public IEnumerable<uint> ResponseArguments
{
    get
    {
        return this.responseArguments;
    }
}

public OnlineError SpecificCommandWriteError
{
    get
    {
        return this.specificCommandWriteError;
    }
}

public bool Succeeded
{
    get
    {
        return eCCIErrorType.OK == this.ErrorType;
    }
}

private CCICmdResult()
{
    // Starts with an empty argument array, so results built without arguments can still be
    // formatted and compared.
    this.responseArguments = new uint[0];
}

public CCICmdResult(eCCIErrorType cciErrorType, OnlineError onlineError)
    : this()
{
    this.errorType = cciErrorType;
    this.specificCommandWriteError = onlineError;
}

/// <summary>
/// Does not chain to the private constructor. The sequence is stored as given, not copied, and
/// SpecificCommandWriteError keeps its default.
/// </summary>
public CCICmdResult(eCCIErrorType cciErrorType, IEnumerable<uint> responseArguments)
{
    this.errorType = cciErrorType;
    this.responseArguments = responseArguments;
}

public CCICmdResult(eCCIErrorType cciErrorType)
    : this()
{
    this.errorType = cciErrorType;
}

public override string ToString()
{
    // Both the format string and the separator that joins the arguments come from StringTable.
    return string.Format(StringTable.GetString34(), this.ErrorType, this.SpecificCommandWriteError, string.Join(StringTable.GetString35(), this.ResponseArguments));
}

/// <summary>
/// This is an explicit interface method. It compares the write errors with object.Equals and the
/// arguments element by element, in order.
/// </summary>
bool IEquatable<CCICmdResult>.Equals(CCICmdResult cciCmdResult)
{
    if (cciCmdResult == null)
    {
        return false;
    }
    if (ReferenceEquals(cciCmdResult, this))
    {
        return true;
    }
    if (cciCmdResult.ErrorType == this.ErrorType && Equals(cciCmdResult.SpecificCommandWriteError, this.SpecificCommandWriteError))
    {
        return cciCmdResult.ResponseArguments.SequenceEqual(this.ResponseArguments);
    }
    return false;
}
}
}
