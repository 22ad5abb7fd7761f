/*
 * Carries a guild's notifications with a pinned flag; with no JsonProperty attributes, the JSON
 * keys are matched by property name.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Guild.Notification;

namespace GalsaNia.Quatatia.Modules.Guild.Backend
{
    public class GetNotificationsForGuildResponse
    {
        public bool Pinned { get; set; }

        public List<VOGuildNotification> Notifications { get; set; }
    }
}
