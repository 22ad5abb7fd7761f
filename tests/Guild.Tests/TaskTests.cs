/*
 * Reads the task list, whose lines run as index, title, icon, progress and an optional
 * description. It checks that each task opens its window and that progress follows both the user's
 * actions and statistics changed on the server. The member's progress comes from the seed world,
 * and the guild-free user is checked after SwitchUser.
 */
using System.Linq;
using GalsaNia.Quatatia.Modules.Guild.Contests;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Settings.Scripts;
using Xunit;

namespace Guild.Tests
{
    public class TaskTests
    {
        [Fact]
        public void TasksShowProgressAndOpenTheirWindows()
        {
            using (var session = new Session("u_member"))
            {
                string tasks = session.Do("tasks");
                Assert.Contains("0: Join a guild <icon_guild_application> progress 1", tasks);
                Assert.Contains("1: Donate cards in a guild contest <icon_guild_competition> progress 9 (Give animal cards to your guild's contest.)", tasks);
                // The profile task starts at 0 and reaches 1 once the profile window has been
                // opened and closed.
                Assert.Contains("2: Change your profile picture <icon_category_hair> progress 0", tasks);

                session.Do("task 0");
                Assert.IsType<GuildApplicantInvitesWindow>(session.Host.Top);
                session.Do("task 1");
                Assert.IsType<GuildContestWindow>(session.Host.Top);
                session.Do("task 2");
                Assert.IsType<ProfileWindow>(session.Host.Top);
                session.Do("click OnCloseClicked");
                Assert.Contains("2: Change your profile picture <icon_category_hair> progress 1", session.Do("tasks"));

                // The statistic is changed directly in the server's state, and a tick is needed
                // before the task list shows 12.
                session.Server.World.State["users"].First(u => (string)u["_id"] == "u_member")["statistics"]["guild_contest_cards_donated"] = 12;
                session.Do("tick");
                Assert.Contains("1: Donate cards in a guild contest <icon_guild_competition> progress 12", session.Do("tasks"));

                session.SwitchUser("u_free");
                Assert.Contains("0: Join a guild <icon_guild_application> progress 0", session.Do("tasks"));
                // Without a guild, task 1 leads to the applicant invites window instead of the
                // contest window.
                session.Do("task 1");
                Assert.IsType<GuildApplicantInvitesWindow>(session.Host.Top);
            }
        }
    }
}
