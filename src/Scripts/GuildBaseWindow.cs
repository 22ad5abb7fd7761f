/*
 * Base for guild windows. Init subscribes to GuildLeftMessage, and by default leaving the guild
 * closes the window; subclasses may override OnGuildLeft.
 */
using GalsaNia.Quatatia.Modules.Guild.Messages;
using GalsaNia.Quatatia.Modules.Windows;

namespace GalsaNia.Quatatia.Modules.Guild.Scripts
{
    public abstract class GuildBaseWindow : BaseWindow
    {
        protected override void Init()
        {
            base.Init();
            AddSubscribtionForCleanup(_bus.Subscribe<GuildLeftMessage>(OnGuildLeft));
        }

        protected virtual void OnGuildLeft(GuildLeftMessage msg)
        {
            OnCloseClicked();
        }
    }
}
