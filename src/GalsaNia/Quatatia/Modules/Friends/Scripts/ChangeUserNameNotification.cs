using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.User;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Friends.Scripts
{
    /// <summary>
    /// Asks the user for a new name and saves it on the server. The popup closes once the server
    /// has taken the name; a refused name shows the server's reason and the popup stays.
    /// </summary>
    public class ChangeUserNameNotification : AbstractNotification<StandardNotificationData>
    {
        public Text Title;
        public Text Content;
        public InputField NameInput;
        public Text ErrorText;

        private UserService _userService;

        /// <summary>
        /// True once the server has taken a new name.
        /// </summary>
        public bool UserNameChanged { get; private set; }

        protected override void registerServices()
        {
            base.registerServices();
            _userService = _serviceLocator.GetService<UserService>();
        }

        protected override void ProcessData(StandardNotificationData data)
        {
            Title.text = data.Title;
            Content.text = data.Content;
            NameInput.text = _serviceLocator.GetService<IUserManager>().User.Username;
            ErrorText.gameObject.SetActive(false);
        }

        protected override void Init()
        {
            base.Init();
            _userService.changeUsername.OnComplete += ChangeUsernameOnComplete;
            _userService.changeUsername.OnError += ChangeUsernameOnError;
        }

        protected override void DeInit()
        {
            _userService.changeUsername.OnComplete -= ChangeUsernameOnComplete;
            _userService.changeUsername.OnError -= ChangeUsernameOnError;
            base.DeInit();
        }

        /// <summary>
        /// Called from prefab
        /// </summary>
        public void Save()
        {
            ErrorText.gameObject.SetActive(false);
            _userService.ChangeUsername(NameInput.text.Trim());
        }

        private void ChangeUsernameOnComplete(VOUser user)
        {
            UserNameChanged = true;
            Close();
        }

        private void ChangeUsernameOnError(WebError error)
        {
            ErrorText.text = Loca.Get("popup_change_user_name_failed_" + error.code);
            ErrorText.gameObject.SetActive(true);
        }
    }
}
