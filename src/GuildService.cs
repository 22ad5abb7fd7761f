/*
 * Wraps the guild remote calls. The constructor builds one UpJsonCall per remote method name, all
 * bound to this service, and stores them in public readonly fields. Each public method then runs
 * the same three steps: ask RemoteServices for a WebMessage, let the matching call object fill it
 * with the arguments through PrepareMessage, and pass the call and the message to
 * RemoteServices.QueueMessage. The methods return nothing, and the only shared state is the set of
 * call objects, which every caller of the service reuses.
 */
using System.Collections.Generic;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Contests;
using GalsaNia.Quatatia.Modules.Guild.Donations;
using GalsaNia.Quatatia.Modules.Guild.Events;
using GalsaNia.Quatatia.Modules.Guild.Invites;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Log;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.WebServices;


namespace GalsaNia.Quatatia.Modules.Guild
{
	/// <summary>
	/// Every request method here is a thin wrapper with no checks of its own: null, empty or
	/// out-of-range arguments are forwarded to PrepareMessage exactly as received.
	/// </summary>
	public class GuildService : BaseService{

		/// <summary>
		/// Each field holds one call object, typed by its own type argument; being readonly, the
		/// references can only be set in the constructor, and every one of them is set there.
		/// </summary>
		public readonly UpJsonCall<VOGuild> getGuild;
		public readonly UpJsonCall<string> setDescriptionAndLanguage;
		public readonly UpJsonCall<GetNotificationsForGuildResponse> getNotificationsForGuild;
		public readonly UpJsonCall<bool> sendUserNotification;
		public readonly UpJsonCall<string> pinNotification;
		public readonly UpJsonCall<string> deleteNotification;
		public readonly UpJsonCall<List<GuildSuggestionResult>> getGuildSuggestions;
		public readonly UpJsonCall<GuildInfoResult> getGuildInfo;
		public readonly UpJsonCall<GuildInviteResult> createInvite;
		public readonly UpJsonCall<List<VOApplicantGuildInvite>> getInvitesForApplicant;
		public readonly UpJsonCall<List<VOGuildInvite>> getInvitesForGuild;
		public readonly UpJsonCall<List<VOApplicantGuildInvite>> getDataForApplicantInvites;
		public readonly UpJsonCall<List<VOGuildInvite>> getDataForGuildInvites;
		/// <summary>
		/// Although named deleteInvite, this field is constructed with the remote name
		/// "removeInvite", so the C# name and the string it is given differ.
		/// </summary>
		public readonly UpJsonCall<string> deleteInvite;
		public readonly UpJsonCall<string> declineInvite;
		public readonly UpJsonCall<GuildInviteResult> acceptInvite;
		public readonly UpJsonCall<GuildInviteResult> createInviteFromGuild;
		public readonly UpJsonCall<string> declineInviteSentByGuild;
		public readonly UpJsonCall<GuildInviteResult> acceptInviteSentByGuild;
		public readonly UpJsonCall<string> removeInviteSentByGuild;
		public readonly UpJsonCall<List<VOGuildDonation>> refreshDonations;
		public readonly UpJsonCall<GuildDonationResult> startDonation;
		public readonly UpJsonCall<GuildDonationResult> redeemDonation;
		public readonly UpJsonCall<List<GuildDonationRankingEntry>> getGuildDonationRanking;
		public readonly UpJsonCall<DonationRankingForDonationResponse> getGuildDonationRankingForDonation;
		public readonly UpJsonCall<List<VOGuildContest>> getAllActiveContests;
		public readonly UpJsonCall<List<VOGuildContest>> getCurrentContests;
		public readonly UpJsonCall<string> participateInContest;
		public readonly UpJsonCall<GuildScoreResponse> getGlobalRankingForContest;
		public readonly UpJsonCall<GuildScoreResponse> getRankingPageForUsersGuild;
		public readonly UpJsonCall<List<VOGuildContestReward>> getPendingContestRewards;
		public readonly UpJsonCall<VOLogResponse> getGuildHistory;
		public readonly UpJsonCall<VOGuildDonationLogResponse> getGuildDonationHistory;
		public readonly UpJsonCall<MongoId> deleteMember;
		public readonly UpJsonCall<List<VOGuildMember>> getGuildMemberData;
		public readonly UpJsonCall<ChangeMemberRoleResponse> changeMemberRole;
		public readonly UpJsonCall<VOGuildEvent> getCurrentGuildEvent;

