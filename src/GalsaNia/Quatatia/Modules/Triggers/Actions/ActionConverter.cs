/*
 * Picks the concrete IAction class to build from the JSON object's "type" field, so the serializer
 * can then fill in its properties.
 */
using System;
using GalsaNia.Quatatia.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.Modules.Triggers.Actions
{
    /// <summary>
    /// Reads an IAction as the concrete action its "type" names.
    /// </summary>
    public class ActionConverter : JsonCreationConverter<IAction>
    {
        protected override IAction Create(Type objectType, JObject jObject)
        {
            // A missing "type" gives null, which matches no case and throws just like an unknown
            // name.
            string type = (string)jObject["type"];
            switch (type)
            {
                case AddCurrencyAction.TypeName:
                    return new AddCurrencyAction();
                default:
                    throw new JsonSerializationException("Unknown action type: " + type);
            }
        }
    }
}
