using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Guild.Donations
{
	/// <summary>
	/// What collecting a donation does to the guild, for example "max_members" with "2" or
	/// "sticker_pack" with a pack id. The server applies it; the client fetches the guild again
	/// after collecting.
	/// </summary>
	public class VOGuildAction
	{
		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("value")]
		public string Value { get; set; }
	}
}
