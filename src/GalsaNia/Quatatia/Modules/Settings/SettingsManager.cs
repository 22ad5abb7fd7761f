using GalsaNia.Quatatia.User;

namespace GalsaNia.Quatatia.Modules.Settings
{
    /// <summary>
    /// The settings as the user's data says now.
    /// </summary>
    public class SettingsManager : ISettingsManager
    {
        private readonly IUserManager _userManager;

        public SettingsManager(IUserManager userManager)
        {
            _userManager = userManager;
        }

        public GameSettings Settings
        {
            get { return new GameSettings(_userManager.User.UsernameValidated); }
        }
    }
}
