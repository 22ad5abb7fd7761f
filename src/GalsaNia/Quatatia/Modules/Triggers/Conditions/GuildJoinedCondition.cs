/*
 * A task condition whose progress is 1 while the user has a guild and 0 otherwise. Init hooks two
 * triggers that recompute it. A click sends the user to the guild applicant and invite window.
 */
using System;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.Modules.Guild;
using UnityEngine;
using GalsaNia.Quatatia.Modules.Guild.Scripts;

namespace GalsaNia.Quatatia.Modules.Triggers.Conditions
{
    [Serializable]
    [System.ComponentModel.Description("Checks if the user is member of a guild")]
    public class GuildJoinedCondition : VOTaskCondition
    {
        /// <summary>
        /// NonSerialized keeps the service out of serialized state; the property fetches and caches
        /// it on first use.
        /// </summary>
        [NonSerialized]
        IGuildManager _guildManager;

        private IGuildManager GuildManager
        {
            get { return _guildManager = _guildManager ?? ServiceLocator.Instance.GetService<IGuildManager>(); }
        }

        protected override int CalcProgress()
        {
            return GuildManager.Guild == null ? 0 : 1;
        }

        public override string GetTaskText()
        {
            return Loca.Get("task_guild_joined_text");
        }

        /// <summary>
        /// Recalculates when a guild is created, and when the guild is fetched, as after joining one
        /// by an invitation or an accepted application.
        /// </summary>
        protected override void Init()
        {
            Subscribe(_bus.Subscribe<GuildCreatedMessage>(OnGuildCreated));
            // The lambda ignores the fetched guild and recalculates from GuildManager. It is
            // attached directly to the getGuild event rather than handed to Subscribe like the bus
            // subscription.
            ServiceLocator.Instance.GetService<GuildService>().getGuild.OnComplete += guild => RefreshProgress();
        }

        public override Sprite GetIcon()
        {
            return IconUtils.GetIcon("icon_guild_application");
        }

        public override Sprite GetAdditionalIcon()
        {
            return null;
        }

        public override string GetAdditionalIconText()
        {
            return null;
        }

        public override string GetTooltip()
        {
            return Loca.Get("tt_task_guild_joined_text");
        }

        public override void OnClick()
        {
            _bus.Publish(new Navigate(this, typeof(GuildApplicantInvitesWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        private void OnGuildCreated(GuildCreatedMessage msg)
        {
            RefreshProgress();
        }
    }
}
