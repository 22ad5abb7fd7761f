/*
 * Drives the game through a Session as one seed user and checks the guild member list, role
 * changes, removals, founding a new guild and park visits against both the UI and the server's
 * world state. Each test opens the guild overview, shows the members and picks list slots by
 * index, where the seed puts the lead at 0, the co-lead at 1 and Lea at 2. Role changes and
 * removals are checked in the server's stored JSON through Role, and in the local state through
 * the guild manager.
 */
using System.Linq;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Guild.Donations.Scripts;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Park;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Xunit;

namespace Guild.Tests
{
    public class MemberTests
    {
        /// <summary>
        /// Looked up from the service locator on every read rather than cached, so reads made after
        /// SwitchUser go to whatever is registered at that moment.
        /// </summary>
        private static IGuildManager GuildManager
        {
            get { return ServiceLocator.Instance.GetService<IGuildManager>(); }
        }

        /// <summary>
        /// Reads the raw role number from the server's stored members rather than the client;
        /// Single throws when the id has no entry or several. The tests below read 2 for a co-lead
        /// and 3 for the lead.
        /// </summary>
        private static int Role(Session session, string memberId)
        {
            return (int)session.Server.World.State["members"].Single(m => (string)m["_id"] == memberId)["role"];
        }

        /// <summary>
        /// The overview window has to be opened before ShowMembers can be clicked on it.
        /// </summary>
        private static void OpenMembers(Session session)
        {
            session.Do("open GuildOverviewWindow");
            session.Do("click ShowMembers");
        }

        /// <summary>
        /// The slot is selected first so that the role button acts on that slot's member.
        /// </summary>
        private static void EditMember(Session session, int slot)
        {
            session.Do("click MemberListConfig[" + slot + "].OnSlotClicked");
            session.Do("click OnRoleClicked");
        }

        [Fact]
        public void LeadSeesSlotsActionsAndRanking()
        {
            using (var session = new Session("u_lead"))
            {
                OpenMembers(session);
                session.Do("click MemberListConfig[2].OnSlotClicked");
                Assert.Equal("Lea", session.Get<Text>("DetailView.Name").text);
                Assert.True(session.Get<Button>("RoleButton").gameObject.activeSelf);
                // Mia gave 4500 default and 50 premium, which counts 25 times.
                Assert.Equal("5.750", session.Get<GuildDonationEntryViewModel>("DonationRankingConfig[0]").Donation.text);

                // Slot 3 holds no member in the seed world, so clicking it opens the invites
                // window, which is closed again before paging.
                session.Do("click MemberListConfig[3].OnSlotClicked");
                Assert.IsType<GuildInvitesWindow>(session.Host.Top);
                session.Do("click OnCloseClicked");

                // Ten open slots and one locked: the eleventh is the fifth on the second page.
                session.Do("click MemberListConfig.NextPage");
                Assert.True(session.Get<GuildMemberSlotViewModel>("MemberListConfig[4]").Data.Locked);
                // A locked slot opens the donation ranking window.
                session.Do("click MemberListConfig[4].OnSlotClicked");
                Assert.IsType<GuildDonationRankingWindow>(session.Host.Top);
            }
        }

        [Fact]
        public void LeadChangesARoleAndHandsOverTheLead()
        {
            using (var session = new Session("u_lead"))
            {
                OpenMembers(session);
                EditMember(session, 2);
                session.Do("set RoleCoLead true");
                session.Do("click OnSaveRole");
                // Making Lea co-lead stores raw role 2 on the server.
                Assert.Equal(2, Role(session, "m_member"));

                EditMember(session, 1);
                session.Do("set RoleLead true");
                session.Do("click OnSaveRole");
                // Handing over the lead asks for confirmation, so the co-lead still reads 2 until
                // Yes is pressed.
                Assert.Equal(2, Role(session, "m_colead"));
                session.Do("press Yes");
                // After the confirmation the roles swap: the old lead becomes co-lead (2) and the
                // old co-lead becomes lead (3), and the local user's member follows as CoLead.
                Assert.Equal(new[] { 2, 3 }, new[] { Role(session, "m_lead"), Role(session, "m_colead") });
                Assert.Equal(GuildMemberRole.CoLead, GuildManager.UserMember.Role);
            }
        }

