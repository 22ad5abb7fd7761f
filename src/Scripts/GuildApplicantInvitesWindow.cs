/*
 * Lists the guild invites addressed to the current player. Init builds the swipe list provider
 * once, subscribes to the all-invites message, shows the spinner and asks the invite manager for
 * the invites. The message handler then loads the manager's ApplicantInvites into the list and
 * hides the spinner. If the player's username is not validated, a change-name popup appears, and
 * closing it without a change closes this window. A button can open the guild creation window as
 * an overlay.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Messages.Invites;
using GalsaNia.Quatatia.Modules.Guild.Invites;
using GalsaNia.Quatatia.Modules.Settings;
using GalsaNia.Quatatia.Modules.Windows;
using GalsaNia.Quatatia.Services;
using System;
using System.Linq;
using UnityEngine;
using GalsaNia.Quatatia.Modules.Friends.Scripts;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts
{
    public class GuildApplicantInvitesWindow : GuildBaseWindow
    {
        #region Fields

        public GameObject WaitingForServer;
        public SwipeListConfig InviteList;

        private SwipeListContentProvider<GuildApplicantInviteViewModel, VOApplicantGuildInvite> _inviteListContentProvider;
        private IGuildInviteManager _inviteManager;
        private ISettingsManager _settingsManager;

        #endregion

        protected override void registerServices()
        {
            base.registerServices();
            _inviteManager = _serviceLocator.GetService<IGuildManager>().GetInviteManager();
            _settingsManager = _serviceLocator.GetService<ISettingsManager>();
        }

        protected override void Init()
        {
            // The provider is created only while it is null, so a repeated Init reuses it.
            if (_inviteListContentProvider == null)
            {
                _inviteListContentProvider = new SwipeListContentProvider<GuildApplicantInviteViewModel, VOApplicantGuildInvite>(InviteList)
                {
                    UpdateDelegate = UpdateInvite,
                    ResetDelegate = ResetInvite,
                };
            }

            AddSubscribtionForCleanup(_bus.Subscribe<AllApplicantGuildInvitesReceivedMessage>(OnAllGuildInvitesFetched));

            WaitingForServer.SetActive(true);
            _inviteManager.GetAllInvitesForApplicant();

            if (!_settingsManager.Settings.UsernameValidated)
                _bus.Publish(new ShowPopupMessage(this, new NotificationConfig(typeof(ChangeUserNameNotification), new NotificationButton[] { },
                    new StandardNotificationData(true)
                    {
                        Title = Loca.Get("popup_change_name_title"),
                        OnClose = OnChangeUserNotificationClosed,
                        Content = Loca.Get("popup_change_user_name_description"),
                    } as INotificationData)));
        }

        private void OnChangeUserNotificationClosed(INotification notification)
        {
            bool userNameChanged = (notification as ChangeUserNameNotification).UserNameChanged;
            // Closing the popup without changing the name also closes this window.
            if (!userNameChanged)
                OnCloseClicked();
        }

        private void OnAllGuildInvitesFetched(AllApplicantGuildInvitesReceivedMessage msg)
        {
            // Invites are read from the manager, not from the message, and are ordered descending
            // by CreatedByGuild.
            _inviteListContentProvider.UpdateData(_inviteManager.ApplicantInvites.OrderByDescending(i => i.Data.CreatedByGuild));
            InviteList.UpdateDataProvider(_inviteListContentProvider);
            WaitingForServer.SetActive(false);
        }

        private void UpdateInvite(GuildApplicantInviteViewModel comp, VOApplicantGuildInvite data, int index)
        {
            comp.Invite = data;
        }

        private void ResetInvite(GuildApplicantInviteViewModel comp, int index)
        {
            // A recycled cell gets a null invite.
            comp.Invite = null;
        }

        public void GotoGuildCreation()
        {
            _bus.Publish(new Navigate(this, typeof(GuildCreationWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        public void OnDeletedInvite()
        {
            // Shows the spinner after a deletion. Only the next all-invites message hides it
            // again.
            WaitingForServer.SetActive(true);
        }
    }
}
