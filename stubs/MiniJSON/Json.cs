// Stand-in for MiniJSON: Json.Deserialize gives plain objects (Dictionary<string, object>,
// List<object>, long, double, string, bool, null) and Json.Serialize writes them back; the JSON
// work is Newtonsoft.Json's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    /// <summary>
    /// Converts between JSON text and plain objects through Newtonsoft.Json. Deserialize reads one
    /// token tree and turns it recursively into dictionaries, lists, long, double, string, bool or
    /// null; an integer too large for long becomes a double, and a JsonException gives null.
    /// Serialize builds a token tree from such values and writes enums and unlisted types as their
    /// strings.
    /// </summary>
    public static class Json
    {
        /// <summary>The value the JSON text holds, or null when the text is null or not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
                var token = JToken.ReadFrom(reader);
                return Plain(token);
            }
            catch (JsonException) { return null; }
        }

        static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in (JObject)t) d[p.Key] = Plain(p.Value);
                    return d;
                case JTokenType.Array:
                    var l = new List<object>();
                    foreach (var x in (JArray)t) l.Add(Plain(x));
                    return l;
                case JTokenType.Integer:
                    var v = ((JValue)t).Value;
                    if (v is System.Numerics.BigInteger big) return (double)big;
                    return Convert.ToInt64(v, CultureInfo.InvariantCulture);
                case JTokenType.Float: return Convert.ToDouble(((JValue)t).Value, CultureInfo.InvariantCulture);
                case JTokenType.String: return (string)t;
                case JTokenType.Boolean: return (bool)t;
                default: return null;
            }
        }

        /// <summary>JSON text for dictionaries, lists, strings, numbers, bools and null; any other value is written as its string.</summary>
        public static string Serialize(object obj) => Token(obj).ToString(Formatting.None);

        static JToken Token(object o)
        {
            switch (o)
            {
                case null: return JValue.CreateNull();
                case string s: return new JValue(s);
                case bool b: return new JValue(b);
                case char c: return new JValue(c.ToString());
                case IDictionary d:
                    var obj = new JObject();
                    foreach (DictionaryEntry e in d) obj[e.Key.ToString()] = Token(e.Value);
                    return obj;
                case IList l:
                    var arr = new JArray();
                    foreach (var x in l) arr.Add(Token(x));
                    return arr;
                case Enum e: return new JValue(e.ToString());
                case sbyte or byte or short or ushort or int or uint or long:
                    return new JValue(Convert.ToInt64(o, CultureInfo.InvariantCulture));
                case ulong u: return new JValue(u);
                case float f: return new JValue(double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                case double or decimal: return new JValue(Convert.ToDouble(o, CultureInfo.InvariantCulture));
                default: return new JValue(o.ToString());
            }
        }
    }
}
