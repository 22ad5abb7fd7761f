/*
 * Shows one sticker choice from the swipe list, and a null icon hides the image. A click sends the
 * icon name up the hierarchy to SendStickerClicked in the notification window, which ignores empty
 * names and otherwise posts the sticker.
 */
#pragma warning disable 0649
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Guild.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Guild.Notification
{
    public class GuildStickerSelectionViewModel : ViewModelBehavior
    {
        public Image StickerImage;

        private string _icon;

        public void SetData(string icon)
        {
            _icon = icon;
            Refresh();
        }

        private void Refresh()
        {
            if (_icon == null)
            {
                StickerImage.gameObject.SetActive(false);
                return;
            }

            StickerImage.gameObject.SetActive(true);
            StickerImage.sprite = IconUtils.GetIcon(_icon);
        }

        public void OnClick()
        {
            SendMessageUpwards("SendStickerClicked", _icon);
        }
    }
}
