/*
 * Holds the three template lists of a guild templates reply, each filled by Newtonsoft.Json from
 * the snake_case key named in its JsonProperty attribute.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Guild.Donations;
using GalsaNia.Quatatia.Modules.Guild.Notification;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    public class GetGuildTemplatesResponse
    {
        [JsonProperty("donation_templates")]
        public List<VOGuildDonationTemplate> DonationTemplates { get; set; }

        [JsonProperty("contest_templates")]
        public List<VOGuildContestTemplate> ContestTemplates { get; set; }

        [JsonProperty("sticker_templates")]
        public List<VOGuildStickerPackTemplate> StickerTemplates { get; set; }
    }
}
