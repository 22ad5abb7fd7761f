/*
 * Lets the player create a guild by choosing a language and a name and paying in premium currency.
 * OnAwake fills the language dropdown and preselects the system language. Init hides the waiting
 * indicator, subscribes to the created and failed bus messages and shows the premium price.
 * CreateGuild hands the choice to the guild manager, and its payment callback shows the waiting
 * indicator only when payment succeeded. The created message then opens the guild overview, while
 * the failed message shows a localized popup and hides the indicator again.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Modules.Notifications.Scripts;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.Services;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild
{
    public class GuildCreationWindow : GuildBaseWindow
    {
        #region Fields
        public InputField GuildName;
        public Dropdown LanguageDropdown;
        public GameObject WaitingForServerInfo;
        public PriceDisplayConfig PriceDisplay;

        private IGuildManager _guildManager;
        #endregion

        #region Methods
        #region Unity Callbacks

        public override void OnAwake()
        {
            base.OnAwake();

            List<Dropdown.OptionData> options = IconUtils.GetLanguageOptions();
            LanguageDropdown.options = options;
            // The preselected entry is the option whose text equals the system language code, so
            // the option texts act as language codes.
            LanguageDropdown.value = options.FindIndex(o => o.text == Alvario.Languages.AlvarioLanguageHelper.GetSystemLanguageCode());
            LanguageDropdown.captionImage.preserveAspect = true;
        }


        protected override void Init()
        {
            base.Init();

            WaitingForServerInfo.SetActive(false);
            AddSubscribtionForCleanup(_bus.Subscribe<GuildCreatedMessage>(OnGuildCreated));
            AddSubscribtionForCleanup(_bus.Subscribe<GuildCreationFailedMessage>(OnGuildCreationFailed));
            // The price shown is the buy option looked up under this key in the payment manager.
            PriceDisplay.Price = _serviceLocator.GetService<IPaymentManager>().GetBuyOption("create_guild_price_premium");
        }

        protected override void registerServices()
        {
            base.registerServices();

            _guildManager = _serviceLocator.GetService<IGuildManager>();
        }

        #endregion

        #region Public methods
        public void CreateGuild()
        {
            // The language sent is the dropdown's caption text, which is the option text currently
            // shown, not its index.
            _guildManager.CreateGuild(LanguageDropdown.captionText.text, GuildName.text, Currency.Premium, OnPaymentResult);
        }
        #endregion


        private void OnPaymentResult(bool result)
        {
            // A failed or cancelled payment leaves the indicator hidden, since no server answer
            // will follow.
            if (result)
            {
                WaitingForServerInfo.SetActive(true);
            }
        }

        #region Private methods
        private void OnGuildCreated(GuildCreatedMessage obj)
        {
            _bus.Publish(new Navigate(this, typeof(GuildOverviewWindow), NavigateAction.Show, WindowMode.ShowOverlay));
        }

        private void OnGuildCreationFailed(GuildCreationFailedMessage obj)
        {
            // The body key is built from the failure reason, so a reason R selects the text
            // popup_guild_creation_failed_R.
            _bus.Publish(
                            new ShowTextMessage(this,
                                Loca.Get("popup_guild_creation_failed_" + obj.Reason), Loca.Get("popup_guild_creation_failed_title"), "icon_attention"));
            WaitingForServerInfo.SetActive(false);
        }
        #endregion

        #endregion Methods
    }
}
