/*
 * A task condition that counts closes of the profile window. CalcProgress gives 0, and each
 * WindowClosedMessage whose window type is named "ProfileWindow" adds one to Progress. Clicking
 * the task opens that window.
 */
using System;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Navigator.Messages;
using GalsaNia.Quatatia.Modules.Settings.Scripts;
using GalsaNia.Quatatia.Services;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Triggers.Conditions
{
    [Serializable]
    public class ProfilePictureChangedCondition : VOTaskCondition
    {
        protected override int CalcProgress()
        {
            return 0;
        }

        protected override void Init()
        {
            Subscribe(_bus.Subscribe<WindowClosedMessage>(OnWindowClosed));
        }

        void OnWindowClosed(WindowClosedMessage msg)
        {
            // The match uses the type's short name only, and closing the window counts whether or
            // not the picture was changed.
            if (msg.WindowType.Name == "ProfileWindow")
            {
                Progress += 1;
            }
        }

        public override string GetTaskText()
        {
            return Loca.Get("task_change_profile_picture_text");
        }

        public override Sprite GetIcon()
        {
            return IconUtils.GetIcon("icon_category_hair");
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
            return Loca.Get("tt_task_change_profile_picture");
        }

        public override void OnClick()
        {
            _bus.Publish(new Navigate(this, typeof(ProfileWindow), NavigateAction.Show, WindowMode.ShowOverlay, null, true, false, true));
        }
    }
}