		/// <summary>
		/// The base constructor gets remoting and the name "guild" and has run before this body, so
		/// each call object is created with a service whose base part is already set up. Every call
		/// receives this service and a method name string. The calls are given the strings, not the
		/// field names, so renaming a field leaves the request unchanged, while editing a string
		/// changes it.
		/// </summary>
		public GuildService(IRemoteServices remoting) : base(remoting, "guild"){
			getGuild = new UpJsonCall<VOGuild>(this, "getGuild"); ;
			setDescriptionAndLanguage = new UpJsonCall<string>(this, "setDescriptionAndLanguage");
			getNotificationsForGuild = new UpJsonCall<GetNotificationsForGuildResponse>(this, "getNotificationsForGuild");
			sendUserNotification = new UpJsonCall<bool>(this, "sendUserNotification");
			pinNotification = new UpJsonCall<string>(this, "pinNotification");
			deleteNotification = new UpJsonCall<string>(this, "deleteNotification");
			getGuildSuggestions = new UpJsonCall<List<GuildSuggestionResult>>(this, "getGuildSuggestions");
			getGuildInfo = new UpJsonCall<GuildInfoResult>(this, "getGuildInfo");
			createInvite = new UpJsonCall<GuildInviteResult>(this, "createInvite");
			// Here the deleteInvite field gets the name "removeInvite", so DeleteInvite below
			// prepares and queues this call.
			deleteInvite = new UpJsonCall<string>(this, "removeInvite");
			declineInvite = new UpJsonCall<string>(this, "declineInvite");
			acceptInvite = new UpJsonCall<GuildInviteResult>(this,"acceptInvite");
			createInviteFromGuild = new UpJsonCall<GuildInviteResult>(this, "createInviteFromGuild");
			getInvitesForApplicant = new UpJsonCall<List<VOApplicantGuildInvite>>(this, "getInvitesForApplicant");
			getInvitesForGuild = new UpJsonCall<List<VOGuildInvite>>(this, "getInvitesForGuild");
			getDataForApplicantInvites = new UpJsonCall<List<VOApplicantGuildInvite>>(this, "getDataForApplicantInvites");
			getDataForGuildInvites = new UpJsonCall<List<VOGuildInvite>>(this, "getDataForGuildInvites");
			declineInviteSentByGuild = new UpJsonCall<string>(this, "declineInviteSentByGuild");
            removeInviteSentByGuild = new UpJsonCall<string>(this, "removeInviteSentByGuild");
            acceptInviteSentByGuild = new UpJsonCall<GuildInviteResult>(this, "acceptInviteSentByGuild");
			refreshDonations = new UpJsonCall<List<VOGuildDonation>>(this, "refreshDonations");
			startDonation = new UpJsonCall<GuildDonationResult>(this, "startDonation");
			redeemDonation = new UpJsonCall<GuildDonationResult>(this, "redeemDonation");
			getGuildDonationRanking = new UpJsonCall<List<GuildDonationRankingEntry>>(this, "getGuildDonationRanking");
			getGuildDonationRankingForDonation = new UpJsonCall<DonationRankingForDonationResponse>(this, "getGuildDonationRankingForDonation");
			getGuildHistory = new UpJsonCall<VOLogResponse>(this, "getGuildHistory");
			getGuildDonationHistory = new UpJsonCall<VOGuildDonationLogResponse>(this, "getGuildDonationHistory");
			getAllActiveContests = new UpJsonCall<List<VOGuildContest>>(this,"getAllActiveContests");
			getCurrentContests = new UpJsonCall<List<VOGuildContest>>(this, "getCurrentContests");
			participateInContest = new UpJsonCall<string>(this, "participateInContest");
			getGlobalRankingForContest = new UpJsonCall<GuildScoreResponse>(this, "getGlobalRankingForContest");
			getRankingPageForUsersGuild = new UpJsonCall<GuildScoreResponse>(this, "getRankingPageForUsersGuild");
			getPendingContestRewards = new UpJsonCall<List<VOGuildContestReward>>(this, "getPendingContestRewards");
			deleteMember = new UpJsonCall<MongoId>(this, "deleteMember");
			getGuildMemberData = new UpJsonCall<List<VOGuildMember>>(this, "getGuildMemberData");
			changeMemberRole = new UpJsonCall<ChangeMemberRoleResponse>(this, "changeMemberRole");
			getCurrentGuildEvent = new UpJsonCall<VOGuildEvent>(this, "getCurrentGuildEvent");
		}

		/// <summary>
		/// Create, prepare, queue: PrepareMessage must fill the message before it is queued, and
		/// the same call object is given to both steps. Every method below keeps this order and
		/// pairing; GetGuild simply passes no arguments.
		/// </summary>
		public void GetGuild(){
			WebMessage message = RemoteServices.CreateMessage();
			getGuild.PrepareMessage(message);
			RemoteServices.QueueMessage(getGuild, message);
		}
		
