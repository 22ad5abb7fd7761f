/*
 * Checks the guild history list and the guild event template against changes made on the server.
 * World.Call runs under the world lock; the client then catches up by opening windows or by a
 * tick. The helpers read through IGuildHistory, IEventManager and the GuildHistoryLogEntry of each
 * history row.
 */
using System.Linq;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Events;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Guild.Donations.Scripts;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Guild.Tests
{
    public class HistoryTests
    {
        [Fact]
        public void HistoryShowsNewEntriesFiltersAndPages()
        {
            using (var session = new Session("u_lead"))
            {
                lock (session.Server.World)
                {
                    // An accept followed by a removal produces the two newest history entries,
                    // which show removal first.
                    session.Server.World.Call("u_lead", "guild", "acceptInvite", new JArray("g_1", "i_newbie_g1"));
                    session.Server.World.Call("u_lead", "guild", "deleteMember", new JArray("m_member"));
                }

                session.Do("menu");
                session.Do("menu 0");
                session.Do("click ShowHistory");
                Assert.Equal("Removed Lea from the guild.", Message(session, 0));
                Assert.Equal("Accepted the application of Player4711.", Message(session, 1));
                // The username column of row 1 names the acting lead, not the applicant in the
                // message.
                Assert.Equal("Mia", session.Get<GuildHistoryLogEntry>("Config[1]").Username.text);

                session.Do("click Config.NextPage");
                // After the second page loads, IGuildHistory holds 19 entries. Row 3 of that page
                // is the founding entry.
                Assert.Equal(19, History.Entries.Count());
                Assert.Equal("Founded the guild Zoo Keepers.", Message(session, 3));

                session.Do("set FilterDropdown[0].Toggle false");
                session.Do("click UpdateLog");
                Assert.Equal("Accepted the application of Player4711.", Message(session, 0));
                // After filtering, every entry held by IGuildHistory has a type starting with
                // invites_, so the filter changes what is stored, not only what is drawn.
                Assert.All(History.Entries, e => Assert.StartsWith("invites_", e.Type));
            }
        }

        [Fact]
        public void EventTemplateCarriesTheGuildEventsDatesUntilTheUserLeaves()
        {
            using (var session = new Session("u_member"))
            {
                JObject guild = (JObject)session.Server.World.State["guilds"].First(g => (string)g["_id"] == "g_1");
                // The template's end date equals the end_date of the guild's active_event.
                Assert.Equal((long)guild["active_event"]["end_date"], Template("ev_guild_summer").EndDate.ToLong());

                // The guild starts another event, as a redeemed event donation does.
                long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                guild["active_event"] = new JObject
                {
                    { "_id", "ge_2" }, { "event_template_id", "ev_guild_party" },
                    { "start_date", now }, { "end_date", now + 100 }, { "remove_date", now + 200 }
                };
                // Creates news if it is missing, because indexing a missing property gives null
                // and the next write would fail.
                guild["news"] = guild["news"] ?? new JObject();
                guild["news"]["last_donations_update"] = now + 10;
                session.Do("tick");
                Assert.Null(Template("ev_guild_summer").EndDate);
                // After the tick, the previous template has no end date and the new one carries
                // the new end.
                Assert.Equal(now + 100, Template("ev_guild_party").EndDate.ToLong());

                lock (session.Server.World)
                {
                    session.Server.World.Call("u_lead", "guild", "deleteMember", new JArray("m_member"));
                }

                session.Do("tick");
                // Once the user has left the guild, the template has neither a start date nor an
                // end date.
                Assert.Null(Template("ev_guild_party").StartDate);
                Assert.Null(Template("ev_guild_party").EndDate);
            }
        }

        private static IGuildHistory History
        {
            get { return ServiceLocator.Instance.GetService<IGuildHistory>(); }
        }

        private static IEventTemplate Template(string id)
        {
            return ServiceLocator.Instance.GetService<IEventManager>().GetEventTemplate(id);
        }

        /// <summary>
        /// Reads the message text of the history row at the given index in Config.
        /// </summary>
        private static string Message(Session session, int index)
        {
            return session.Get<GuildHistoryLogEntry>("Config[" + index + "]").Message.text;
        }
    }
}
