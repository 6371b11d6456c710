// Stand-in for Unity's UnityScript runtime (Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang's
// UnityBuiltins), which the decompiled scripts call: only the members they use.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static bool IsNumber(object o) { return o is int || o is float || o is double || o is long || o is short || o is byte; }
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) return (lhs as UnityEngine.Object) == (rhs as UnityEngine.Object);
            return Equals(lhs, rhs);
        }
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        // parseInt reads the leading integer of a text (0 when there is none).
        public static int parseInt(string value)
        {
            if (value == null) return 0;
            string s = value.Trim();
            int i = 0;
            if (i < s.Length && (s[i] == '-' || s[i] == '+')) i++;
            while (i < s.Length && char.IsDigit(s[i])) i++;
            int r;
            return int.TryParse(s.Substring(0, i), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : 0;
        }
    }
}
