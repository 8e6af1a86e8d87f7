/*
 * Turns a debug value into display text: numbers and strings format directly, byte arrays show
 * both, and any other type goes to the optional formatter or yields null.
 */
using System.Text;

namespace JalneTec.RalriTia.Common
{
    public static class DebugDataFormatter
    {
        public static string? GetText(object? input, Func<object, string?>? customFormatter = null)
        {
            if (input == null) return null;

            switch (input)
            {
                case byte b: return b.ToString();
                case int i: return i.ToString();
                case long l: return l.ToString();
                case float f: return f.ToString();
                case double d: return d.ToString();
                case string s: return s;
                // Bytes {72,105} give "72,105 (Hi)"; invalid UTF-8 still decodes, with replacement
                // characters.
                case byte[] bytes: return string.Join(",", bytes) + " (" + Encoding.UTF8.GetString(bytes) + ")";
                default: return customFormatter?.Invoke(input);
            }
        }
    }
}
