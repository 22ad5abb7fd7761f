/*
 * Checks what the game shows right after it starts, which depends on whether the user is in a
 * guild: the loaded guild and member, the building menu's guild entries, and the buttons of a
 * building that is not yet finished. SwitchUser restarts the game on the same world, so the member
 * and the guild-free user are compared within one test.
 */
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Park.Buildings;
using Xunit;

namespace Guild.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Resolved anew on each read, so after SwitchUser it reflects the restarted game.
        /// </summary>
        private static IGuildManager GuildManager
        {
            get { return ServiceLocator.Instance.GetService<IGuildManager>(); }
        }

        [Fact]
        public void StartLoadsTheMembersGuild()
        {
            using (var session = new Session("u_member"))
            {
                Assert.Equal("g_1", (string)GuildManager.Guild.Id);
                Assert.Equal("u_member", (string)GuildManager.UserMember.UserId);
                Assert.Equal(GuildMemberRole.Member, GuildManager.UserMember.Role);

                // The guild-free user starts with no guild loaded.
                session.SwitchUser("u_free");
                Assert.Null(GuildManager.Guild);
            }
        }

        [Fact]
        public void BuildingMenuEntersTheGuildOrTheInvites()
        {
            using (var session = new Session("u_member"))
            {
                // A member's menu offers both the enter entry and the list entry, and entry 0
                // opens the guild overview.
                Assert.Contains("<icon_guild_enter>", session.Do("menu"));
                Assert.Contains("<icon_guild_list>", session.Do("menu"));
                session.Do("menu 0");
                Assert.IsType<GuildOverviewWindow>(session.Host.Top);

                // Without a guild, entry 0 opens the applicant invites window and entry 1 opens
                // the guild search. Each pick follows a fresh menu listing.
                session.SwitchUser("u_free");
                session.Do("menu");
                session.Do("menu 0");
                Assert.IsType<GuildApplicantInvitesWindow>(session.Host.Top);
                session.Do("menu");
                session.Do("menu 1");
                Assert.IsType<GuildSearchWindow>(session.Host.Top);
            }
        }

        [Fact]
        public void UnfinishedBuildingOffersNoGuildButtons()
        {
            // The session only starts the game so that the message bus service exists. The
            // building is built directly in the test.
            using (new Session("u_member"))
            {
                // The completion time lies ahead of now, so the building counts as unfinished and
                // the module returns no buttons.
                var building = new BuildingDataProvider(new VOBuilding { CompletionTime = new EpochTime(EpochTime.NOW().ToLong() + 60) });
                var module = new GuildBuildingModule(building, ServiceLocator.Instance.GetService<GalsaNia.Core.Messages.IMessageBus>());
                Assert.Empty(module.GetButtonConfig());
            }
        }
    }
}
