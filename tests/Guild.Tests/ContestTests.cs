/*
 * Drives the guild contest screens through a scripted session: each test issues text commands
 * through Do, then checks rendered UI text and the server world's JSON state. The static helpers
 * Open, Show, Item and Text are also used by DonationTests through a static import, so changing
 * their signatures affects both classes. Tests also edit World.State directly to set up a case
 * before the client asks the server again: they add guilds and entries, or move an end date into
 * the past.
 */
using System;
using System.Linq;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Guild.Contests;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Payment;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Guild.Tests
{
    public class ContestTests
    {
        // A session as userId with the window that the overview's method show opens.
        internal static Session Open(string userId, string show)
        {
            var session = new Session(userId);
            Show(session, show);
            return session;
        }

        /// <summary>
        /// Reaches a window in three steps: open the menu, pick its first entry, then click the
        /// named button. Callers use it after SwitchUser to navigate again without a new session.
        /// </summary>
        internal static void Show(Session session, string show)
        {
            session.Do("menu");
            session.Do("menu 0");
            session.Do("click " + show);
        }

        /// <summary>
        /// Finds one document by _id in a named collection of the server world. Single throws if
        /// the id is missing or repeated, so a wrong id fails the test instead of giving null. The
        /// element itself is returned, so writing to it changes server state.
        /// </summary>
        internal static JToken Item(Session session, string list, string id)
        {
            return session.Server.World.State[list].Single(o => (string)o["_id"] == id);
        }

        /// <summary>
        /// Reads the text of the Text component that Session.Get resolves from an indexed path such
        /// as ListConfig[1].Score.
        /// </summary>
        internal static string Text(Session session, string path)
        {
            return session.Get<Text>(path).text;
        }

        [Fact]
        public void MemberDonatesCardsAndSeesRankingsAndRewards()
        {
            using (var session = Open("u_member", "ShowContests"))
            {
                session.Do("click ContestList[0].Donate");
                // Setting the pager only stores the value; the OnPagerUpdated click comes next,
                // before Donate sends the amount of 3.
                session.Do("set ListConfig[1].Pager 3");
                session.Do("click ListConfig[1].OnPagerUpdated");
                session.Do("click Donate");
                // The counter is read from the user's server document, not the UI, so it proves
                // the server recorded the donation.
                Assert.Equal(12, (int)Item(session, "users", "u_member")["statistics"]["guild_contest_cards_donated"]);

                session.Do("click ContestList[0].ShowGuildRanking");
                // Username, score and rank of the second row are joined so one assertion checks
                // all three columns.
                Assert.Equal("Lea 7 2", Text(session, "ListConfig[1].Username") + " " + Text(session, "ListConfig[1].Score") + " " + Text(session, "ListConfig[1].RankText"));
                session.Do("click Close");
                session.Do("click ContestList[0].ShowRewards");
                Assert.Equal("Your guild's rank: 1", Text(session, "RankText"));
                // With only the fixture entries the guild ranks first, so the first reward row is
                // highlighted.
                Assert.True(session.Get<Image>("RewardsListConfig[0].HighlightedBg").enabled);
                session.Do("click Close");

                // 33 more guilds, the first of them ahead: 35 ranks, fetched as 1-15, 16-29 and 30-35.
                for (int i = 0; i < 33; i++)
                {
                    // Each new guild copies every field of g_2; only the id and the name differ.
                    var guild = (JObject)Item(session, "guilds", "g_2").DeepClone();
                    guild["_id"] = "g_x" + i;
                    guild["name"] = "Guild " + i;
                    ((JArray)session.Server.World.State["guilds"]).Add(guild);
                    ((JArray)session.Server.World.State["contest_entries"]).Add(new JObject { { "contest_id", "c_1" }, { "guild_id", "g_x" + i }, { "score", new JObject() }, { "former", i == 0 ? 30 : 1 } });
                }

                session.Do("click ContestList[0].ShowGlobalRanking");
                // Row index 1 is rank 2: the member's guild has dropped one place because a new
                // guild now leads.
                Assert.Equal("Zoo Keepers 20", Text(session, "ListConfig[1].Guildname") + " " + Text(session, "ListConfig[1].ScoreText"));
                session.Do("click ListConfig.NextPage");
                Assert.Equal("16", Text(session, "ListConfig[0].Rank"));
                session.Do("click ListConfig.NextPage");
                // The last page begins at rank 30, and its sixth row holds rank 35, the final one.
                Assert.Equal("30 35", Text(session, "ListConfig[0].Rank") + " " + Text(session, "ListConfig[5].Rank"));
                session.Do("click ListConfig.PreviousPage");
                session.Do("click ListConfig.PreviousPage");
                // Two PreviousPage clicks lead back to rank 1, so paging back keeps the same page
                // starts.
                Assert.Equal("1", Text(session, "ListConfig[0].Rank"));
                session.Do("click Close");
                session.Do("click ContestList[0].ShowRewards");
                Assert.Equal("Your guild's rank: 2", Text(session, "RankText"));
                // At rank 2 only the second reward tier is highlighted; rows 0 to 2 are compared
                // together.
                Assert.Equal(new[] { false, true, false }, new[] { 0, 1, 2 }.Select(i => session.Get<Image>("RewardsListConfig[" + i + "].HighlightedBg").enabled));
                session.Do("click Close");

                // The contest ends while the popup is open: the card offered stays in the warehouse.
                session.Do("click ContestList[0].Donate");
                session.Do("set ListConfig[1].Pager 1");
                session.Do("click ListConfig[1].OnPagerUpdated");
                // The end date moves into the past after the popup is open, so the client still
                // offers the donation and the refusal must come from the server.
                Item(session, "contests", "c_1")["end_date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1;
                Assert.Contains("This contest is already over.", session.Do("click Donate"));
                // Counts are summed over every warehouse product with the card_lion template; one
                // card remains after the refused donation.
                Assert.Equal(1, ServiceLocator.Instance.GetService<IProductManager>().GetWarehouse().GetProducts().Where(p => p.ProductTemplate.Id == "card_lion").Sum(p => p.Count));
            }
        }

        [Fact]
        public void LeadJoinsAnOpenContestAndMembersCannot()
        {
            using (var session = Open("u_lead2", "ShowContestParticipation"))
            {
                // For this lead the second listed contest shows an active participate button.
                Assert.True(session.Get<GameObject>("ContestList[1].ParticipateButton").activeSelf);
                session.Do("click ContestList[1].Participate");
                Assert.Contains("Contest joined", session.Do("click Participate"));
                // Single proves the join created exactly one entry for c_2.
                Assert.Single(session.Server.World.State["contest_entries"], e => (string)e["contest_id"] == "c_2");

                session.SwitchUser("u_member");
                Show(session, "ShowContestParticipation");
                // After the switch the member's view shows no participate button.
                Assert.False(session.Get<GameObject>("ContestList[0].ParticipateButton").activeSelf);
            }
        }

        [Fact]
        public void ParticipationIsRefusedWhileAContestRuns()
        {
            using (var session = Open("u_lead", "ShowContestParticipation"))
            {
                // The button is hidden because the guild is already in a running contest. The test
                // clicks it anyway, which shows the server also refuses and stores no c_2 entry.
                Assert.False(session.Get<GameObject>("ContestList[0].ParticipateButton").activeSelf);
                session.Do("click ContestList[0].Participate");
                Assert.Contains("Your guild already takes part in a contest.", session.Do("click Participate"));
                Assert.DoesNotContain(session.Server.World.State["contest_entries"], e => (string)e["contest_id"] == "c_2");
            }
        }

        [Fact]
        public void PendingRewardPopsUpOnce()
        {
            using (var session = Open("u_lead", "ShowContests"))
            {
                Assert.Equal("2: 300", Reward(session));
                // The premium balance is read while the reward notification is open.
                Assert.Equal(530u, ServiceLocator.Instance.GetService<IBalanceProvider>().GetBalance(Currency.Premium));
                session.Do("click Close");
                session.Do("click OnCloseClicked");
                session.Do("click ShowContests");
                // After closing, leaving and reopening, the contest window itself is on top, so
                // the notification did not appear again.
                Assert.IsType<GuildContestWindow>(session.Host.Top);
            }
        }

        [Fact]
        public void SettledTierIsTheTierTheClientShows()
        {
            // No window is opened yet, so the end date can be changed before the client loads any
            // contests.
            using (var session = new Session("u_lead"))
            {
                // c_1 ends: g_1 (17 points) is first, g_3 (10 points) second.
                Item(session, "contests", "c_1")["end_date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1;
                Show(session, "ShowContests");
                Assert.Equal("2: 300", Reward(session));
                session.Do("click Close");
                // The first notification shows rank 2 with 300 points; closing it reveals the
                // settled c_1 result, rank 1 worth 500.
                Assert.Equal("1: 500", Reward(session));
            }
        }

        /// <summary>
        /// Fails unless a rewards notification is the top window, then returns the rank and the
        /// points as "rank: points".
        /// </summary>
        private static string Reward(Session session)
        {
            Assert.IsType<GuildContestRewardsNotification>(session.Host.Top);
            return Text(session, "RankReached") + ": " + Text(session, "GuildPoints");
        }
    }
}
