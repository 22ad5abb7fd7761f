/*
 * Drives the guild message board through a Session the way a user would, by typed commands that
 * open windows, click view-model methods and fill fields, and then checks both the rows the board
 * shows and the notifications held in the server's world state. Other users act by calling
 * World.Call directly, which changes the server but not the screen, so a tick or a reopen must
 * follow before their changes show. SwitchUser changes who plays mid-test.
 */
using System.Linq;
using GalsaNia.Quatatia.Modules.Guild.Notification;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Guild.Tests
{
    public class BoardTests
    {
        /// <summary>
        /// Reads the server's notification list as a whole, with no filter by guild; pinnedOnly
        /// keeps only entries whose pinned flag is true.
        /// </summary>
        private static JToken[] Posts(Session session, bool pinnedOnly = false)
        {
            return session.Server.World.State["notifications"].Where(n => !pinnedOnly || (bool)n["pinned"]).ToArray();
        }

        /// <summary>
        /// Only active children of the list count as rows, matching what the Host's List[i] paths
        /// index.
        /// </summary>
        private static GuildNotificationViewModel[] Rows(Session session)
        {
            return Board(session).NotificationList.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
                .Select(t => t.GetComponent<GuildNotificationViewModel>()).ToArray();
        }

        /// <summary>
        /// Top gives a shown popup ahead of any window, so this cast fails while a popup is open;
        /// the tests press OK before looking at the board again.
        /// </summary>
        private static GuildNotificationWindow Board(Session session)
        {
            return (GuildNotificationWindow)session.Host.Top;
        }

        private static void OpenBoard(Session session)
        {
            session.Do("open GuildOverviewWindow");
            session.Do("click ShowMessageBoard");
        }

        [Fact]
        public void MembersPostStickerAndSeeEachOthersPosts()
        {
            using (var session = new Session("u_member"))
            {
                OpenBoard(session);
                // An empty message sends nothing and opens no popup: the board stays on top.
                session.Do("click SendNotificationClicked");
                Assert.Same(Board(session), session.Host.Top);

                session.Do("set UserMessageField Hello from Lea");
                session.Do("click SendNotificationClicked");
                Assert.Equal("Hello from Lea", Rows(session).Last().MessageText.text);
                // After a send the input field is cleared.
                Assert.Equal(string.Empty, Board(session).UserMessageField.text);

                session.Do("click OnShowStickersClicked");
                session.Do("click StickerList[1].OnClick");
                Assert.Equal("sticker_heart", Rows(session).Last().StickerImage.sprite.name);
                Assert.False(Board(session).StickerSelectionBase.activeSelf);

                // A post by the co-lead with text and no sticker goes straight into the server;
                // the member's board only shows it after the tick below.
                session.Server.World.Call("u_colead", "guild", "sendUserNotification", new JArray("g_1", "Hi Lea", 0));
                session.Do("tick");
                Assert.Equal("Hi Lea", Rows(session).Last().MessageText.text);
                // The writer's name shows with a leading "- ".
                Assert.Equal("- Ben", Rows(session).Last().UsernameText.text);
            }
        }

        [Fact]
        public void RemovedMemberSeesTheBoardFailWithoutASpinnerLeft()
        {
            using (var session = new Session("u_member"))
            {
                // Removed before the next tick, both fetches and the post fail.
                session.Do("open GuildOverviewWindow");
                // Deleting the member's entry as the lead takes the user out of g_1 while the
                // overview is still open, so the board's requests are refused.
                session.Server.World.Call("u_lead", "guild", "deleteMember", new JArray("m_member"));
                Assert.Contains("not loaded", session.Do("click ShowMessageBoard"));
                // One OK for each of the two failed fetches.
                session.Do("press OK");
                session.Do("press OK");
                // A failed request must still hide the waiting spinner.
                Assert.False(Board(session).WaitingForServer.activeSelf);

                session.Do("set UserMessageField Bye");
                Assert.Contains("not sent", session.Do("click SendNotificationClicked"));
                session.Do("press OK");
                Assert.False(Board(session).WaitingForServer.activeSelf);
            }
        }

        [Fact]
        public void MemberDeletesOnlyOwnPostsAndOfficerPinsUpToTheLimit()
        {
            using (var session = new Session("u_member"))
            {
                OpenBoard(session);
                // The two pinned posts come first, then the others from the oldest on: 3 is Lea's, 4 Ben's.
                session.Do("click NotificationList[4].OnSelected");
                // On another user's post, a plain member can neither delete nor pin.
                Assert.False(session.Get<Button>("DeleteMessage").interactable);
                Assert.False(session.Get<Button>("PinMessage").interactable);
                session.Do("click NotificationList[3].OnSelected");
                Assert.True(session.Get<Button>("DeleteMessage").interactable);
                session.Do("click DeleteNotification");
                Assert.DoesNotContain(Posts(session), n => (string)n["_id"] == "n_3");

                // The co-lead opens the board afresh, so the rows reflect the deletion above.
                session.SwitchUser("u_colead");
                OpenBoard(session);
                session.Do("click NotificationList[2].OnSelected");
                session.Do("click PinNotification");
                // Pinning the third row raises the pinned count from two to three.
                Assert.Equal(3, Posts(session, true).Length);
                session.Do("click NotificationList[3].OnSelected");
                // A fourth pin is refused with a popup and leaves the server unchanged.
                Assert.Contains("Too many pinned posts", session.Do("click PinNotification"));
                session.Do("press OK");
                Assert.Equal(3, Posts(session, true).Length);

                session.Do("click NotificationList[0].OnSelected");
                // Pinning an already pinned post unpins it: three becomes two.
                session.Do("click PinNotification");
                Assert.Equal(2, Posts(session, true).Length);
                // Row 0 is still a pinned post, since pinned rows lead; its text is kept to check
                // that the delete removes it from the screen.
                string pinned = Rows(session)[0].MessageText.text;
                session.Do("click NotificationList[0].OnSelected");
                session.Do("click DeleteNotification");
                Assert.DoesNotContain(Rows(session), r => r.MessageText.text == pinned);
            }
        }

        [Fact]
        public void PinnedPostsBeyondTheNewestPageAreMergedOnce()
        {
            using (var session = new Session("u_member"))
            {
                // The newest page holds n_7 and the pinned n_6; the pinned list adds n_1 once.
                session.Server.World.State["constants"]["guild_notification_page_size"] = 2;
                OpenBoard(session);
                // A duplicate of n_6 would give four rows instead of these three.
                Assert.Equal(new[] { "Welcome", "Contest", "I" }, Rows(session).Select(r => r.MessageText.text.Split(' ')[0]));
            }
        }
    }
}
