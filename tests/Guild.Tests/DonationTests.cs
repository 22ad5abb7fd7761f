/*
 * Covers guild donations: starting one, paying with coins plus diamonds, pager limits, refusals,
 * and the paged, filterable history. It reuses Open, Show, Item and Text from ContestTests through
 * a static import, and adds Shown, which collects the messages of the active history rows. Amounts
 * are checked both in the UI and in the server's users and donations documents.
 */
using System;
using System.Linq;
using GalsaNia.Quatatia.Modules.Guild.Donations.Scripts;
using GalsaNia.Scripts.Components;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Guild.Tests.ContestTests;

namespace Guild.Tests
{
    public class DonationTests
    {
        [Fact]
        public void LeadStartsDonatesWithExchangeAndCollects()
        {
            using (var session = Open("u_lead", "ShowDonations"))
            {
                session.Do("click OpenSelectDonateActionPopup");
                session.Do("click DonateActionsConfig[0].OnClick");
                // Yes confirms the start and returns the server's answer; OK dismisses it before
                // the next action.
                Assert.Contains("Donation started", session.Do("press Yes"));
                session.Do("press OK");

                // d_1 has 1200 of 2000: 300 coins and 50 diamonds (500 coins) fill it.
                session.Do("click DonationActionConfig[0].OnDonateClicked");
                session.Do("set DefaultAmountPager 300");
                // Each pager value takes effect through OnAmountChanged. 50 diamonds counting as
                // 500 coins means one diamond is worth 10 coins.
                session.Do("click OnAmountChanged");
                session.Do("set PremiumAmountPager 50");
                session.Do("click OnAmountChanged");
                session.Do("click DonateClicked");
                session.Do("press Yes");
                // The donation reaches its target of 2000, and collecting it is the next step.
                Assert.Equal(2000, (int)Item(session, "donations", "d_1")["donated"]);
                JToken balances = Item(session, "users", "u_lead")["balances"];
                // The coin balance is written out as a sum, which is 19700; 450 diamonds remain.
                Assert.Equal(new[] { 20000 + 500 - 800, 450 }, new[] { (int)balances["default"], (int)balances["premium"] });

                Assert.Contains("Donation collected", session.Do("click DonationActionConfig[0].OnCollectDonationClicked"));
            }
        }

        [Fact]
        public void PagersStopAtTheBalanceAndAtWhatIsMissing()
        {
            // d_1 misses 800 coins; the member has 20 diamonds, worth 200 coins.
            using (var session = Open("u_member", "ShowDonations"))
            {
                session.Do("click DonationActionConfig[0].OnDonateClicked");
                session.Do("set PremiumAmountPager 50");
                session.Do("click OnAmountChanged");
                // The diamond pager stops at the member's 20 diamonds, even though 50 were
                // requested.
                Assert.Equal(20, session.Get<AmountPager>("PremiumAmountPager").CurrentAmount);
                session.Do("set DefaultAmountPager 700");
                session.Do("click OnAmountChanged");
                // The 20 diamonds cover 200 of the 800 missing coins, so the coin pager stops at
                // 800 - 200 = 600 rather than 700.
                Assert.Equal(600, session.Get<AmountPager>("DefaultAmountPager").CurrentAmount);
                // The total counts 600 coins plus 20 diamonds × 10 = 800.
                Assert.Equal("800", Text(session, "TotalAmount"));
            }
        }

        [Fact]
        public void StartIsRefusedBelowTheLevelAndToMembers()
        {
            using (var session = Open("u_lead", "ShowDonations"))
            {
                session.Do("click OpenSelectDonateActionPopup");
                // The second action is shown locked because of the guild level. Pressing Yes still
                // sends the request, so the server's refusal appears.
                Assert.True(session.Get<GameObject>("DonateActionsConfig[1].Lock").activeSelf);
                session.Do("click DonateActionsConfig[1].OnClick");
                Assert.Contains("Your guild's level is too low for this donation.", session.Do("press Yes"));

                session.SwitchUser("u_member");
                Show(session, "ShowDonations");
                // For a member the collect button is disabled, and calling its handler directly is
                // expected to change nothing.
                Assert.False(session.Get<Button>("DonationActionConfig[1].CollectDonation").interactable);
                session.Do("click DonationActionConfig[1].OnCollectDonationClicked");
                session.Do("click OpenSelectDonateActionPopup");
                session.Do("click DonateActionsConfig[0].OnClick");
                session.Do("press Yes");
                // The client asks nothing of the server: no refusal is shown.
                Assert.IsType<GuildDonationRankingWindow>(session.Host.Top);
            }
        }

        [Fact]
        public void HistoryFiltersAndPages()
        {
            using (var session = new Session("u_lead"))
            {
                // 18 older entries: 31 in all, fetched as 15, 14 and 2.
                long old = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2000000;
                for (int i = 0; i < 18; i++)
                {
                    var log = JObject.Parse("{guild_id: 'g_1', type: 'donated', donation_template_id: 'guild_xp_1', params: {member_username: 'Ben', currency: 'default'}}");
                    log["time"] = old - i;
                    log["params"]["amount"] = 100 + i;
                    ((JArray)session.Server.World.State["donation_logs"]).Add(log);
                }

                Show(session, "ShowDonationHistory");
                Assert.Equal(15, Shown(session).Length);
                // The first page holds the 13 newer fixture entries plus amounts 100 and 101, so
                // row 14 shows 101.
                Assert.Equal("Donated 101 coins to Guild experience.", Shown(session)[14]);
                session.Do("click Config.NextPage");
                // The second word of each message is the amount: page two holds 102 through 115,
                // which is 14 rows.
                Assert.Equal(Enumerable.Range(102, 14).Select(a => a.ToString()), Shown(session).Select(m => m.Split(' ')[1]));
                session.Do("click Config.NextPage");
                Assert.Equal(new[] { "116", "117" }, Shown(session).Select(m => m.Split(' ')[1]));
                session.Do("click Config.PreviousPage");
                session.Do("click Config.PreviousPage");
                // Two steps back land on the first page again, with the same row 14.
                Assert.Equal("Donated 101 coins to Guild experience.", Shown(session)[14]);

                session.Do("set FilterDropdown[0].Toggle false");
                session.Do("click UpdateLog");
                // Clearing the first filter and refreshing leaves five start and collect entries;
                // the donated entries were behind that filter.
                Assert.Equal(new[] { "Started", "Started", "Started", "Collected", "Started" }, Shown(session).Select(m => m.Split(' ')[0]));
            }
        }

        /// <summary>
        /// Walks the direct children of Config and skips inactive rows, so rows left hidden on a
        /// short page are not counted. Every active row must carry a GuildHistoryLogEntry.
        /// </summary>
        private static string[] Shown(Session session)
        {
            return session.Get<Component>("Config").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
                .Select(t => t.GetComponent<GuildHistoryLogEntry>().Message.text).ToArray();
        }
    }
}
