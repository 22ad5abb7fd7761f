using System;
using System.Linq;
using GalsaNia.Quatatia.Modules.Guild.Contests;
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

        internal static void Show(Session session, string show)
        {
            session.Do("menu");
            session.Do("menu 0");
            session.Do("click " + show);
        }

        internal static JToken Item(Session session, string list, string id)
        {
            return session.Server.World.State[list].Single(o => (string)o["_id"] == id);
        }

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
                session.Do("set ListConfig[1].Pager 3");
                session.Do("click ListConfig[1].OnPagerUpdated");
                session.Do("click Donate");
                Assert.Equal(12, (int)Item(session, "users", "u_member")["statistics"]["guild_contest_cards_donated"]);

                session.Do("click ContestList[0].ShowGuildRanking");
                Assert.Equal("Lea 7 2", Text(session, "ListConfig[1].Username") + " " + Text(session, "ListConfig[1].Score") + " " + Text(session, "ListConfig[1].RankText"));
                session.Do("click Close");
                session.Do("click ContestList[0].ShowGlobalRanking");
                Assert.Equal("Zoo Keepers 20", Text(session, "ListConfig[0].Guildname") + " " + Text(session, "ListConfig[0].ScoreText"));
                session.Do("click Close");
                session.Do("click ContestList[0].ShowRewards");
                Assert.Equal("Your guild's rank: 1", Text(session, "RankText"));
                Assert.True(session.Get<Image>("RewardsListConfig[0].HighlightedBg").enabled);
                session.Do("click Close");

                session.Do("click ContestList[0].Donate");
                session.Do("click ListConfig[0].GotoShop");
                Assert.Equal("ShopWindow", session.Host.Top.GetType().Name);
                Assert.Equal("1", Text(session, "OwnedAmount"));
            }
        }

        [Fact]
        public void LeadJoinsAnOpenContestAndMembersCannot()
        {
            using (var session = Open("u_lead2", "ShowContestParticipation"))
            {
                Assert.True(session.Get<GameObject>("ContestList[1].ParticipateButton").activeSelf);
                session.Do("click ContestList[1].Participate");
                Assert.Contains("Contest joined", session.Do("click Participate"));
                Assert.Single(session.Server.World.State["contest_entries"], e => (string)e["contest_id"] == "c_2");

                session.SwitchUser("u_member");
                Show(session, "ShowContestParticipation");
                Assert.False(session.Get<GameObject>("ContestList[0].ParticipateButton").activeSelf);
            }
        }

        [Fact]
        public void ParticipationIsRefusedWhileAContestRuns()
        {
            using (var session = Open("u_lead", "ShowContestParticipation"))
            {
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
                Assert.Equal(530, (int)Item(session, "users", "u_lead")["balances"]["premium"]);
                session.Do("click Close");
                session.Do("click OnCloseClicked");
                session.Do("click ShowContests");
                Assert.IsType<GuildContestWindow>(session.Host.Top);
            }
        }

        [Fact]
        public void SettledTierIsTheTierTheClientShows()
        {
            using (var session = new Session("u_lead"))
            {
                // c_1 ends: g_1 (17 points) is first, g_3 (10 points) second.
                Item(session, "contests", "c_1")["end_date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1;
                Show(session, "ShowContests");
                Assert.Equal("2: 300", Reward(session));
                session.Do("click Close");
                Assert.Equal("1: 500", Reward(session));
                Assert.Equal(1500 + 500, (int)Item(session, "guilds", "g_1")["xp"]);
                Assert.Equal(2300 + 300, (int)Item(session, "guilds", "g_3")["xp"]);
            }
        }

        private static string Reward(Session session)
        {
            Assert.IsType<GuildContestRewardsNotification>(session.Host.Top);
            return Text(session, "RankReached") + ": " + Text(session, "GuildPoints");
        }
    }
}
