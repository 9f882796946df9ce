using System;
using System.Collections.Generic;
using System.Globalization;

namespace PnConfigLib.DataModel.AttributeUtilities
{
    /// <summary>
    /// Tells whether the last attribute access it was handed found the attribute with a usable
    /// value.
    /// </summary>
    public class AttributeAccessCode
    {
        public AttributeAccessCode()
        {
            IsOkay = true;
        }

        public bool IsOkay { get; internal set; }

        public void Reset()
        {
            IsOkay = true;
        }

        /// <summary>
        /// Resets this code for the next access and returns it.
        /// </summary>
        public AttributeAccessCode GetNew()
        {
            Reset();
            return this;
        }
    }

    /// <summary>
    /// The attributes of an object, by name. A value is read as the type asked for, converting
    /// between numbers, enums and strings where the value allows it.
    /// </summary>
    public class AttributeAccess
    {
        public Dictionary<string, object> AttributeList { get; } = new Dictionary<string, object>();

        /// <summary>
        /// A missing attribute, or one whose value can't be read as T, gives defaultValue and
        /// marks the code not okay.
        /// </summary>
        public T GetAnyAttribute<T>(string name, AttributeAccessCode code, T defaultValue)
        {
            if (name != null && AttributeList.TryGetValue(name, out object value) && TryConvert(value, out T converted))
            {
                return converted;
            }

            if (code != null)
            {
                code.IsOkay = false;
            }

            return defaultValue;
        }

        public T GetAnyAttribute<T>(string name, AttributeAccessCode code)
        {
            return GetAnyAttribute(name, code, default(T));
        }

        /// <summary>
        /// Changes an attribute that is there; a missing one stays missing, and the code returned
        /// is then not okay.
        /// </summary>
        public AttributeAccessCode SetAnyAttribute<T>(string name, T value)
        {
            var code = new AttributeAccessCode();
            if (name != null && AttributeList.ContainsKey(name))
            {
                AttributeList[name] = value;
            }
            else
            {
                code.IsOkay = false;
            }

            return code;
        }

        /// <summary>
        /// Adds an attribute; one that is there already gets the new value.
        /// </summary>
        public void AddAnyAttribute<T>(string name, T value)
        {
            AttributeList[name] = value;
        }

        /// <summary>
        /// Adds an attribute; the list of values it may take, where one is given, is not kept.
        /// </summary>
        public void AddAnyAttribute<T>(string name, T value, Enumerated valueList)
        {
            AddAnyAttribute(name, value);
        }

        public bool RemoveAttribute(string name)
        {
            return AttributeList.Remove(name);
        }

        private static bool TryConvert<T>(object value, out T converted)
        {
            converted = default(T);
            if (value is T typed)
            {
                converted = typed;
                return true;
            }

            if (value == null)
            {
                return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            }

            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum)
                {
                    converted = (T)(value is string text ? Enum.Parse(target, text) : Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture)));
                    return true;
                }

                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    converted = (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException || exception is ArgumentException)
            {
            }

            return false;
        }
    }

    /// <summary>
    /// An attribute value chosen from a list, with its default.
    /// </summary>
    public class Enumerated
    {
        public List<object> List { get; private set; } = new List<object>();

        public object DefaultValue { get; set; }

        /// <summary>
        /// The value of an entry of the list.
        /// </summary>
        public object Value { get; set; }

        public void SetList(IEnumerable<object> values)
        {
            List = new List<object>(values);
        }
    }
}
