/*
 * Reads and writes a MongoId as its plain JSON string value; a JSON null reads back as a null id
 * through the implicit conversion from string.
 */
using System;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Mongo
{
    /// <summary>
    /// A MongoId goes over the wire as its string.
    /// </summary>
    public class MongoIdConverter : JsonConverter<MongoId>
    {
        public override MongoId ReadJson(JsonReader reader, Type objectType, MongoId existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return (string)reader.Value;
        }

        public override void WriteJson(JsonWriter writer, MongoId value, JsonSerializer serializer)
        {
            writer.WriteValue((string)value);
        }
    }
}