		/// <summary>
		/// Arguments go to PrepareMessage in the order guildID, filters, timestamp, count. filters
		/// is passed as the same IEnumerable reference, and this method neither copies nor
		/// enumerates it, so a lazy sequence is not evaluated here.
		/// </summary>
		public void GetGuildHistory(string guildID, IEnumerable<string> filters, long timestamp, int count){
			WebMessage message = RemoteServices.CreateMessage();
			getGuildHistory.PrepareMessage(message, guildID, filters, timestamp, count);
			RemoteServices.QueueMessage(getGuildHistory, message);
		}

		public void SetDescriptionAndLanguage(string description, string languageCode){
			WebMessage message = RemoteServices.CreateMessage();
			setDescriptionAndLanguage.PrepareMessage(message, description, languageCode);
			RemoteServices.QueueMessage(setDescriptionAndLanguage, message);
		}

		/// <summary>
		/// Takes no arguments, so PrepareMessage receives only the message.
		/// </summary>
		public void GetCurrentGuildEvent(){
			WebMessage message = RemoteServices.CreateMessage();
			getCurrentGuildEvent.PrepareMessage(message);
			RemoteServices.QueueMessage(getCurrentGuildEvent, message);
		}

		/// <summary>
		/// The member id arrives as a string, while the call object is typed
		/// UpJsonCall&lt;MongoId&gt;; the string is forwarded unchanged and no conversion happens
		/// here.
		/// </summary>
		public void DeleteMember(string memberId){
			WebMessage message = RemoteServices.CreateMessage();
			deleteMember.PrepareMessage(message, memberId);
			RemoteServices.QueueMessage(deleteMember, message);
		}
		
		public void GetGuildMemberData(string guildId){
			WebMessage message = RemoteServices.CreateMessage();
			getGuildMemberData.PrepareMessage(message, guildId);
			RemoteServices.QueueMessage(getGuildMemberData, message);
		}

		/// <summary>
		/// The role is handed to PrepareMessage as a GuildMemberRole enum value; how it is written
		/// into the message is decided there, not here.
		/// </summary>
		public void ChangeMemberRole(string memberId, GuildMemberRole role){
			WebMessage message = RemoteServices.CreateMessage();
			changeMemberRole.PrepareMessage(message, memberId, role);
			RemoteServices.QueueMessage(changeMemberRole, message);
		}

		/// <summary>
		/// pinnedOnly is forwarded as a flag after guildId, so one call object covers both values.
		/// </summary>
		public void GetNotificationsForGuild(string guildId, bool pinnedOnly){
			WebMessage message = RemoteServices.CreateMessage();
			getNotificationsForGuild.PrepareMessage(message, guildId, pinnedOnly);
			RemoteServices.QueueMessage(getNotificationsForGuild, message);
		}

		public void SendUserNotification(string guildId, string message, int messageType){
			// The WebMessage is named wmessage because the string parameter already uses the name
			// message; messageType is forwarded as an int with no range check.
			WebMessage wmessage = RemoteServices.CreateMessage();
			sendUserNotification.PrepareMessage(wmessage, guildId, message, messageType);
			RemoteServices.QueueMessage(sendUserNotification, wmessage);
		}

		/// <summary>
		/// Pinning and unpinning share one call object; only the pin flag, passed after
		/// notificationId, differs between the two.
		/// </summary>
		public void PinNotification(string notificationId, bool pin){
			WebMessage wmessage = RemoteServices.CreateMessage();
			pinNotification.PrepareMessage(wmessage, notificationId, pin);
			RemoteServices.QueueMessage(pinNotification, wmessage);
		}

		public void DeleteNotification(string notificationId){
			WebMessage wmessage = RemoteServices.CreateMessage();
			deleteNotification.PrepareMessage(wmessage, notificationId);
			RemoteServices.QueueMessage(deleteNotification, wmessage);
		}

        /// <summary>
        /// Unlike GetCurrentContests, this request carries no guild id; PrepareMessage gets only
        /// the message.
        /// </summary>
        public void GetAllActiveContests(){
			WebMessage message = RemoteServices.CreateMessage();
			getAllActiveContests.PrepareMessage(message);
			RemoteServices.QueueMessage(getAllActiveContests, message);
		}

		public void GetCurrentContests(string guildId){
			WebMessage message = RemoteServices.CreateMessage();
			getCurrentContests.PrepareMessage(message, guildId);
			RemoteServices.QueueMessage(getCurrentContests, message);
		}

