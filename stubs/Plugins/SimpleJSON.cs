// Stand-in for SimpleJSON (namespace SimpleJSON: JSON.Parse and JSONNode), written from the
// project's callers (src/CCCEFilterScript.cs). Only the members they use, handing on to
// Newtonsoft.Json. As in SimpleJSON, the string cast gives a node's raw value (a string unquoted, a
// number as its text) and ToString gives the node as JSON text.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>The parsed node, or null when the text is empty or not JSON.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(aJSON)))
                {
                    // Decimal keeps a number's text ("1.50" stays "1.50"); no date conversion.
                    reader.FloatParseHandling = FloatParseHandling.Decimal;
                    reader.DateParseHandling = DateParseHandling.None;
                    return new JSONNode(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    public class JSONNode
    {
        readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        /// <summary>The element at aIndex of an array (or the aIndex-th value of an object); null when there is none.</summary>
        public JSONNode this[int aIndex]
        {
            get
            {
                JToken item = null;
                if (token is JArray array)
                {
                    if (aIndex >= 0 && aIndex < array.Count) item = array[aIndex];
                }
                else if (token is JObject obj)
                {
                    int i = 0;
                    foreach (JProperty p in obj.Properties())
                        if (i++ == aIndex) { item = p.Value; break; }
                }
                return item == null ? null : new JSONNode(item);
            }
        }

        /// <summary>The value named aKey of an object; null when there is none.</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JToken item = token is JObject obj ? obj[aKey] : null;
                return item == null ? null : new JSONNode(item);
            }
        }

        /// <summary>The count of an array's elements or an object's values; 0 for a single value.</summary>
        public int Count
        {
            get { return token is JContainer c ? c.Count : 0; }
        }

        /// <summary>The raw value: a string without quotes, a number or true/false as text; "" for an array or object.</summary>
        string Value
        {
            get
            {
                if (token is JValue v)
                {
                    if (v.Value == null) return null;
                    if (v.Value is bool) return (bool)v.Value ? "true" : "false";
                    return System.Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                }
                return string.Empty;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        /// <summary>The node as JSON text (a string value keeps its quotes).</summary>
        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
