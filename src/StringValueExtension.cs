using System;
using System.Linq;

namespace TaltaRen
{
    /// <summary>
    /// Extension Method for Enum that allows string values to be associated with enum values.
    /// </summary>
    public static class StringValueExtension
    {
        /// <summary>
        /// Get the string value of an enum with StringValueAttribute or just call ToString() on enum value without it.
        /// </summary> 
        public static string ToStringValue(this Enum value)
        {
            // GetField returns null for values with no named member, such as combined flags or
            // undefined numbers. The ?. then leads to the plain ToString fallback.
            StringValueAttribute[] attrs = (StringValueAttribute[])value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(StringValueAttribute), false);
            return (attrs != null && attrs.Length > 0) ? attrs[0].Value : value.ToString();
        }

        /// <summary>
        /// Get the Enum value from the string value or hex value.
        /// </summary>
        public static T ToEnum<T>(this string str)
        {
            // A null str throws here. Exactly two hex digits, with or without 0x, are read as a
            // hex number. So "10" gives the member with value 16, not 10. A string value that
            // looks like two hex digits never reaches the attribute lookup.
            if ((str.Length <= 4) && (System.Text.RegularExpressions.Regex.Match(str, @"^(0x[A-Fa-f0-9]{2}|[A-Fa-f0-9]{2})$").Success))
            {
                var hexDigits = str.ToUpper().Replace("0X", "");
                // Enum.Parse accepts the numeric text even when no member has that value.
                return (T)System.Enum.Parse(typeof(T), Int32.Parse(hexDigits, System.Globalization.NumberStyles.HexNumber).ToString(), true);
            }
            else
            {
                // Matching is case-sensitive and goes in declaration order. The first member whose
                // attribute equals str wins.
                foreach (T enumValue in System.Enum.GetValues(typeof(T)))
                {
                    var attrs = (StringValueAttribute[])enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(typeof(StringValueAttribute), false);
                    if ((attrs.Length != 0) && (attrs[0].Value.Equals(str)))
                    {
                        return enumValue;
                    }
                }

                // As a last resort the member name is matched ignoring case. Enum.Parse throws
                // when nothing matches.
                return (T)Enum.Parse(typeof(T), str, true);
            }
        }

    }
}
