// Stand-in for Unity's UnityScript runtime (Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang's
// UnityBuiltins and Extensions), which the decompiled scripts call: only the members they use.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static bool IsNumber(object o) { return o is int || o is float || o is double || o is long || o is short || o is byte; }
        // UnityScript's +: numbers add, anything else joins as text.
        public static object op_Addition(object lhs, object rhs)
        {
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                if (lhs is int && rhs is int) return (int)lhs + (int)rhs;
                return Convert.ToDouble(lhs) + Convert.ToDouble(rhs);
            }
            return Text(lhs) + Text(rhs);
        }
        public static string op_Addition(string lhs, object rhs) { return lhs + Text(rhs); }
        public static string op_Addition(object lhs, string rhs) { return Text(lhs) + rhs; }
        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
        static string Text(object o) { return o is IFormattable ? ((IFormattable)o).ToString(null, CultureInfo.InvariantCulture) : o == null ? "" : o.ToString(); }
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
        public static int parseInt(float value) { return (int)value; }
        public static int parseInt(int value) { return value; }
        public static float parseFloat(string value) { float r; return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : 0f; }
    }
    public static class Extensions
    {
        public static int get_length(string s) { return s.Length; }
        public static int get_length(Array a) { return a.Length; }
    }
}
