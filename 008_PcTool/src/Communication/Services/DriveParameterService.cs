/*
 * Exchanges parameter values with the control-unit drive object (Util.DRIVEOBJECT_CU) through the
 * connection's BasicService. Every public method holds one static reader-writer lock, taken as a
 * writer, for the whole device exchange, so parameter access from any instance runs one call at a
 * time. Reads convert the raw value using the data type the drive reports. Writes take their type
 * from the caller's ParamDataTypes via MapDataType. Failures are logged at Debug level and turned
 * into return values: an empty string or a fault code from ReadParam, null from ReadParamArray,
 * and false from the write methods.
 */
using OMSPlus.Enums;
using OMSPlus.Models;
using PcTool.Communication;
using PcTool.Communication.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading;
using ES = Siemens.ES.OmsPlus;

namespace Communication.Services
{
    /// <summary>
    /// Reads and writes drive parameters.
    /// </summary>
    internal class DriveParameterService : IParameterService
    {
        /// <summary>
        /// Shared by all instances and never taken as a reader, so it acts as a simple mutex. It is
        /// a separate object from the lock in CommissioningClient, so parameter calls and telegram
        /// configuration reads can overlap.
        /// </summary>
        private readonly static ReaderWriterLock locker = new ReaderWriterLock();
        private readonly ICommunication _communication;
        private readonly ILogger _logger;
        public DriveParameterService(ICommunication communication, ILogger logger)
        {
            _communication = communication;
            _logger = logger;
        }
        /// <summary>
        /// Translates the caller's declared type into the drive library type used when writing.
        /// Only the signed and unsigned 8-, 16- and 32-bit integers and the 32-bit float are
        /// mapped. Any other ParamDataTypes value falls through to eVoid.
        /// </summary>
        private static ES.eAcxDataType MapDataType(ParamDataTypes type)
        {
            ES.eAcxDataType result = ES.eAcxDataType.eVoid;
            if (ParamDataTypes.Int32 == type)
            {
                result = ES.eAcxDataType.eInteger32;

            }
            else if (ParamDataTypes.UInt32 == type)
            {
                result = ES.eAcxDataType.eUnsigned32;
            }
            else if (ParamDataTypes.Int16 == type)
            {
                result = ES.eAcxDataType.eInteger16;
            }
            else if (ParamDataTypes.UInt16 == type)
            {
                result = ES.eAcxDataType.eUnsigned16;
            }
            else if (ParamDataTypes.Int8 == type)
            {
                result = ES.eAcxDataType.eInteger8;
            }
            else if (ParamDataTypes.UInt8 == type)
            {
                result = ES.eAcxDataType.eUnsigned8;
            }
            else if (ParamDataTypes.Float32 == type)
            {
                result = ES.eAcxDataType.eFloatingPoint32;
            }
            return result;
        }
        /// <summary>
        /// Reads one element, ParameterNumber[Index], or a single bit of it. It passes eVoid
        /// instead of a type and then converts the value using the type in the returned
        /// ParameterDescription. It never returns null: a failure gives string.Empty, except that
        /// parameter 3980 gives -1.
        /// </summary>
        public object ReadParam(DriveDataAddressStructure param)
        {
            object value = null;
            try
            {
                locker.AcquireWriterLock(Timeout.Infinite);
                // ParameterNumber and Index must have values, otherwise .Value throws and the read
                // ends as a failure. When BitNumber is unset, 255 is passed, the same default
                // every method in this file uses.
                var access = _communication.Connection.BasicService.ReadParameter(Util.DRIVEOBJECT_CU,
                    (ushort)param.ParameterNumber.Value,
                    (ushort)param.Index.Value,
                    ES.eAcxDataType.eVoid,
                    param.BitNumber.HasValue ? (byte)param.BitNumber.Value : (byte)255);

                if (access.Succeeded)
                {
                    value = access.Value;
                    _logger.Debug(string.Format("ReadParam: {0}={1}", param.ParameterNumber, access.Value));
                    if (value != null)
                    {
                        // Values are normalized by re-parsing their string form into the CLR type
                        // that matches the reported drive type. For example, an eUnsigned16 value
                        // of 1500 becomes a boxed ushort 1500. Text that does not parse throws
                        // into the catch below, and the read fails.
                        switch (access.ParameterDescription.AcxType)
                        {
                            case ES.eAcxDataType.eInteger8:
                                value = sbyte.Parse(value.ToString());
                                break;
                            case ES.eAcxDataType.eInteger16:
                                value = short.Parse(value.ToString());
                                break;
                            case ES.eAcxDataType.eInteger32:
                                value = int.Parse(value.ToString());
                                break;
                            case ES.eAcxDataType.eUnsigned8:
                                value = byte.Parse(value.ToString());
                                break;
                            case ES.eAcxDataType.eUnsigned16:
                                value = ushort.Parse(value.ToString());
                                break;
                            case ES.eAcxDataType.eUnsigned32:
                                value = uint.Parse(value.ToString());
                                break;
                            // 32-bit floats come back as strings, not floats. The round-trip
                            // format "R" keeps full precision, so 0.1f becomes "0.1". Callers must
                            // expect a string for this type.
                            case ES.eAcxDataType.eFloatingPoint32:
                                value = float.Parse(value.ToString()).ToString("R");
                                break;
                            case ES.eAcxDataType.eBoolean:
                                value = bool.Parse(value.ToString());
                                break;
                            case ES.eAcxDataType.eVisibleString:
                                value = value.ToString();
                                break;
                            case ES.eAcxDataType.eFloatingPoint64:
                                value = double.Parse(value.ToString());
                                break;
                            // Any other reported type is also treated as a float and returned as a
                            // round-trip string. Non-numeric text throws and makes the read fail.
                            default:
                                value = float.Parse(value.ToString()).ToString("R");
                                break;
                        }
                    }
                }
                else
                {
                    _logger.Debug("ReadParam failed:" + access.ToString());
                }
            }
            catch (Exception ex)
            {
                // Null marks the failure for CheckAddFaultCode below.
                value = null;
                _logger.Debug("ReadParam failed:" + ex.Message);
            }
            finally
            {
                locker.ReleaseWriterLock();
            }

