// Replaces JsonFx (JSON for the game's packets, files and stage maps): the shared rules the
// reader and writer use, on top of Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    internal static class JsonFxSettings
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            // A list or object the class creates itself is replaced, not added to.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
            // Text is written as ASCII with \uXXXX escapes, as the game sends packets as ASCII.
            StringEscapeHandling = StringEscapeHandling.EscapeNonAscii,
            DateParseHandling = DateParseHandling.None,
            FloatParseHandling = FloatParseHandling.Double,
            ContractResolver = new PublicMemberResolver(),
            Converters = new List<JsonConverter> { new PlainObjectConverter(), new LenientValueConverter() },
            Formatting = Formatting.None,
        };
    }

    // Public fields and public properties that can be both read and written, properties first.
    internal class PublicMemberResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            // An anonymous type has only getters, so its read-only properties and readonly fields
            // are still written; any other type keeps only properties it can both read and write,
            // and skips readonly fields.
            bool anonymous = objectType.Name.Contains("AnonymousType");
            List<MemberInfo> members = new List<MemberInfo>();
            foreach (PropertyInfo p in objectType.GetProperties(flags))
            {
                if (p.GetIndexParameters().Length > 0 || !p.CanRead) continue;
                if (p.GetGetMethod() == null) continue;
                if (!anonymous && !p.CanWrite) continue;
                members.Add(p);
            }
            foreach (FieldInfo f in objectType.GetFields(flags))
            {
                if (f.IsInitOnly && !anonymous) continue;
                members.Add(f);
            }
            return members;
        }
    }

    // Values of type object come back as plain .NET values: Dictionary<string, object> for
    // objects, object[] for arrays, int (or long when too large) and double for numbers.
    internal class PlainObjectConverter : JsonConverter
    {
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(object)
                || objectType == typeof(Dictionary<string, object>)
                || objectType == typeof(object[]);
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.None) reader.Read();
            object value = ToPlain(JToken.ReadFrom(reader));
            if (objectType == typeof(Dictionary<string, object>)) return value as Dictionary<string, object>;
            if (objectType == typeof(object[])) return value as object[];
            return value;
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = ToPlain(p.Value);
                    return dict;
                case JTokenType.Array:
                    return ((JArray)token).Select(ToPlain).ToArray();
                case JTokenType.Integer:
                    object n = ((JValue)token).Value;
                    // The reader gives integers as long, so 5 comes back as int 5 while 3000000000
                    // stays a long.
                    if (n is long l && l >= int.MinValue && l <= int.MaxValue) return (int)l;
                    return n;
                case JTokenType.Float:
                    return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }

    // Numbers, booleans and enums read leniently: null gives the type's default, a bool may come
    // as 0/1 or "true"/"1", a number may come as a string or with a fraction, an enum as its
    // number or its name. Written as JSON numbers (enums too); a whole float is written without
    // a fraction (1, not 1.0).
    internal class LenientValueConverter : JsonConverter
    {
        static readonly HashSet<Type> Numeric = new HashSet<Type>
        {
            typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
            typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal),
        };

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool) || objectType.IsEnum || Numeric.Contains(objectType);
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            object raw = reader.Value;
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                case JsonToken.Undefined:
                    // A null becomes the type's zero value: 0 for numbers, false for bool, and the
                    // member numbered 0 for an enum.
                    return Activator.CreateInstance(objectType);
                case JsonToken.StartObject:
                case JsonToken.StartArray:
                    throw new JsonSerializationException("Cannot read " + reader.TokenType + " as " + objectType.Name + " at " + reader.Path);
            }

            if (objectType == typeof(bool))
            {
                if (raw is bool b) return b;
                if (raw is string s)
                {
                    s = s.Trim();
                    if (bool.TryParse(s, out bool parsed)) return parsed;
                    // "0.0" gives false and "2" gives true; any other word, such as "yes", throws.
                    if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d != 0;
                    throw new JsonSerializationException("Cannot read \"" + s + "\" as Boolean at " + reader.Path);
                }
                return Convert.ToDouble(raw, CultureInfo.InvariantCulture) != 0;
            }

            if (objectType.IsEnum)
            {
                if (raw is string name)
                {
                    if (long.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out long num)) return Enum.ToObject(objectType, num);
                    return Enum.Parse(objectType, name, true);
                }
                if (raw is bool eb) return Enum.ToObject(objectType, eb ? 1 : 0);
                return Enum.ToObject(objectType, Convert.ToInt64(raw, CultureInfo.InvariantCulture));
            }

            if (raw is bool nb) raw = nb ? 1 : 0;
            if (raw is string text)
            {
                text = text.Trim();
                if (text.Length == 0) return Activator.CreateInstance(objectType);
                // Decimal is tried first so a string like "12.7" keeps its exact value; converting
                // that to int then rounds it to 13.
                raw = decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal dec)
                    ? (object)dec
                    : double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            if (raw is System.Numerics.BigInteger big) raw = (decimal)big;
            return Convert.ChangeType(raw, objectType, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            switch (value)
            {
                case bool b:
                    writer.WriteValue(b);
                    return;
                case Enum e:
                    writer.WriteValue(Convert.ToInt64(e, CultureInfo.InvariantCulture));
                    return;
                case float f:
                    WriteReal(writer, f, f.ToString("R", CultureInfo.InvariantCulture));
                    return;
                case double d:
                    WriteReal(writer, d, d.ToString("R", CultureInfo.InvariantCulture));
                    return;
                case decimal m:
                    writer.WriteValue(m);
                    return;
                case ulong u:
                    writer.WriteValue(u);
                    return;
                default:
                    writer.WriteValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    return;
            }
        }

        static void WriteReal(Newtonsoft.Json.JsonWriter writer, double value, string text)
        {
            // "R" writes a whole value without a fraction, so 1.0 goes out raw as 1. NaN and
            // infinity have no raw JSON number and go through WriteValue instead.
            if (double.IsNaN(value) || double.IsInfinity(value)) writer.WriteValue(value);
            else writer.WriteRawValue(text);
        }
    }
}
