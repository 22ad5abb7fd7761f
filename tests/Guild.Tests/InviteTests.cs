/*
 * Covers both sides of guild invitations. Users search, apply, withdraw and accept; leads answer
 * applications, invite by search text and visit applicants. Invites reads server invites for one
 * user. Apply runs the search-and-apply path from the second menu entry and returns the output of
 * the final click, so callers can check the server's answer. Server documents and UI text are
 * checked side by side.
 */
using System.Linq;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Guild.Tests
{
    public class InviteTests
    {
        private static IGuildManager GuildManager
        {
            get { return ServiceLocator.Instance.GetService<IGuildManager>(); }
        }

        /// <summary>
        /// Filters the server's invites by user_id; ToArray fixes the result at the moment of the
        /// call.
        /// </summary>
        private static JToken[] Invites(Session session, string userId)
        {
            return session.Server.World.State["invites"].Where(i => (string)i["user_id"] == userId).ToArray();
        }

        /// <summary>
        /// Always picks the first suggestion and sends the same message, so the search text must
        /// match the intended guild first.
        /// </summary>
        private static string Apply(Session session, string guildName)
        {
            session.Do("menu");
            session.Do("menu 1");
            session.Do("set GuildNameField " + guildName);
            session.Do("click Search");
            session.Do("click SuggestionList[0].OnClick");
            session.Do("set MessageField Sam here");
            return session.Do("click Apply");
        }

        [Fact]
        public void UserFindsAGuildAndApplies()
        {
            using (var session = new Session("u_poor"))
            {
                session.Do("menu");
                session.Do("menu 1");
                session.Do("set GuildNameField keep");
                session.Do("click Search");
                // The partial text "keep" finds the guild as the first suggestion.
                Assert.Equal("Zoo Keepers", session.Get<Text>("SuggestionList[0].GuildName").text);
                session.Do("click SuggestionList[0].OnClick");
                Assert.Equal("Mia", session.Get<Text>("LeadName").text);
                session.Do("set MessageField Sam here");

                Assert.Contains("Application sent", session.Do("click Apply"));
                JToken invite = Invites(session, "u_poor").Single();
                // The stored invite holds the chosen guild and the typed message.
                Assert.Equal(new[] { "g_1", "Sam here" }, new[] { (string)invite["guild_id"], (string)invite["message"] });
            }
        }

        [Fact]
        public void ApplicantWithdrawsAndAcceptsAnInvitation()
        {
            using (var session = new Session("u_newbie"))
            {
                // A user whose name is not validated is asked for one; closing unchanged closes the window.
                session.Do("menu");
                session.Do("menu 0");
                Assert.Equal("Player4711", session.Get<InputField>("NameInput").text);
                session.Do("click Close");
                Assert.Empty(session.Host.Game.WindowManager.Windows);

                session.SwitchUser("u_free");
                session.Do("menu");
                session.Do("menu 0");
                Assert.Equal("Night Owls", session.Get<Text>("InviteList[1].GuildName").text);
                session.Do("click InviteList[1].OnWithdrawClicked");
                // Withdrawing the second listed invite leaves only i_g1_free on the server.
                Assert.Equal(new[] { "i_g1_free" }, Invites(session, "u_free").Select(i => (string)i["_id"]));

                Assert.Equal("Zoo Keepers", session.Get<Text>("InviteList[0].GuildName").text);
                Assert.Contains("Invitation accepted", session.Do("click InviteList[0].OnAcceptClicked"));
                Assert.Equal("g_1", (string)GuildManager.Guild.Id);
                // After the accept, the tasks output shows the join task at progress 1.
                Assert.Contains("0: Join a guild <icon_guild_application> progress 1", session.Do("tasks"));
            }
        }

        [Fact]
        public void LeadSeesNewsAnswersApplicationsInvitesAndVisits()
        {
            using (var session = new Session("u_lead"))
            {
                // The lead's first tick happens before any application exists.
                session.Do("tick");
                session.SwitchUser("u_poor");
                Apply(session, "keep");
                session.SwitchUser("u_lead");
                session.Do("menu");
                session.Do("menu 0");
                session.Do("tick");
                // The new-invites marker is active after the tick that follows the application.
                Assert.True(session.Get<GameObject>("NewInvitesMarker").activeSelf);

                session.Do("click ShowInvites");
                Assert.Equal("Sam", session.Get<Text>("InvitesList[1].Username").text);
                Assert.Contains("Application accepted", session.Do("click InvitesList[1].OnAcceptClicked"));
                session.Do("press OK");
                // Accepting stores a member document that links the applicant to g_1.
                Assert.Contains(session.Server.World.State["members"], m => (string)m["user_id"] == "u_poor" && (string)m["guild_id"] == "g_1");
                Assert.Contains("Application declined", session.Do("click InvitesList[0].OnDeclineClicked"));
                session.Do("press OK");
                // Declining the other row removes every invite of u_newbie.
                Assert.Empty(Invites(session, "u_newbie"));

                session.Do("set UserSearchField NEW-2002");
                // The lead invites a user found by the search text.
                Assert.Contains("Invitation sent", session.Do("click SendInviteToUser"));
                session.Do("press OK");

                Assert.Equal("Player4711", session.Get<Text>("InvitesList[1].Username").text);
                session.Do("click InvitesList[1].OnVisitClicked");
                // Visiting shows the applicant's name on the applicant HUD.
                Assert.Equal("Player4711", session.Host.Game.ApplicantHud.ApplicantName.text);
                session.Do("click Leave");
                Assert.IsType<GuildInvitesWindow>(session.Host.Top);
                // Leave returns to the invites window and hides the applicant name.
                Assert.False(session.Host.Game.ApplicantHud.ApplicantName.gameObject.activeSelf);
            }
        }

        [Fact]
        public void FullGuildTakesNoMember()
        {
            using (var session = new Session("u_lead3"))
            {
                session.Do("menu");
                session.Do("menu 0");
                session.Do("click ShowInvites");
                Assert.Contains("Your guild is full.", session.Do("click InvitesList[0].OnAcceptClicked"));
                // The refused accept leaves the invite to g_3 in place.
                Assert.Single(Invites(session, "u_free"), i => (string)i["guild_id"] == "g_3");

                session.SwitchUser("u_poor");
                Assert.Contains("This guild is full.", Apply(session, "night"));
                // Applying to a full guild is refused and stores no invite.
                Assert.Empty(Invites(session, "u_poor"));
            }
        }

        [Fact]
        public void GuildInvitesShowAfterARestartWithoutNews()
        {
            // The last invite news is kept between runs; the invites are fetched anyway.
            using (var session = new Session("u_lead"))
            {
                session.Do("tick");
                // Switching to the same user after a tick gives a fresh client for u_lead, and its
                // invites list still loads.
                session.SwitchUser("u_lead");
                session.Do("menu");
                session.Do("menu 0");
                session.Do("click ShowInvites");
                Assert.Equal("Player4711", session.Get<Text>("InvitesList[0].Username").text);
            }
        }
    }
}
