// Stand-in for the game's MiniJSON-style Json reader: Newtonsoft.Json parses, the result comes back as plain objects.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Assets.Scripts.Core.Utils.Text
{
    public static class Json
    {
        /// <summary>
        /// Objects come back as dictionaries of string to object, arrays as lists of objects, whole
        /// numbers as long, other numbers as double, then string, bool or null. Null or empty text
        /// gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            using (JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                if (!reader.Read())
                {
                    return null;
                }
                return ReadValue(reader);
            }
        }

        private static object ReadValue(JsonTextReader reader)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                    {
                        string key = (string)reader.Value;
                        reader.Read();
                        obj[key] = ReadValue(reader);
                    }
                    return obj;
                case JsonToken.StartArray:
                    List<object> list = new List<object>();
                    while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                    {
                        list.Add(ReadValue(reader));
                    }
                    return list;
                case JsonToken.Integer:
                    // Numbers too big for a long come as BigInteger; those become double.
                    return reader.Value is long ? reader.Value : (object)(double)(System.Numerics.BigInteger)reader.Value;
                default:
                    return reader.Value;
            }
        }
    }
}