		public void ParticipateInContest(string contestId){
			WebMessage message = RemoteServices.CreateMessage();
			participateInContest.PrepareMessage(message, contestId);
			RemoteServices.QueueMessage(participateInContest, message);
		}

		/// <summary>
		/// startRank and numOfEntriesToFetch are forwarded unchecked after contestId. For example,
		/// a call with 0 and 20 passes exactly those two ints, and negative or zero values would be
		/// passed just the same.
		/// </summary>
		public void GetGlobalRankingForContest(string contestId, int startRank, int numOfEntriesToFetch){
			WebMessage message = RemoteServices.CreateMessage();
			getGlobalRankingForContest.PrepareMessage(message, contestId, startRank, numOfEntriesToFetch);
			RemoteServices.QueueMessage(getGlobalRankingForContest, message);
		}

		/// <summary>
		/// Only contestId and a count are sent; unlike GetGlobalRankingForContest, there is no
		/// start rank argument.
		/// </summary>
		public void GetRankingPageForUsersGuild(string contestId, int numOfEntriesToFetch){
			WebMessage message = RemoteServices.CreateMessage();
			getRankingPageForUsersGuild.PrepareMessage(message, contestId, numOfEntriesToFetch);
			RemoteServices.QueueMessage(getRankingPageForUsersGuild, message);
		}

		public void GetPendingContestRewards(){
			WebMessage message = RemoteServices.CreateMessage();
			getPendingContestRewards.PrepareMessage(message);
			RemoteServices.QueueMessage(getPendingContestRewards, message);
		}

		/// <summary>
		/// guildName and languageCode are passed in that order, and an empty name is not rejected
		/// here.
		/// </summary>
		public void GetGuildSuggestions(string guildName, string languageCode){
			WebMessage message = RemoteServices.CreateMessage();
			getGuildSuggestions.PrepareMessage(message, guildName, languageCode);
			RemoteServices.QueueMessage(getGuildSuggestions, message);
		}

		public void GetGuildInfo(string guildId){
			WebMessage message = RemoteServices.CreateMessage();
			getGuildInfo.PrepareMessage(message, guildId);
			RemoteServices.QueueMessage(getGuildInfo, message);
		}

		/// <summary>
		/// The WebMessage is named webMessage because the invite text already uses the parameter
		/// name message; arguments go in the order guildId, then text.
		/// </summary>
		public void CreateInvite(string guildId, string message){
			WebMessage webMessage = RemoteServices.CreateMessage();
			createInvite.PrepareMessage(webMessage, guildId, message);
			RemoteServices.QueueMessage(createInvite, webMessage);
		}

		/// <summary>
		/// Takes only supportId; unlike CreateInvite, no guild id is passed.
		/// </summary>
		public void CreateInviteFromGuild(string supportId){
			WebMessage webMessage = RemoteServices.CreateMessage();
			createInviteFromGuild.PrepareMessage(webMessage, supportId);
			RemoteServices.QueueMessage(createInviteFromGuild, webMessage);
		}

		/// <summary>
		/// Queues the call built with the remote name "removeInvite", through the field named
		/// deleteInvite.
		/// </summary>
		public void DeleteInvite(string inviteId){
			WebMessage message = RemoteServices.CreateMessage();
			deleteInvite.PrepareMessage(message, inviteId);
			RemoteServices.QueueMessage(deleteInvite, message);
		}

		/// <summary>
		/// Sends guildId before inviteId; AcceptInvite below uses the same order and differs only
		/// in the call object used.
		/// </summary>
		public void DeclineInvite(string guildId, string inviteId){
			WebMessage message = RemoteServices.CreateMessage();
			declineInvite.PrepareMessage(message, guildId, inviteId);
			RemoteServices.QueueMessage(declineInvite, message);
		}

		public void AcceptInvite(string guildId, string inviteId){
			WebMessage message = RemoteServices.CreateMessage();
			acceptInvite.PrepareMessage(message, guildId, inviteId);
			RemoteServices.QueueMessage(acceptInvite, message);
		}

		/// <summary>
		/// The addGuildInfo flag is the only argument; GetInvitesForGuild mirrors this with its own
		/// flag and call object.
		/// </summary>
		public void GetInvitesForApplicant(bool addGuildInfo){
			WebMessage message = RemoteServices.CreateMessage();
			getInvitesForApplicant.PrepareMessage(message, addGuildInfo);
			RemoteServices.QueueMessage(getInvitesForApplicant, message);
		}

