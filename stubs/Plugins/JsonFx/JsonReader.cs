// Replaces JsonFx's JsonReader: turns JSON text into the game's classes (public fields and
// properties by name; a key that is missing leaves the member's initial value) or, for object
// and Dictionary<string, object>, into plain dictionaries and arrays.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return (T)Deserialize(value, typeof(T));
        }

        static object Deserialize(string value, Type type)
        {
            // An empty text holds no JSON value: a parse error, as DLCBuilder.ReadFromJson expects of a
            // missing (newly created, empty) file.
            if (value == null) throw new ArgumentNullException("value");
            if (string.IsNullOrWhiteSpace(value)) throw new JsonReaderException("No JSON value in an empty text.");
            if (type == typeof(object))
            {
                using (var text = new System.IO.StringReader(value))
                using (var reader = new JsonTextReader(text) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                {
                    return PlainObjectConverter.ToPlain(JToken.ReadFrom(reader));
                }
            }
            return JsonConvert.DeserializeObject(value, type, JsonFxSettings.Settings);
        }
    }
}
