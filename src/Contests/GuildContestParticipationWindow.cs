/*
 * Lists the contests the guild can enter. Init resets state, subscribes to two replies and asks
 * the contest manager for all active contests and for the guild's current contest. The list is
 * filled only after both replies have arrived, in either order. Permission starts from the
 * member's role and is turned off if the guild already has a current contest, and every list entry
 * receives that final flag.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using UnityEngine.UI;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Guild.Contests
{
  public class GuildContestParticipationWindow : GuildBaseWindow
  {
    public SwipeListConfig ContestList;

    public GameObject WaitingForServer;
    public GameObject EmptyText;

    /// <summary>
    /// Created once and reused when the window is initialized again.
    /// </summary>
    private SwipeListContentProvider<GuildContestParticipationViewModel, IGuildContest> _swipeListContentProvider;

    private IGuildManager _guildManager;
    private IGuildContestManager _contestManager;
    private bool _hasPermission;

    /// <summary>
    /// Both flags are reset in Init. Whichever reply arrives second finds both set and fills the
    /// list.
    /// </summary>
    private bool _currentReceived;
    private bool _participationsReceived;
    private List<IGuildContest> _participationContests;

    protected override void Init()
    {
      base.Init();

      if (_swipeListContentProvider == null)
      {
        _swipeListContentProvider = new SwipeListContentProvider<GuildContestParticipationViewModel, IGuildContest>(ContestList)
        {
          UpdateDelegate = UpdateContest,
          ResetDelegate = ResetContest
        };
      }

      // Permission depends on the member's role reaching at least Lead in the role
      // ordering; the current-contest reply can narrow it further.
      _hasPermission = _guildManager.UserMember.Role >= GuildMemberRole.Lead;
      _participationContests = new List<IGuildContest>();
      _currentReceived = false;
      _participationsReceived = false;
      WaitingForServer.SetActive(true);
      // Subscribing before the requests are sent lets even a reply published during those calls
      // reach the handlers.
      AddSubscribtionForCleanup(_bus.Subscribe<GuildContestReceivedMessage>(OnCurrentContestReceived));
      AddSubscribtionForCleanup(_bus.Subscribe<GuildContestForParticipationReceivedMessage>(OnContestsReceived));
      _contestManager.RefreshAllActiveContests();
      _contestManager.RefreshCurrentContest(false);
    }

    protected override void registerServices()
    {
      base.registerServices();
      _guildManager = _serviceLocator.GetService<IGuildManager>();
      _contestManager = _guildManager.GetContestManager();
    }

    private void OnCurrentContestReceived(GuildContestReceivedMessage msg)
    {
      // Any existing current contest revokes permission. For example, a Lead whose guild has one
      // current contest ends with false.
      _hasPermission = _hasPermission && msg.Contests.Count == 0;
      _currentReceived = true;

      if (_currentReceived && _participationsReceived)
      {
        WaitingForServer.SetActive(false);
        _swipeListContentProvider.UpdateData(_participationContests);
        ContestList.UpdateDataProvider(_swipeListContentProvider);
      }
    }

    private void OnContestsReceived(GuildContestForParticipationReceivedMessage msg)
    {
		_participationContests = msg.Contests;
		_participationsReceived = true;
		// The empty hint depends only on this reply and does not wait for the other one.
		EmptyText.SetActive(msg.Contests.Count == 0);

		if (_currentReceived && _participationsReceived)
      {
		  WaitingForServer.SetActive(false);
          _swipeListContentProvider.UpdateData(_participationContests);
          ContestList.UpdateDataProvider(_swipeListContentProvider);
      }
    }

    private void UpdateContest(GuildContestParticipationViewModel comp, IGuildContest data, int index)
    {
      comp.SetData(data, _hasPermission);
    }

    private void ResetContest(GuildContestParticipationViewModel comp, int index)
    {
      // Recycled entries get null, which hides their animal state.
      comp.SetData(null, _hasPermission);
    }
  }
}
