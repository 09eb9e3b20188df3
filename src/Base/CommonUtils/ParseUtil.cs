/*
 * String extension methods that convert text to a value and fall back to a caller-supplied default
 * instead of throwing. Each numeric and date overload passes a Convert call to ParseStringToType,
 * which returns the default for null or empty input and for any exception the conversion raises.
 * The string overload substitutes the default only for null or empty input.
 */
using System;

namespace W.Client.Base.CommonUtils
{
    public static class ParseUtil
    {
        public static DateTime ParseByDefault(this string input, DateTime defaultvalue)
        {
            return input.ParseStringToType(e => { return Convert.ToDateTime(input); }, defaultvalue);
        }

        public static decimal ParseByDefault(this string input, decimal defaultvalue)
        {
            return input.ParseStringToType(e => { return Convert.ToDecimal(input); }, defaultvalue);
        }

        public static double ParseByDefault(this string input, double defaultvalue)
        {
            return input.ParseStringToType(e => { return Convert.ToDouble(input); }, defaultvalue);
        }

        public static int ParseByDefault(this string input, int defaultvalue)
        {
            return input.ParseStringToType(e => { return Convert.ToInt32(input); }, defaultvalue);
        }

        public static Int64 ParseByDefault(this string input, Int64 defaultvalue)
        {
            return input.ParseStringToType(e => { return Convert.ToInt64(input); }, defaultvalue);
        }

        public static float ParseByDefault(this string input, float defaultvalue)
        {
            return input.ParseStringToType(e => { return Convert.ToSingle(input); }, defaultvalue);
        }

        public static short ParseByDefault(this string input, short defaultvalue)
        {
            return input.ParseStringToType(e => { return Convert.ToInt16(input); }, defaultvalue);
        }

        /// <summary>
        /// Whitespace-only input is returned as it is, not replaced by the default.
        /// </summary>
        public static string ParseByDefault(this string input, string defaultvalue)
        {
            if (string.IsNullOrEmpty(input))
                return defaultvalue;
            return input;
        }

        /// <summary>
        /// Conversion follows Convert's current-culture rules. With a default of 0, "42" gives 42,
        /// while "12a", "3000000000" (too large for int) and a blank "  " all throw inside Convert
        /// and give 0.
        /// </summary>
        private static T ParseStringToType<T>(this string input, Func<string, T> action, T defaultvalue) where T:struct
        {
            if (string.IsNullOrEmpty(input))
                return defaultvalue;
            else 
            {
                try
                {
                    return action.Invoke(input);
                }
                catch 
                {
                    return defaultvalue;
                }
            
            }
        }
    }
}
