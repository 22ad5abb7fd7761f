/*
 * Supplies context-menu buttons for a guild building once its construction has finished, and turns
 * their clicks into window navigation. GetButtonConfig yields an enter button whose action depends
 * on whether the player already has a guild, plus a guild search button. The click handlers either
 * publish Navigate messages on the bus or ask the guild manager to open its overview window.
 */
using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Input.ContextMenu;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Buildings;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Guild.Scripts;

namespace GalsaNia.Quatatia.Modules.Guild
{
    public class GuildBuildingModule : IGameEntityModule, IContextMenuButtonProvider
    {
        private readonly BuildingDataProvider _building;
        private readonly IMessageBus _bus;
        private IGuildManager _guildManager;

        public GuildBuildingModule(BuildingDataProvider building, IMessageBus bus)
        {
            _building = building;
            _bus = bus;

            // Resolved once, at construction, so the guild manager must already be registered with
            // the service locator before this module is built.
            _guildManager = ServiceLocator.Instance.GetService<IGuildManager>();
        }

        public bool AvoidContextMenuWhenHandled { get { return false; } }

        public System.Type ContextMenu { get { return typeof(BuildingContextMenu); } }

        public GameEntity Owner { get; set; }


        public IEnumerable<ContextMenuButtonConfig> GetButtonConfig()
        {
            // A null completion time, or zero or fewer remaining seconds, counts as finished;
            // while construction is still running no buttons are yielded at all.
            if (_building.Data.CompletionTime == null || _building.Data.CompletionTime.GetRemainingSeconds() <= 0)
            {
                // Both branches share the same icon and priority -4; only the click target
                // differs: the invites window when guildless, the overview window otherwise.
                if (_guildManager.Guild == null)
                {
                    yield return new ContextMenuButtonConfig
                    {
                        Icon = "icon_guild_enter",
                        ClickDelegate = OnShowInvitesClicked,
                        Priority = -4F
                    };
                }
                else
                {
                    yield return new ContextMenuButtonConfig
                    {
                        Icon = "icon_guild_enter",
                        ClickDelegate = OnShowGuildWindowClicked,
                        Priority = -4F
                    };
                }

                yield return new ContextMenuButtonConfig
                {
                    Icon = "icon_guild_list",
                    ClickDelegate = OnSearchGuildClicked,
                    Priority = -3F
                };
            }
        }

        private void OnShowInvitesClicked(ContextMenuButton button)
        {
            _bus.Publish(new Navigate(this, typeof(GuildApplicantInvitesWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        private void OnSearchGuildClicked(ContextMenuButton button)
        {
            _bus.Publish(new Navigate(this, typeof(GuildSearchWindow), NavigateAction.Show, WindowMode.ShowBalance));
        }

        private void OnShowGuildWindowClicked(ContextMenuButton button)
        {
            _guildManager.ShowOverviewWindow();
        }
    }
}
