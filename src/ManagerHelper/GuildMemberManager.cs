/*
 * Keeps the client-side member list of the current guild and the current user's own member entry,
 * and turns member actions into GuildService calls and message-bus messages. Initialize must run
 * before use so that the service completion and error events reach the handlers below, and
 * DeInitialize detaches the same six handlers. SetGuild supplies the guild object whose
 * GuildMembers list the handlers edit in place. A newer timestamp from guild news marks the list
 * outdated, and RefreshMemberList then either asks the server or republishes the cached data. It
 * also drives visits to another member's park and the return to the user's own park, with a
 * loading screen around each switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Messages;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Modules.Windows.Messages;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.User;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.ManagerHelper
{
#pragma warning disable 660,661
    public class GuildMemberManager : IGuildMemberManager
    {
        #region members

        private GuildService _service;

        private IMessageBus _bus;

        private IGuildManager _guildManager;

        /// <summary>
        /// Newest notifications timestamp seen in guild news; it is null until the first news
        /// arrives, so the first news always marks the members outdated.
        /// </summary>
        private EpochTime _lastUpdate;

        /// <summary>
        /// When true, RefreshMemberList goes to the server instead of republishing cached data; it
        /// is set by Initialize, by newer news and after a failed delete or role change.
        /// </summary>
        private bool _membersOutdated;

        private VOGuild _guild;

        private IUserManager _userManager;

        private ICoroutineStarter _coroutineStarter;

        #endregion

        #region getter/setter

        /// <summary>
        /// The current user's entry in the guild member list, matched by user id; it is null when
        /// no guild is set.
        /// </summary>
        public IGuildMember UserMember { get; private set; }

        #endregion

        #region constructor

        public GuildMemberManager(GuildService service, IMessageBus bus, IGuildManager guildManager, IUserManager userManager, ICoroutineStarter coroutineStarter)
        {
            _service = service;
            _bus = bus;
            _guildManager = guildManager;
            _userManager = userManager;
            _coroutineStarter = coroutineStarter;
        }

        #endregion

        #region IGuildMemberManager

        public void Initialize()
        {
            _service.deleteMember.OnComplete += deleteMember_OnComplete;
            _service.deleteMember.OnError += deleteMember_OnError;
            _service.getGuildMemberData.OnComplete += GetGuildMemberDataOnOnComplete;
            _service.getGuildMemberData.OnError += GetGuildMemberDataOnOnError;
            _service.changeMemberRole.OnComplete += ChangeMemberRoleOnOnComplete;
            _service.changeMemberRole.OnError += ChangeMemberRoleOnOnError;

            // Resetting the timestamp and the flag makes the first refresh after Initialize fetch
            // from the server. Calling Initialize twice without DeInitialize attaches each handler
            // twice, so each service event would run it twice.
            _lastUpdate = null;
            _membersOutdated = true;
        }


        public void DeInitialize() {
            _service.deleteMember.OnComplete -= deleteMember_OnComplete;
            _service.deleteMember.OnError -= deleteMember_OnError;
            _service.getGuildMemberData.OnComplete -= GetGuildMemberDataOnOnComplete;
            _service.getGuildMemberData.OnError -= GetGuildMemberDataOnOnError;
            _service.changeMemberRole.OnComplete -= ChangeMemberRoleOnOnComplete;
            _service.changeMemberRole.OnError -= ChangeMemberRoleOnOnError;
        }

        public void SetGuild(VOGuild guild)
        {
            _guild = guild;
            // First throws an InvalidOperationException if the current user's id is not in
            // GuildMembers, so the guild passed in must contain the user.
            UserMember = (guild == null) ? null : guild.GuildMembers.First(e => e.UserId == _userManager.User.Id);
        }

        public void OnGuildNewsReceived(GetGuildNewsResponse news)
        {
            // Only a strictly newer timestamp moves _lastUpdate forward. With _lastUpdate at T,
            // news carrying T again leaves the flag unchanged, while news carrying a later time
            // sets it.
            if (_lastUpdate == null || _lastUpdate < news.last_notifications_update) {
                _lastUpdate = news.last_notifications_update;
                // old members available, refresh guild
                _membersOutdated = true;
            }
        }


        public void RefreshMemberList()
        {
            // An outdated list is fetched and answered later by GetGuildMemberDataOnOnComplete;
            // otherwise subscribers get the same received message at once and read the cached
            // list.
            if (_membersOutdated) {
                _service.GetGuildMemberData(_guild.Id);
            }
            else {
                _bus.Publish(new GuildMemberDataReceivedMessage(this));
            }
        }


        public void DeleteMember(MongoId memberId)
        {
            // Any open popup is closed before the confirmation is shown. The service delete only
            // runs if the confirmation invokes its callback, whose argument is ignored.
            _bus.Publish(new CloseCurrentPopupMessage(this));
            _bus.Publish(new ShowTextMessageYesNo(
                this,
                Loca.Get("popup_delete_guild_member_confirmation_text"),
                Loca.Get("popup_delete_guild_member_confirmation_title"),
                "icon_bin",
                a => _service.DeleteMember(memberId)));
        }


        public void ChangeMemberRole(IGuildMember member, GuildMemberRole role)
        {
            // Only handing over leadership asks for confirmation; Member and CoLead changes go
            // straight to the service.
            if (role == GuildMemberRole.Lead) {
                _bus.Publish(new CloseCurrentPopupMessage(this));
                _bus.Publish(new ShowTextMessageYesNo(
                    this, 
                    Loca.Get("popup_change_guild_lead_confirmation_text"),
                    Loca.Get("popup_change_guild_lead_confirmation_title"),
                    "icon_attention",
                    a=>_service.ChangeMemberRole(member.Id, role)));
            }
            else {
                _service.ChangeMemberRole(member.Id, role);
            }
            
        }

        public IGuildMember GetMemberByUserId(string userId)
        {
            return _guild.Members.FirstOrDefault(m => m.UserId == userId);
        }

        #endregion

        #region visiting

        public string CurrentlyVisitedUsername { get; private set; }

        public void VisitGuildMember(string userId, string username)
        {
            // The name is stored before the switch so it can be read while the other park loads.
            // The loading screen shown here is hidden by the switch message's completion callback.
            CurrentlyVisitedUsername = username;
            _bus.Publish(new ShowLoadingScreenMessage(
                Loca.Get("visit_friend_load_friend_park", "friendName", username), 
                this)
                {
                    UserName = username
                });
            _bus.Publish(new SwitchToOtherUserParkMessage(this, userId, InstanceType.GuildMember, ()=> {
                      _bus.Publish(new HideLoadingScreenMessage(this));
            }));
        }


        public void ReturnToOwnZoo()
        {
            CurrentlyVisitedUsername = null;
            _coroutineStarter.StartCoroutine(SwitchToOwnPark());
        }

        /// <summary>
        /// Runs as a coroutine: yield return null waits one frame between publishing the loading
        /// screen and requesting the switch back to the user's own park. The switch's completion
        /// callback then hides the loading screen.
        /// </summary>
        IEnumerator SwitchToOwnPark()
        {
            _bus.Publish(new ShowLoadingScreenMessage(Loca.Get("visit_friend_load_own_park"), this));
            yield return null;
            _bus.Publish(new SwitchToOwnParkMessage(this, ()=> {
                _bus.Publish(new HideLoadingScreenMessage(this));
            }, 0.1f, typeof(GuildMemberWindow)));
        }

        #endregion

        #region message handlers


        void deleteMember_OnComplete(MongoId id)
        {
            // Deleting the user's own member entry means the user left, which the guild manager
            // handles. For any other member, the entry is removed from the local list and
            // subscribers are told its id.
            if (UserMember.Id == id)
            {
                _guildManager.OnUserLeftGuild();
            }
            else
            {

                _guild.GuildMembers.RemoveAll(e => e.Id == id);
                _bus.Publish(new MemberDeletedMessage(this, id));

            }
        }

        void deleteMember_OnError(WebError obj)
        {
            // After a failed delete the local list may no longer match the server, so the flag is
            // set and the refresh goes to the server.
            _membersOutdated = true;
            RefreshMemberList();
        }


        void GetGuildMemberDataOnOnComplete(List<VOGuildMember> obj)
        {
            // The whole list is replaced, so UserMember is looked up again in the new list; First
            // throws if the user is missing from it.
            _guild.GuildMembers = obj;
            UserMember = _guild.GuildMembers.First(e => e.UserId == _userManager.User.Id);
            _bus.Publish(new GuildMemberDataReceivedMessage(this));
        }


        void GetGuildMemberDataOnOnError(WebError obj)
        {
            // A failed refresh raises an exception instead of publishing a message, so no
            // GuildMemberDataReceivedMessage follows.
            throw new Exception("failed to refresh guild member data");
        }


        private void ChangeMemberRoleOnOnComplete(ChangeMemberRoleResponse obj)
        {
            // Updates the changed member in the local list. When the new role is Lead, the current
            // user's own entry is set to CoLead locally, mirroring a handover of leadership.
            _guild.GuildMembers.First(m => m.Id == obj.MemberId).Role = obj.Role;
            if (obj.Role == GuildMemberRole.Lead)
            {
                ((VOGuildMember)UserMember).Role = GuildMemberRole.CoLead;
            }
            _bus.Publish(new MemberRoleChangedMessage(this, true));
        }

        private void ChangeMemberRoleOnOnError(WebError obj)
        {
            // Marks the list outdated and refetches it, then reports failure so that an open role
            // popup can close.
            _membersOutdated = true;
            RefreshMemberList();
            _bus.Publish(new MemberRoleChangedMessage(this, false));
        }

        #endregion
    }
}