		public void GetInvitesForGuild(bool addApplicantInfo){
			WebMessage message = RemoteServices.CreateMessage();
			getInvitesForGuild.PrepareMessage(message, addApplicantInfo);
			RemoteServices.QueueMessage(getInvitesForGuild, message);
		}

		/// <summary>
		/// The list reference goes to PrepareMessage as is: this method makes no copy and does not
		/// reject an empty or null list.
		/// </summary>
		public void GetDataForApplicantInvites(List<string> inviteIds){
			WebMessage message = RemoteServices.CreateMessage();
			getDataForApplicantInvites.PrepareMessage(message, inviteIds);
			RemoteServices.QueueMessage(getDataForApplicantInvites, message);
		}

		/// <summary>
		/// Same as GetDataForApplicantInvites, but through the guild-side call object, whose type
		/// argument is List&lt;VOGuildInvite&gt;.
		/// </summary>
		public void GetDataForGuildInvites(List<string> inviteIds){
			WebMessage message = RemoteServices.CreateMessage();
			getDataForGuildInvites.PrepareMessage(message, inviteIds);
			RemoteServices.QueueMessage(getDataForGuildInvites, message);
		}

		/// <summary>
		/// The three guild-sent invite methods below each take only an invite id and differ just in
		/// which call object they prepare and queue.
		/// </summary>
		public void RemoveInviteSentByGuild(string inviteId){
			WebMessage message = RemoteServices.CreateMessage();
			removeInviteSentByGuild.PrepareMessage(message, inviteId);
			RemoteServices.QueueMessage(removeInviteSentByGuild, message);
		}

		public void DeclineInviteSentByGuild(string inviteId){
			WebMessage message = RemoteServices.CreateMessage();
			declineInviteSentByGuild.PrepareMessage(message, inviteId);
			RemoteServices.QueueMessage(declineInviteSentByGuild, message);
		}

		public void AcceptInviteSentByGuild(string inviteId){
			WebMessage message = RemoteServices.CreateMessage();
			acceptInviteSentByGuild.PrepareMessage(message, inviteId);
			RemoteServices.QueueMessage(acceptInviteSentByGuild, message);
		}

		/// <summary>
		/// Sends only the guild id; the call object's type argument is List&lt;VOGuildDonation&gt;.
		/// </summary>
		public void RefreshDonations(string guildId){
			WebMessage message = RemoteServices.CreateMessage();
			refreshDonations.PrepareMessage(message, guildId);
			RemoteServices.QueueMessage(refreshDonations, message);
		}

		/// <summary>
		/// The order here is donationTemplateId, then guildId. This is the reverse of
		/// GetGuildDonationRankingForDonation, which puts guildId first. Swapping two string
		/// arguments compiles without complaint, so keep each method's order.
		/// </summary>
		public void StartDonation(string donationTemplateId, string guildId){
			WebMessage message = RemoteServices.CreateMessage();
			startDonation.PrepareMessage(message, donationTemplateId, guildId);
			RemoteServices.QueueMessage(startDonation, message);
		}

		/// <summary>
		/// Same order as StartDonation: the donation id first, then guildId.
		/// </summary>
		public void RedeemDonation(string donationId, string guildId){
			WebMessage message = RemoteServices.CreateMessage();
			redeemDonation.PrepareMessage(message, donationId, guildId);
			RemoteServices.QueueMessage(redeemDonation, message);
		}

		public void GetGuildDonationRanking(string guildId){
			WebMessage message = RemoteServices.CreateMessage();
			getGuildDonationRanking.PrepareMessage(message, guildId);
			RemoteServices.QueueMessage(getGuildDonationRanking, message);
		}

		/// <summary>
		/// guildId comes first here, then donationId.
		/// </summary>
		public void GetGuildDonationRankingForDonation(string guildId, string donationId){
			WebMessage message = RemoteServices.CreateMessage();
			getGuildDonationRankingForDonation.PrepareMessage(message, guildId, donationId);
			RemoteServices.QueueMessage(getGuildDonationRankingForDonation, message);
		}

		/// <summary>
		/// Takes the same four arguments in the same order as GetGuildHistory, but goes through the
		/// donation history call object; filters is again passed by reference without being
		/// enumerated here.
		/// </summary>
		public void GetGuildDonationHistory(string guildId, IEnumerable<string> filters, long timestamp, int count){
			WebMessage message = RemoteServices.CreateMessage();
			getGuildDonationHistory.PrepareMessage(message, guildId, filters, timestamp, count);
			RemoteServices.QueueMessage(getGuildDonationHistory, message);
		}
	}
}
