using Siemens.ES.OmsPlus;
using ParameterValues;
using System;

namespace App.ParameterBlocks
{
    /// <summary>
    /// CCI通用ParameterAccess实现
    /// </summary>
    internal sealed class ParameterAccess : IParameterAccess
    {
        private readonly IParameter _parameter;
        private object _value;
        private readonly OnlineError _error;

        /// <summary>
        /// 错误标识
        /// </summary>
        public override OnlineError OnlineError => _error;

        /// <summary>
        /// 参数描述对象
        /// </summary>
        public override IParameter ParameterDescription => _parameter;

        /// <summary>
        /// 构造 ParameterAccess
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="value"></param>
        public ParameterAccess(IParameter parameter, object value) : this(parameter, value, (OnlineError)eOnlineErrorType.OK)
        {
        }

        /// <summary>
        /// 构造 ParameterAccess
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="value"></param>
        /// <param name="error"></param>
        public ParameterAccess(IParameter parameter, object value, OnlineError error)
        {
            _parameter = parameter;
            _value = value;
            _error = error;
        }

        /// <summary>
        /// Changes the bit value.
        /// </summary>
        /// <param name="bitNumber"></param>
        /// <param name="value"></param>
        public override void ChangeBitValue(byte bitNumber, object value)
        {
            // Accepts any value Convert.ToBoolean can read, such as 0/1 or "true".
            bool bitValue = Convert.ToBoolean(value);
            SetBit(bitNumber, bitValue);
        }

        /// <summary>
        /// Changes the bit value.
        /// </summary>
        /// <param name="bitNumber">The bit number.</param>
        /// <param name="value">The value.</param>
        public void SetBit(byte bitNumber, bool value)
        {
            _value = BitMask.WithBit(bitNumber, _value, value);
        }

        /// <summary>
        /// 参数值
        /// </summary>
        public override object Value
        {
            get
            {
                // 255 means the whole value; any other number selects one bit, so Value returns 0
                // or 1 as int.
                if (_parameter.BitNumber == 255)
                {
                    return _value;
                }
                else
                {
                    return GetBitValue();
                }
            }
            set
            {
                // The setter stores the whole raw value even for a bit parameter, replacing all
                // other bits.
                _value = value;
            }
        }

        /// <summary>
        /// 参数值
        /// </summary>
        public override object ParameterValue => _value;

        /// <summary>
        /// 是否成功
        /// </summary>
        public override bool Succeeded => _error.Succeeded;

        /// <summary>
        /// Gets the bit value.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private int GetBitValue()
        {
            if (_parameter.BitNumber < 0) throw new ArgumentOutOfRangeException(StringTable.GetString104(), StringTable.GetString105());
            // Example: a value of 6 with BitNumber 1 gives (6 >> 1) & 1 = 1.
            return (int)((Convert.ToInt64(_value) >> _parameter.BitNumber) & 1);
        }

        /// <summary>
        /// To the string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(StringTable.GetString106(), GetValueText(_parameter), GetValueText(_value), _error);
        }

        /// <summary>
        /// Gets the value text.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private string GetValueText(object value)
        {
            var text = value == null ? StringTable.GetString107() : value.ToString();
            // Null and empty strings print the same placeholder text.
            return text.Length > 0 ? text : StringTable.GetString107();
        }
    }
}
