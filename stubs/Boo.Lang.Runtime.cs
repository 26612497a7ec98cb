// Stand-in for the Boo runtime (Boo.Lang.Runtime), which no registry serves: the conversions and
// equality that compiled UnityScript calls, with only the members src/ calls.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>
		/// Returns the value when it already is of that type and converts numbers; anything else
		/// throws InvalidCastException.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			if (IsNumber(value.GetType()) && IsNumber(toType))
				return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}

		/// <summary>
		/// Null-safe, and numbers compare by value across types: 1 equals 1.0.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null)
				return lhs == rhs;
			if (IsNumber(lhs.GetType()) && IsNumber(rhs.GetType()))
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		static bool IsNumber(Type type)
		{
			TypeCode code = Type.GetTypeCode(type);
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
	}
}
