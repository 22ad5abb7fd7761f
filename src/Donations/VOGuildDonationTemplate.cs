/*
 * Donation template read from JSON, with its unlock level, reusability, price, currency and
 * action. Its static helpers build the localized description and icon from a template id.
 */
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;
using Newtonsoft.Json;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{

	public class VOGuildDonationTemplate : IGuildDonationTemplate
	{

		[JsonProperty("_id")]
		public MongoId Id { get; set; }

		[JsonProperty("min_level")]
		public int MinLevel { get; set; }

		[JsonProperty("reusable")]
		public bool Reusable { get; set; }

		[JsonProperty("price")]
		public int Price { get; set; }
		
		[JsonProperty("currency")]
		public Currency Currency { get; set; }

		[JsonProperty("action")]
		public VOGuildAction Action { get; set; }

		public static string GetDescriptionTranslation(string templateId)
		{
			return Loca.Get(templateId + "_description");
		}

		public static Sprite GetIcon(string templateId)
		{
			// The icon name drops the part after the last underscore, so "gold_boost_2" gives
			// "icon_gold_boost", and an id without an underscore gives "icon_" plus the whole id.
			var index = templateId.LastIndexOf('_');
			return IconUtils.GetIcon($"icon_{(index > -1 ? templateId.Substring(0, index) : templateId)}");
		}
	}
}
