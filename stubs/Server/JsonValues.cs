// Part of the stand-in for the company's backend server: turns database values into JSON and
// request JSON into statement parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace W.Server
{
    public static class JsonValues
    {
        /// <summary>
        /// Writes a value: null and DBNull as null, numbers as numbers, dates as
        /// "yyyy-MM-dd HH:mm:ss", a dictionary as an object, any other sequence as an array and
        /// everything else as its invariant text.
        /// </summary>
        public static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null || value is DBNull)
            {
                writer.WriteNullValue();
            }
            else if (value is string text)
            {
                writer.WriteStringValue(text);
            }
            else if (value is bool flag)
            {
                writer.WriteBooleanValue(flag);
            }
            else if (value is DateTime date)
            {
                writer.WriteStringValue(date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            }
            else if (value is decimal number)
            {
                writer.WriteNumberValue(number);
            }
            else if (value is double real)
            {
                writer.WriteNumberValue(real);
            }
            else if (value is float single)
            {
                writer.WriteNumberValue(single);
            }
            else if (value is ulong big)
            {
                writer.WriteNumberValue(big);
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (value is byte[] bytes)
            {
                writer.WriteBase64StringValue(bytes);
            }
            else if (value is IDictionary<string, object> map)
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in map)
                {
                    writer.WritePropertyName(pair.Key);
                    Write(writer, pair.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable list)
            {
                writer.WriteStartArray();
                foreach (object item in list)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// A JSON value as a statement parameter: text as string, a whole number as long, another
        /// number as decimal, true/false as bool, null as null.
        /// </summary>
        public static object ToParameter(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    if (element.TryGetInt64(out whole))
                    {
                        return whole;
                    }
                    return element.GetDecimal();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return null;
                default:
                    throw new RequestException("A parameter must be a string, number, boolean or null, not " + element.GetRawText());
            }
        }

        /// <summary>
        /// The named member of a JSON object as text (a number is taken as its text), or null when
        /// it is missing or null.
        /// </summary>
        public static string GetText(JsonElement item, string name)
        {
            JsonElement value;
            if (item.ValueKind != JsonValueKind.Object || !item.TryGetProperty(name, out value))
            {
                return null;
            }
            switch (value.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.String:
                    return value.GetString();
                case JsonValueKind.Number:
                    return value.GetRawText();
                default:
                    throw new RequestException("\"" + name + "\" must be text, not " + value.GetRawText());
            }
        }

        /// <summary>
        /// The named member of a JSON object as a whole number (a number or its text), or null when
        /// it is missing, null or empty text.
        /// </summary>
        public static long? GetWhole(JsonElement item, string name)
        {
            string text = GetText(item, name);
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            long whole;
            if (!long.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
            {
                throw new RequestException("\"" + name + "\" must be a whole number, not " + text);
            }
            return whole;
        }

        /// <summary>
        /// The named member of a JSON object as a number (a number or its text), or null when it
        /// is missing, null or empty text.
        /// </summary>
        public static decimal? GetNumber(JsonElement item, string name)
        {
            string text = GetText(item, name);
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            decimal number;
            if (!decimal.TryParse(text.Trim(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out number))
            {
                throw new RequestException("\"" + name + "\" must be a number, not " + text);
            }
            return number;
        }
    }

    /// <summary>
    /// A request the server refuses; its message goes back as the answer's message.
    /// </summary>
    public sealed class RequestException : Exception
    {
        public RequestException(string message) : base(message)
        {
        }
    }
}
