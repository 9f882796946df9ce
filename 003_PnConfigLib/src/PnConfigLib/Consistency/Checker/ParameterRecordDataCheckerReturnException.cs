/*
 * Defines a serializable exception that adds no fields or behaviour of its own and only passes its
 * message and optional inner exception to the base Exception.
 */
using System;

namespace PnConfigLib.Consistency.Checker
{
	[System.Serializable]
	public class ParameterRecordDataCheckerReturnException : Exception
	{
		public ParameterRecordDataCheckerReturnException() : base() { }
		public ParameterRecordDataCheckerReturnException(string message) : base(message) { }
		public ParameterRecordDataCheckerReturnException(string message, Exception innerException) : base(message, innerException) { }
		/// <summary>
		/// Deserialization constructor; the base class restores the message and inner exception,
		/// since this type has no extra state to read.
		/// </summary>
		protected ParameterRecordDataCheckerReturnException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}
}
