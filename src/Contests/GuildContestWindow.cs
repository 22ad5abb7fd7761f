/*
 * Window listing guild contests: registerServices takes the contest manager from the guild
 * manager, and Init subscribes to GuildContestReceivedMessage, shows the waiting indicator and
 * asks the manager to refresh the current contest and the high score. The reply lands in
 * OnContestsReceived, which either shows the empty text or loads the contests into the swipe list
 * provider and rebinds the list. UpdateContests and ResetContests attach a contest to a row and
 * detach it again.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.ManagerHelper;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
	public class GuildContestWindow : Scripts.GuildBaseWindow
	{
		public GameObject WaitingForServer;
		public GameObject EmptyText;
		public SwipeListConfig ContestList;
		SwipeListContentProvider<GuildContestViewModel, IGuildContest> _contestListProvider;

		IGuildContestManager _contestManager;
		protected override void registerServices()
		{
			base.registerServices();
			_contestManager = _serviceLocator.GetService<IGuildManager>().GetContestManager();
		}

		protected override void Init()
		{
			base.Init();
			// Built only on the first Init; later Init calls reuse the same provider, while the
			// subscription is added again each time.
			if (_contestListProvider == null)
			{
				_contestListProvider = new SwipeListContentProvider<GuildContestViewModel, IGuildContest>(ContestList)
				{
					UpdateDelegate = UpdateContests,
					ResetDelegate = ResetContests
				};
			}
			AddSubscribtionForCleanup(_bus.Subscribe<GuildContestReceivedMessage>(OnContestsReceived));
			EmptyText.SetActive(false);
			WaitingForServer.SetActive(true);
			_contestManager.RefreshCurrentContest(false);
			_contestManager.RefreshHighScore();
		}

		private void OnContestsReceived(GuildContestReceivedMessage msg)
		{
			if (msg.Contests == null || msg.Contests.Count <= 0)
			{
				EmptyText.SetActive(true);
				WaitingForServer.SetActive(false);
			}
			else
			{
				EmptyText.SetActive(false);
				_contestListProvider.UpdateData(msg.Contests);
				ContestList.UpdateDataProvider(_contestListProvider);
				WaitingForServer.SetActive(false);
			}
		}

		private void UpdateContests(GuildContestViewModel comp, IGuildContest data, int index)
		{
			comp.Contest = data;
		}

		private void ResetContests(GuildContestViewModel comp, int index)
		{
			comp.Contest = null;
		}
	}
}
