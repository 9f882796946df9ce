/*
 * Both static NewInstance factories build a ParameterAccess, so callers hold this abstract type
 * while the concrete class stays in App.ParameterBlocks; the second factory also records the
 * OnlineError of the service that handled the access.
 */
using App.ParameterBlocks;

namespace Siemens.ES.OmsPlus
{
    /// <summary>A parameter together with its value and the error of the service that read or wrote it.</summary>
    public abstract class IParameterAccess
    {
        public abstract OnlineError OnlineError { get; }

        public abstract IParameter ParameterDescription { get; }

        public abstract void ChangeBitValue(byte bitNumber, object value);

        public abstract object Value { get; set; }

        public abstract object ParameterValue { get; }

        public abstract bool Succeeded { get; }

        /// <summary>
        /// No error is passed here, so the OnlineError and Succeeded that the result reports come
        /// from ParameterAccess's own two-argument constructor.
        /// </summary>
        public static IParameterAccess NewInstance(IParameter parameter, object value)
        {
            return new ParameterAccess(parameter, value);
        }

        public static IParameterAccess NewInstance(IParameter parameter, object value, OnlineError error)
        {
            return new ParameterAccess(parameter, value, error);
        }
    }
}
