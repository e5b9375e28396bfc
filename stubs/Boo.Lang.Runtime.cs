// Stand-in for Boo.Lang.Runtime, the runtime library that compiled UnityScript calls, which is not
// on these machines: only what the scripts in src/ call.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>True where the two values are equal, numbers by value whatever their type.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            }
            return Equals(lhs, rhs);
        }

        static bool IsNumber(object value)
        {
            return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal;
        }
    }
}