        [Fact]
        public void RemovedOfficersInvitesCloseAndTheLastMemberFoundsAnew()
        {
            using (var session = new Session("u_colead"))
            {
                session.Do("open GuildOverviewWindow");
                session.Do("click ShowInvites");
                // The server acts as the lead and removes the co-lead while the invites window is
                // open. The next tick reports it and closes every window.
                session.Server.World.Call("u_lead", "guild", "deleteMember", new JArray("m_colead"));
                Assert.Contains("Guild left", session.Do("tick"));
                Assert.Empty(session.Host.Game.WindowManager.Windows);

                // With the co-lead gone, slot 1 now holds Lea, so deleting it leaves the lead
                // alone.
                session.SwitchUser("u_lead");
                session.Do("tick");
                OpenMembers(session);
                EditMember(session, 1);
                session.Do("click OnDeleteMember");
                session.Do("press Yes");
                Assert.Single(GuildManager.Guild.Members);
                // An empty slot shows the guild's invites.
                session.Do("click MemberListConfig[1].OnSlotClicked");
                session.Do("click OnCloseClicked");

                // The only member gets a leave button. Leaving as the last member deletes guild
                // g_1 from the server.
                session.Do("click MemberListConfig[0].OnSlotClicked");
                Assert.True(session.Get<Button>("LeaveButton").gameObject.activeSelf);
                session.Do("click OnLeaveClicked");
                Assert.Contains("Guild left", session.Do("press Yes"));
                Assert.DoesNotContain(session.Server.World.State["guilds"], g => (string)g["_id"] == "g_1");

                // After the notice is dismissed, a new guild is founded, and its invites list
                // starts empty.
                session.Do("press OK");
                session.Do("open GuildCreationWindow");
                session.Do("set GuildName Mia Club");
                session.Do("click CreateGuild");
                session.Do("press Yes");
                session.Do("click ShowInvites");
                Assert.Empty(GuildManager.GetInviteManager().GuildInvites);
            }
        }

        [Fact]
        public void MemberVisitsAMembersParkAndReturns()
        {
            using (var session = new Session("u_member"))
            {
                OpenMembers(session);
                session.Do("click MemberListConfig[1].OnSlotClicked");
                // Visiting switches to the member instance and shows the visited member's name on
                // the HUD.
                session.Do("click OnVisitClicked");
                var instances = ServiceLocator.Instance.GetService<IInstanceManager>();
                Assert.Equal(InstanceType.GuildMember, instances.Current.Type);
                Assert.Equal("Ben", session.Host.Game.Hud.MemberName.text);

                session.Do("click Leave");
                // Leaving returns to the main instance, hides the name and brings the member
                // window back on top.
                Assert.Equal(InstanceType.Main, instances.Current.Type);
                Assert.False(session.Host.Game.Hud.MemberName.gameObject.activeSelf);
                Assert.IsType<GuildMemberWindow>(session.Host.Top);
            }
        }

        [Fact]
        public void RefusedRoleChangeFetchesTheMembersAndClosesThePopup()
        {
            using (var session = new Session("u_lead"))
            {
                OpenMembers(session);
                EditMember(session, 2);
                // Lea leaves while the popup is open, so the server knows no such member.
                session.Server.World.Call("u_member", "guild", "deleteMember", new JArray("m_member"));
                session.Do("set RoleCoLead true");
                session.Do("click OnSaveRole");

                // The refused save closes the role popup, leaving the member window on top, and
                // the refetched list holds two members with slot 2 now empty.
                Assert.IsType<GuildMemberWindow>(session.Host.Top);
                Assert.Equal(2, GuildManager.Guild.Members.Count());
                Assert.Null(session.Get<GuildMemberSlotViewModel>("MemberListConfig[2]").Data.Member);
            }
        }
    }
}
