/*
 * Tests guild creation, the overview window and membership changes that the client learns of by
 * polling. Client state is read through the service locator: IGuildManager for the guild and the
 * user's membership, IBalanceProvider for premium currency. That state is compared with server
 * JSON and UI text. Actions by other users are run with World.Call while holding a lock on the
 * world, and a later tick command lets the client notice them.
 */
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Payment;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Xunit;

namespace Guild.Tests
{
    public class CreationTests
    {
        /// <summary>
        /// Looked up on every read rather than cached, so each access gets the instance registered
        /// at that moment, including after SwitchUser.
        /// </summary>
        private static IGuildManager GuildManager
        {
            get { return ServiceLocator.Instance.GetService<IGuildManager>(); }
        }

        private static uint Premium
        {
            get { return ServiceLocator.Instance.GetService<IBalanceProvider>().GetBalance(Currency.Premium); }
        }

        [Fact]
        public void CreatingAGuildChargesAndShowsItsOverview()
        {
            using (var session = new Session("u_free"))
            {
                session.Do("open GuildCreationWindow");
                var creation = (GuildCreationWindow)session.Host.Top;
                // The price is 100. The balance later falls to 200, and the refused-creation test
                // shows this user starts with 300.
                Assert.Equal("100", session.Get<Text>("PriceDisplay.Amount").text);
                session.Do("set GuildName Zoo Friends");
                session.Do("set LanguageDropdown de");
                session.Do("click CreateGuild");
                Assert.Equal("Found the guild Zoo Friends?", session.Get<Text>("Content").text);
                session.Do("press Yes");

                // The waiting indicator is still active on the creation window after success, even
                // though the overview is now on top.
                Assert.True(creation.WaitingForServerInfo.activeSelf);
                Assert.IsType<GuildOverviewWindow>(session.Host.Top);
                Assert.Equal("Zoo Friends", session.Get<Text>("GuildName").text);
                // 1/10: the founder is the only member of a guild with ten places.
                Assert.Equal("1/10", session.Get<Text>("Members").text);
                Assert.Equal("de", session.Get<Dropdown>("LanguageDropdown").captionText.text);
                Assert.Equal(GuildMemberRole.Lead, GuildManager.UserMember.Role);
                Assert.Equal(200u, Premium);
            }
        }

        [Fact]
        public void RefusedCreationRefundsThePriceAndShortBalanceSendsNothing()
        {
            using (var session = new Session("u_free"))
            {
                session.Do("open GuildCreationWindow");
                var creation = (GuildCreationWindow)session.Host.Top;
                // The lowercase "zoo keepers" is refused as a duplicate of an existing guild, so
                // the name check ignores case.
                session.Do("set GuildName zoo keepers");
                session.Do("click CreateGuild");
                session.Do("press Yes");

                Assert.Equal("A guild with this name already exists.", session.Get<Text>("Content").text);
                Assert.False(creation.WaitingForServerInfo.activeSelf);
                // The balance is back at 300 and no guild is set on the client.
                Assert.Equal(300u, Premium);
                Assert.Null(GuildManager.Guild);
                session.Do("press OK");
                session.Do("click CreateGuild");
                session.Do("press Yes");
                session.Do("press OK");
                // A second refused attempt still leaves the creation window on top, so failures do
                // not close it.
                Assert.Same(creation, session.Host.Top);

                // This user holds 5 premium, less than the price of 100.
                session.SwitchUser("u_poor");
                int guilds = ((JArray)session.Server.World.State["guilds"]).Count;
                session.Do("open GuildCreationWindow");
                creation = (GuildCreationWindow)session.Host.Top;
                session.Do("set GuildName Poor Guild");
                session.Do("click CreateGuild");
                session.Do("press Yes");

                Assert.Equal("Not enough diamonds", session.Get<Text>("Title").text);
                Assert.False(creation.WaitingForServerInfo.activeSelf);
                Assert.Equal(5u, Premium);
                // The guild count is unchanged, so no guild was created for the short balance.
                Assert.Equal(guilds, ((JArray)session.Server.World.State["guilds"]).Count);
            }
        }

        [Fact]
        public void OverviewSavesDescriptionAndLanguage()
        {
            using (var session = new Session("u_lead"))
            {
                session.Do("menu");
                session.Do("menu 0");
                Assert.Equal("Zoo Keepers", session.Get<Text>("GuildName").text);
                Assert.Equal("3/10", session.Get<Text>("Members").text);
                // The lead sees the invites button.
                Assert.True(session.Get<Button>("InvitesButton").gameObject.activeSelf);
                session.Do("set DescriptionField Lions first.");
                session.Do("set LanguageDropdown fr");
                // Description and language are saved together by one click, then read back from
                // the client's guild.
                session.Do("click SaveDescriptionAndLanguage");

                Assert.Equal("Lions first.", GuildManager.Guild.Description);
                Assert.Equal("fr", GuildManager.Guild.LanguageCode);

                session.SwitchUser("u_member");
                session.Do("menu");
                session.Do("menu 0");
                Assert.Equal("Lions first.", session.Get<InputField>("DescriptionField").text);
                // A member sees the saved description but cannot edit it, and has no invites
                // button.
                Assert.False(session.Get<InputField>("DescriptionField").interactable);
                Assert.False(session.Get<Button>("InvitesButton").gameObject.activeSelf);
            }
        }

        [Fact]
        public void JoiningAndRemovalAreSeenOnTicks()
        {
            using (var session = new Session("u_newbie"))
            {
                // Every direct World.Call in these tests is made while holding the world's lock.
                lock (session.Server.World)
                {
                    // The lead accepts invite i_newbie_g1 on the server; the newbie's client shows
                    // nothing until the next tick.
                    session.Server.World.Call("u_lead", "guild", "acceptInvite", new JArray("g_1", "i_newbie_g1"));
                }

                session.Do("tick");
                Assert.Equal("Welcome to Zoo Keepers!", session.Get<Text>("Content").text);
                session.Do("press Great!");
                Assert.IsType<GuildOverviewWindow>(session.Host.Top);
                Assert.Equal("4/10", session.Get<Text>("Members").text);
                session.Do("click ShowMembers");

                lock (session.Server.World)
                {
                    // Removes the session user by the member id held in the client's guild
                    // manager.
                    session.Server.World.Call("u_lead", "guild", "deleteMember", new JArray((string)GuildManager.UserMember.Id));
                }

                session.Do("tick");
                Assert.Equal("You are no longer a member of Zoo Keepers.", session.Get<Text>("Content").text);
                // After removal, no window is left open and the client holds no guild.
                Assert.Empty(session.Host.Game.WindowManager.Windows);
                Assert.Null(GuildManager.Guild);
            }
        }
    }
}
