/*
 * Adds extension methods for JSON conversion through Json.NET and for null checks. The conversions
 * never throw: they return an empty string or null on null, empty or invalid input. IsNull and
 * IsNotNull treat an empty string the same as null.
 */
using Newtonsoft.Json;

namespace W.Client.Utils
{

    public static class ObjectToJson
    {
        public static string ToJson(this object input)
        {
            if (input == null)
            {
                return string.Empty;
            }

            try
            {
                // A serialization error, such as a reference loop under Json.NET's default
                // settings, gives an empty string.
                return JsonConvert.SerializeObject(input);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static T ToObject<T>(this string input) where T : class
        {
            if (string.IsNullOrEmpty(input))
            {
                // T is constrained to a class, so default(T) is null.
                return default(T);
            }

            try
            {
                return JsonConvert.DeserializeObject<T>(input);
            }
            catch
            {
                return default(T);
            }
        }

        public static bool IsNotNull(this object input)
        {
            // A null input is not a string, so it falls through to the plain null test.
            if (input is string)
            {
                return !string.IsNullOrEmpty(input.ToString());
            }
            else
            {
                return input != null;
            }
        }

        public static bool IsNull(this object input)
        {
            if (input is string)
            {
                return string.IsNullOrEmpty(input.ToString());
            }
            else
            {
                return input == null;
            }
        }

    }
}