            // Runs after the lock is released. Null from any path (an unsuccessful access, an
            // exception, or a successful read with no value) becomes -1 for parameter 3980 and
            // string.Empty for all others.
            value = CheckAddFaultCode(param, value, _logger);
            if (value != null) return value;
            return string.Empty;

        }

        /// <summary>
        /// ParameterNumber is nullable. A missing number compares unequal to 3980, so the value
        /// passes through unchanged.
        /// </summary>
        private static object CheckAddFaultCode(DriveDataAddressStructure param, object value, ILogger _logger)
        {
            if (param.ParameterNumber == 3980 && value == null) // 3980[0] to 3980[x] for reading the fault code when there is read error because of fault code.
            {
                _logger.Debug("ReadParam: Fault indicates in drive, automatically read the fault code.");
                // Return the fault code "-1" directly.
                return -1;
            }
            return value;
        }

        /// <summary>
        /// Reads indices 0 to Count-1 of one parameter in a single batched request, ignoring
        /// param.Index and param.BitNumber. Entries whose access failed or whose value is null are
        /// skipped. Positions in the result therefore match indices only when every element reads
        /// successfully. Returns null rather than an empty list when nothing was read, which
        /// includes a Count of zero and any exception.
        /// </summary>
        public List<object> ReadParamArray(DriveDataAddressStructure param)
        {
            List<object> values = new List<object>();
            List<ES.IParameter> listItemByIndex = new List<ES.IParameter>();
            for (int i = 0; i < param.Count; i++)
            {
                ES.IParameter itemByIndex = ES.IParameter.NewInstance((ushort)param.ParameterNumber.Value,
                    (ushort)i,
                    ES.eAcxDataType.eVoid,
                    255);
                listItemByIndex.Add(itemByIndex);
            }
            try
            {
                locker.AcquireWriterLock(Timeout.Infinite);
                // .Result blocks until the batched read completes, so the lock stays held for the
                // whole exchange. An exception from the task arrives wrapped in an
                // AggregateException and is handled by the catch below.
                var accesses = _communication.Connection.BasicService.ReadParameters(Util.DRIVEOBJECT_CU, listItemByIndex).Result;
                foreach (var access in accesses)
                {
                    if (access.OnlineError.Succeeded)
                    {
                        object value = access.Value;
                        if (value != null)
                        {
                            // Same conversion as ReadParam: integers become their CLR types, while
                            // 32-bit floats and unknown types become round-trip strings.
                            switch (access.ParameterDescription.AcxType)
                            {
                                case ES.eAcxDataType.eInteger8:
                                    value = sbyte.Parse(value.ToString());
                                    break;
                                case ES.eAcxDataType.eInteger16:
                                    value = short.Parse(value.ToString());
                                    break;
                                case ES.eAcxDataType.eInteger32:
                                    value = int.Parse(value.ToString());
                                    break;
                                case ES.eAcxDataType.eUnsigned8:
                                    value = byte.Parse(value.ToString());
                                    break;
                                case ES.eAcxDataType.eUnsigned16:
                                    value = ushort.Parse(value.ToString());
                                    break;
                                case ES.eAcxDataType.eUnsigned32:
                                    value = uint.Parse(value.ToString());
                                    break;
                                case ES.eAcxDataType.eFloatingPoint32:
                                    value = float.Parse(value.ToString()).ToString("R");
                                    break;
                                case ES.eAcxDataType.eBoolean:
                                    value = bool.Parse(value.ToString());
                                    break;
                                case ES.eAcxDataType.eVisibleString:
                                    value = value.ToString();
                                    break;
                                case ES.eAcxDataType.eFloatingPoint64:
                                    value = double.Parse(value.ToString());
                                    break;
                                default:
                                    value = float.Parse(value.ToString()).ToString("R");
                                    break;
                            }
                            values.Add(value);
                        }
                    }
                    else
                    {
                        _logger.Debug("ReadParamArray failed:" + access.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception part-way through discards values already converted, so partial
                // results are never returned after a failure.
                values.Clear();
                _logger.Debug("ReadParamArray failed:" + ex.Message);
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
            if (values.Count > 0)
                return values;
            return null;
        }

        /// <summary>
        /// Writes one element or bit using the caller's declared type. It returns false without
        /// writing when DataType is null, and the finally still releases the lock taken just above.
        /// </summary>
        public bool WriteParam(OMSPlus.Models.DriveDataAddressStructure param)
        {
            bool ret = false;
            try
            {
                locker.AcquireWriterLock(Timeout.Infinite);
                var val = param.Value;
                if (param.DataType == null) return ret;
                ES.eAcxDataType type = MapDataType(param.DataType.Value);
                var parameter = ES.IParameter.NewInstance((ushort)param.ParameterNumber.Value,
                    (ushort)param.Index.Value,
                    type,
                    param.BitNumber.HasValue ? (byte)param.BitNumber.Value : (byte)255);
                // The value is sent exactly as param.Value holds it; nothing here converts it to
                // the mapped type.
                ES.IParameterAccess paramAccess = ES.IParameterAccess.NewInstance(parameter, val);
                var res = _communication.Connection.BasicService.WriteParameter(Util.DRIVEOBJECT_CU, paramAccess);
                if (res)
                {
                    _logger.Debug(string.Format("WriteParam: {0}={1}",
                        parameter.ParameterNumber,
                        val));
                }
                else
                {
                    _logger.Debug("WriteParam failed:" + res.ToString());
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logger.Debug("[WriteParam failed:]" + ex.Message);
                return false;
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
            return true;

        }

        /// <summary>
        /// Builds one batched write from every entry that has a DataType and silently skips entries
        /// without one. Returns true unless the drive reports a failed entry or the request throws.
        /// </summary>
        public bool WriteParams(IEnumerable<DriveDataAddressStructure> parameters)
        {
            bool overall = true;
            try
            {
                locker.AcquireWriterLock(Timeout.Infinite);
                var list = new List<ES.IParameterAccess>();
                foreach (var param in parameters)
                {
                    var val = param.Value;

                    if (param.DataType != null)
                    {
                        ES.eAcxDataType type = MapDataType(param.DataType.Value);
                        var parameter = ES.IParameter.NewInstance((ushort)param.ParameterNumber.Value, (ushort)param.Index.Value, type, param.BitNumber.HasValue ? (byte)param.BitNumber.Value : (byte)255);
                        var paramAccess = ES.IParameterAccess.NewInstance(parameter, val);
                        list.Add(paramAccess);
                    }
                }

                // .Result waits for the batch while the lock is held. Any exception, including a
                // missing ParameterNumber or Index while building the list above, makes the whole
                // call return false.
                var res = _communication.Connection.BasicService.WriteParameters(Util.DRIVEOBJECT_CU, list).Result;
                foreach (var i in res)
                {
                    _logger.Debug("WriteParam failed:" + i.ToString());
                    if (i.OnlineError.Succeeded)
                    {
                        _logger.Debug(string.Format("WriteParam: {0}={1}", i.ParameterDescription.ParameterNumber, i.Value));
                    }
                    else
                    {
                        // One failed entry does not stop the loop, so the remaining results are
                        // still logged.
                        overall = false;
                        _logger.Debug("WriteParam failed:" + res.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Debug("[WriteParam failed:]" + ex.Message);
                return false;
            }
            finally { locker.ReleaseWriterLock(); }
            return overall;
        }

        /// <summary>
        /// Writes a single parameter bit.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool WriteParamBit(DriveDataAddressStructure param)
        {
            bool ret = false;
            try
            {
                locker.AcquireWriterLock(Timeout.Infinite);
                var val = param.Value;
                // As in WriteParam, a null DataType returns false before any write.
                if (param.DataType == null) return ret;
                ES.eAcxDataType type = MapDataType(param.DataType.Value);
                var parameter = ES.IParameter.NewInstance((ushort)param.ParameterNumber.Value,
                    (ushort)param.Index.Value,
                    type,
                    param.BitNumber.HasValue ? (byte)param.BitNumber.Value : (byte)255);
                // param.Value must hold a boxed bool. Otherwise this cast throws
                // InvalidCastException and the call returns false.
                var res = _communication.Connection.BasicService.WriteParameterBit(Util.DRIVEOBJECT_CU, parameter, (bool)val);
                if (res)
                {
                    _logger.Debug(string.Format("WriteParamBit: {0}={1}",
                        parameter.ParameterNumber,
                        val));
                }
                else
                {
                    _logger.Debug("WriteParamBit failed:" + res.ToString());
                    return false;
                }

            }
            catch (Exception ex)
            {
                _logger.Debug("[WriteParamBit failed:]" + ex.Message);
                return false;
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
            return true;
        }
    }
}
