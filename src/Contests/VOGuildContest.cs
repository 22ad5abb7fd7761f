/*
 * JSON model of a guild contest plus the converter that picks its concrete class. VOGuildContest
 * maps the server fields to properties and leaves Donate to subclasses. GuildContestConverter
 * reads the object's type field and creates the class of that name in the Contests namespace
 * through reflection, so each contest kind needs a matching class with a parameterless
 * constructor.
 */
using System.Collections.Generic;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Donations;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.User;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GalsaNia.Quatatia.WebServices.DataTransfer;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
	public abstract class VOGuildContest : IGuildContest
	{
		[JsonProperty("_id")]
		public MongoId Id { get; set; }
		[JsonProperty("end_date")]
		public EpochTime EndDate { get; set; }
		[JsonProperty("reward_product_id")]
		public string RewardProductId { get; set; }
		[JsonProperty("template_id")]
		public string TemplateId { get; set; }
		[JsonProperty("reward_amount")]
		public int MaxAmount { get; set; }
		[JsonProperty("score")]
		public Dictionary<string, int> Score { get; set; }
		[JsonProperty("provider")]
		public string Provider { get; set; }

		public abstract void Donate(Dictionary<MongoId, int> products);
	}

	internal class GuildContestConverter : JsonCreationConverter<IGuildContest>
	{
		protected override IGuildContest Create(System.Type objectType, JObject jObject)
		{
			// An unknown type name leaves type null, and CreateInstance then throws.
			var type = System.Type.GetType("GalsaNia.Quatatia.Modules.Guild.Contests." + jObject["type"]);
			return (IGuildContest)System.Activator.CreateInstance(type);
		}
	}
}
