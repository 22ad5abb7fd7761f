using System;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// An EpochTime goes over the wire as its number of seconds.
    /// </summary>
    public class EpochTimeConverter : JsonConverter<EpochTime>
    {
        public override EpochTime ReadJson(JsonReader reader, Type objectType, EpochTime existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? null : new EpochTime(Convert.ToInt64(reader.Value));
        }

        public override void WriteJson(JsonWriter writer, EpochTime value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToLong());
        }
    }
}
