/*
 * Supplies the context-menu buttons for a guild building entity. Once the building's construction
 * is finished, it offers one button: to open the guild applicant/invites window when the player
 * has no guild, or to show the guild overview when a guild exists. The building data and message
 * bus come in through the constructor, while the guild manager comes from the service locator.
 */
using System;
using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Input.ContextMenu;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Buildings;
using GalsaNia.Quatatia.Modules.Guild;
using GalsaNia.Quatatia.Modules.Guild.Scripts;

namespace Assets.Quatatia.Modules.Guild
{
    public class GuildBuildingModule : IGameEntityModule, IContextMenuButtonProvider, IContextMenuProvider
    {
        public GuildBuildingModule(BuildingDataProvider building, IMessageBus bus)
        {
            _building = building;
            _bus = bus;
            // Resolved once here and reused by both the button list and the overview click
            // handler.
            _guildManager = ServiceLocator.Instance.GetService<IGuildManager>();
        }

        public bool AvoidContextMenuWhenHandled
        {
            get
            {
                return false;
            }
        }

        readonly BuildingDataProvider _building;
        readonly IMessageBus _bus;

        IGuildManager _guildManager;

        public Type ContextMenu
        {
            get { return typeof (BuildingContextMenu); }
        }

        public GameEntity Owner { get; set; }

        public IEnumerable<ContextMenuButtonConfig> GetButtonConfig()
        {
            // A null CompletionTime, or zero or fewer remaining seconds, counts as finished. With
            // 30 seconds left, the sequence yields nothing and the menu gets no guild button.
            if (_building.Data.CompletionTime == null ||
                _building.Data.CompletionTime.GetRemainingSeconds() <= 0)
            {
                // Because this is an iterator, the check runs when the sequence is enumerated, not
                // when the method is called.
                if (_guildManager.Guild == null)
                {
                   
                    // No guild available -- button to apply for one.
                    yield return new ContextMenuButtonConfig
                    {
                        Icon = "char_advisor_medium",
                        ClickDelegate = OnSearchGuildClicked
                    };
                }
                else
                {
                    // Guild is available - button to show overview window.
                    yield return new ContextMenuButtonConfig
                    {
                        Icon = "calendar",
                        ClickDelegate = OnShowGuildWindowClicked
                    };
                }
            }
        }

        void OnSearchGuildClicked(ContextMenuButton button)
        {
            // Opens the window indirectly by publishing a Navigate message on the bus instead of
            // calling the guild manager.
            _bus.Publish(new Navigate(this, typeof(GuildApplicantInvitesWindow), NavigateAction.Show, WindowMode.ShowBalance));
        }

        void OnShowGuildWindowClicked(ContextMenuButton button)
        {
            _guildManager.ShowOverviewWindow();
        }
    }
}
