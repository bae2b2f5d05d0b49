using System;
using System.Collections;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace EvlaZo.Common
{
    /// <summary>
    /// 字符串工具类
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// True for null, an empty string, a JSON null or empty string value, and an empty
        /// collection (JArray, JObject, ConcurrentBag, ConcurrentDictionary, PropertyOper, arrays).
        /// Written as an extension so both StringHelper.IsNullOrEmpty(x) and x.IsNullOrEmpty() work.
        /// </summary>
        public static bool IsNullOrEmpty(this object o)
        {
            if (o == null)
            {
                return true;
            }
            string s = o as string;
            if (s != null)
            {
                return s.Length == 0;
            }
            JValue v = o as JValue;
            if (v != null)
            {
                return v.Value == null || v.Value.ToString().Length == 0;
            }
            ICollection c = o as ICollection;
            if (c != null)
            {
                return c.Count == 0;
            }
            return false;
        }

        public static int ParseInt(string s, int def)
        {
            int result;
            if (int.TryParse(s, out result))
            {
                return result;
            }
            return def;
        }

        public static int ParseInt(string s)
        {
            return ParseInt(s, 0);
        }

        /// <summary>
        /// 转换失败返回 0
        /// </summary>
        public static int ConvertToInt(string s)
        {
            return ParseInt(s, 0);
        }

        public static bool EqualsIgnoreCase(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        public static double ParseDouble(string s, double def)
        {
            double result;
            if (double.TryParse(s, out result))
            {
                return result;
            }
            return def;
        }

        public static double ParseDouble(string s)
        {
            return ParseDouble(s, 0);
        }

        public static bool ParseBool(string s, bool def)
        {
            bool result;
            if (bool.TryParse(s, out result))
            {
                return result;
            }
            return def;
        }

        /// <summary>
        /// Decodes \uXXXX escapes, as in "\u4e2d\u6587". A text made only of uXXXX groups (the
        /// form GameHotkeyValue writes, e.g. "u4f60u597d") is decoded too. Other text is left as
        /// it is.
        /// </summary>
        public static string UnicodeToString(string unicode)
        {
            if (IsNullOrEmpty(unicode))
            {
                return "";
            }
            if (Regex.IsMatch(unicode, "^(u[0-9a-fA-F]{4})+$"))
            {
                unicode = unicode.Replace("u", "\\u");
            }
            return Regex.Replace(unicode, @"\\u([0-9a-fA-F]{4})",
                m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        }
    }
}
