// Stand-in for MiniJSON (small JSON parser): parses with Newtonsoft.Json and hands back Dictionary<string, object>,
// List<object>, long, double, string, bool or null, as MiniJSON does; malformed text gives null.
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                {
                    var token = JToken.ReadFrom(reader);
                    // Text after the first value gives null here; MiniJSON ignores it.
                    if (reader.Read()) return null;
                    return Convert(token);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var property in ((JObject)token).Properties()) dict[property.Name] = Convert(property.Value);
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (var item in (JArray)token) list.Add(Convert(item));
                    return list;
                case JTokenType.Integer:
                    var value = ((JValue)token).Value;
                    // An integer too large for long becomes a double here; MiniJSON returns
                    // long.TryParse's result, 0.
                    return value is BigInteger big ? (object)(double)big : System.Convert.ToInt64(value);
                case JTokenType.Float: return System.Convert.ToDouble(((JValue)token).Value);
                case JTokenType.Boolean: return (bool)((JValue)token).Value;
                case JTokenType.Null: return null;
                default: return token.ToString();
            }
        }
    }
}
