/*
 * Shows the guild's member slots, a detail view of the chosen member with visit, role and leave
 * actions, and a donation ranking. Init subscribes to member, role, deletion and ranking messages,
 * builds both list providers once and asks for rankings. LateInit then hides the member area
 * behind a waiting indicator and requests the member list. When member data arrives, the slots are
 * rebuilt and the first slot on the current page is clicked, which comes back through SlotSelected
 * to fill the detail view.
 */
using System.Linq;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Donations;
using GalsaNia.Quatatia.Modules.Guild.Donations.Scripts;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Guild.Notification;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts {
    public class GuildMemberWindow : GuildBaseWindow {
        public ListConfig DonationRankingConfig;
        public GuildMemberViewModel DetailView;
        public Button VisitButton;
        public Button RoleButton;
        public Button LeaveButton;
        public GameObject WaitForServer;
        public GameObject SwipelistPager;
        public GameObject DefaultDonationContainer;
        public GameObject WaitForServerRanking;
        private ListProvider<GuildDonationRankingEntry, GuildDonationEntryViewModel> _donationRankingContentProvider;
        public SwipeListConfig MemberListConfig;

        private SwipeListContentProvider<GuildMemberSlotViewModel, GuildMemberSlotData> _memberListContentProvider;

        private IGuildManager _guildManager;

        protected override void registerServices() {
            base.registerServices();
            _guildManager = _serviceLocator.GetService<IGuildManager>();
        }

        protected override void Init() {
            base.Init();
            AddSubscribtionForCleanup(_bus.Subscribe<GuildMemberDataReceivedMessage>(OnMemberDataReceived));
            // Slots are rebuilt only for a successful role change; a failed one leaves the list as
            // it is.
            AddSubscribtionForCleanup(_bus.Subscribe<MemberRoleChangedMessage>(m => {
                                                                                   if (m.Success) {
                                                                                       RefreshSlots();
                                                                                   }
                                                                               }));
            AddSubscribtionForCleanup(_bus.Subscribe<MemberDeletedMessage>(m => RefreshSlots()));
            AddSubscribtionForCleanup(_bus.Subscribe<DonationRankingChangedMessage>(OnDonationRankingChanged));
            if (_donationRankingContentProvider == null) {
                _donationRankingContentProvider = new ListProvider<GuildDonationRankingEntry, GuildDonationEntryViewModel>(DonationRankingConfig) {
                    UpdateWithIndexDelegate = UpdateDefaultDonationEntry
                };
            }
            if (_memberListContentProvider == null) {
                _memberListContentProvider = new SwipeListContentProvider<GuildMemberSlotViewModel, GuildMemberSlotData>(MemberListConfig) {
                    UpdateDelegate = UpdateMemberSlot,
                    ResetDelegate = ResetMemberSlot
                };
            }

            WaitForServerRanking.SetActive(true);
            RefreshDonationRankings();
        }

        private void OnMemberDataReceived(GuildMemberDataReceivedMessage obj) {
            RefreshSlots();
            // Clicking the first slot goes through SendMessageUpwards into SlotSelected, so when
            // it holds a member the detail view shows that member before it becomes visible.
            _memberListContentProvider.GetComponentsForCurrentPage().First().OnSlotClicked();
            WaitForServer.SetActive(false);
            MemberListConfig.gameObject.SetActive(true);
            DetailView.gameObject.SetActive(true);
            DefaultDonationContainer.SetActive(false);
            SwipelistPager.SetActive(true);
        }

        protected override void LateInit() {
            base.LateInit();
            WaitForServer.SetActive(true);
            MemberListConfig.gameObject.SetActive(false);
            DetailView.gameObject.SetActive(false);
            DefaultDonationContainer.SetActive(true);
            SwipelistPager.SetActive(false);
            _guildManager.GetMemberManager().RefreshMemberList();
        }

        private void RefreshSlots() {
            var result = new System.Collections.Generic.List<GuildMemberSlotData>();
            // One unlocked slot per allowed member, filled in order from Guild.Members; this
            // relies on there being no more members than MaxMembers.
            int maxSlots = _guildManager.Guild.MaxMembers;
            for (int i = 0; i < maxSlots; i++) {
                result.Add(new GuildMemberSlotData() {Locked = false});
            }

            var pos = 0;
            foreach (var member in _guildManager.Guild.Members) {
                result[pos].Member = member;
                pos++;
            }

            // One locked slot is always appended after the open ones. With MaxMembers 5 and 3
            // members, the list has 3 occupied, 2 empty and 1 locked slot.
            result.Add(new GuildMemberSlotData() {Locked = true});

            _memberListContentProvider.UpdateData(result);
            MemberListConfig.UpdateDataProvider(_memberListContentProvider);
        }

        private void UpdateMemberSlot(GuildMemberSlotViewModel comp, GuildMemberSlotData data, int index) {
            comp.Data = data;
        }

        private void ResetMemberSlot(GuildMemberSlotViewModel comp, int index) {
            comp.Data = null;
        }

        public void SlotSelected(GuildMemberSlotData slot) {
            // An occupied slot shows its member. An empty one opens the invite window only for
            // Officer or higher and does nothing otherwise. The locked slot opens the donation
            // ranking as an overlay.
            if (slot.Member != null) {
                DetailView.Member = slot.Member;
                RefreshButtons();
            } else if (slot.Locked == false && _guildManager.UserMember.Role >= GuildMemberRole.Officer) {
                _guildManager.GetInviteManager().ShowGuildInviteWindow();
            } else if (slot.Locked) {
                _bus.Publish(new Navigate(this, typeof(GuildDonationRankingWindow), NavigateAction.Show, WindowMode.ShowOverlay));
            }
        }

        private void RefreshButtons() {
            var ownRole = _guildManager.UserMember.Role;
            // Members are compared by Id to tell whether the detail view shows the user.
            bool isDetailViewOwnUser = _guildManager.UserMember.Id == DetailView.Member.Id;
            VisitButton.gameObject.SetActive(!isDetailViewOwnUser);
            // The role button appears for Officer or higher, and never when the shown member is
            // the Lead.
            RoleButton.gameObject.SetActive(ownRole >= GuildMemberRole.Officer && DetailView.Member.Role != GuildMemberRole.Lead);
            // Leave is offered only on the user's own entry and only when the user is the sole
            // member.
            LeaveButton.gameObject.SetActive(isDetailViewOwnUser && _guildManager.Guild.Members.Count() == 1);
        }

        public void OnVisitClicked() {
            // The visit uses the shown member's UserId and name, and the window closes right
            // after.
            _guildManager.GetMemberManager().VisitGuildMember(DetailView.Member.UserId, DetailView.Member.Username);
            OnCloseClicked();
        }

        public void OnRoleClicked() {
            _bus.Publish(new ShowPopupMessage(this, new NotificationConfig(typeof(ChangeGuildMemberRoleNotification), null,
                new ChangeRoleNotificationData {
                    Title = Loca.Get("guild_popup_edit_member_title"),
                    Member = DetailView.Member
                })));
        }

        public void OnLeaveClicked() {
            // Deletes the shown member by Id; the slots are rebuilt when MemberDeletedMessage
            // arrives.
            _guildManager.GetMemberManager().DeleteMember(DetailView.Member.Id);
        }

        private void OnDonationRankingChanged(DonationRankingChangedMessage msg) {
            WaitForServerRanking.SetActive(false);
            // The default ranking shows only when the detail view is hidden.
            DefaultDonationContainer.SetActive(!DetailView.gameObject.activeSelf);
            UpdateDonationRankings();
        }

        private void UpdateDonationRankings() {
            var entries = new System.Collections.Generic.List<GuildDonationRankingEntry>();

            foreach (var entry in _guildManager.GetDonationManager().DonationRankingEntries) {
                // Premium donations count 25 times their amount, so 2 premium and 10 of another
                // currency sum to 60 for that member.
                int amount = entry.Amount * (entry.GetCurrency() == Currency.Premium ? 25 : 1);
                // Entries with the same MemberId are merged; the merged entry keeps the name and
                // currency of the first one seen.
                var existingEntry = entries.FirstOrDefault(e => e.MemberId == entry.MemberId);
                if (existingEntry != null) {
                    existingEntry.Amount += amount;
                } else {
                    entries.Add(new GuildDonationRankingEntry {
                        MemberId = entry.MemberId,
                        Name = entry.Name,
                        Currency = entry.Currency,
                        Amount = amount
                    });
                }
            }

            // Highest combined amount comes first.
            _donationRankingContentProvider.UpdateData(entries.OrderByDescending(e => e.Amount));
        }

        private void UpdateDefaultDonationEntry(GuildDonationEntryViewModel comp, GuildDonationRankingEntry data, int index) {
            comp.SetData(data, index);
        }

        public void RefreshDonationRankings() {
            WaitForServerRanking.SetActive(true);
            // The default container stays hidden until OnDonationRankingChanged shows it again.
            DefaultDonationContainer.SetActive(false);
            _guildManager.GetDonationManager().RefreshRanking();
        }

        public void OnHideDetailView() {
            DefaultDonationContainer.SetActive(true);
            DetailView.gameObject.SetActive(false);
        }
    }
}
