// Replaces JsonFx's JsonWriter: writes an object as JSON (public fields and read/write
// properties, nulls written as null, enums as numbers, non-ASCII text escaped).
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
        }
    }
}
