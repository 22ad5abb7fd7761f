/*
 * A task condition that names "guild_contest_cards_donated" as the statistic watched by its
 * StatisticChangedCondition base. It supplies the task's text, tooltip and icon. A click opens the
 * guild contest window when the user has a guild, and the applicant and invite window otherwise.
 */
using System;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Contests;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Statistics.Messages;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Triggers.Conditions
{
    [Serializable]
    [System.ComponentModel.Description("Checks how many cards the user donated to any guild contest he participated in")]
    public class GuildContestCardsDonatedCondition : StatisticChangedCondition
    {
        /// <summary>
        /// NonSerialized keeps the service out of the condition's serialized state; the property
        /// below fetches it again on demand.
        /// </summary>
        [NonSerialized]
        IGuildManager _guildManager;

        private IGuildManager GuildManager
        {
            // The assignment caches the service on first read, so later reads skip the locator.
            get { return _guildManager = _guildManager ?? ServiceLocator.Instance.GetService<IGuildManager>(); }
        }

        public override string GetTaskText()
        {
            return Loca.Get("task_guild_contest_cards_donated_text");
        }

        public override Sprite GetIcon()
        {
            return IconUtils.GetIcon("icon_guild_competition");
        }

        public override Sprite GetAdditionalIcon()
        {
            // This task has no second icon and no text for one.
            return null;
        }

        public override string GetAdditionalIconText()
        {
            return null;
        }

        public override string GetTooltip()
        {
            return Loca.Get("tt_task_guild_contest_cards_donated_text");
        }

        public override void OnClick()
        {
            if (GuildManager.Guild != null)
            {
                _bus.Publish(new Navigate(this, typeof(GuildContestWindow), NavigateAction.Show, WindowMode.ShowOverlay));
            }
            else
            {
                _bus.Publish(new Navigate(this, typeof(Modules.Guild.Scripts.GuildApplicantInvitesWindow), NavigateAction.Show, WindowMode.ShowOverlay));
            }
        }

        protected override string StatisticField
        {
            get { return "guild_contest_cards_donated"; }
        }
    }
}
