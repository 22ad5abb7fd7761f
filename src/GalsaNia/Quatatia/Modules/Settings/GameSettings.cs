namespace GalsaNia.Quatatia.Modules.Settings
{
    public class GameSettings
    {
        public GameSettings(bool usernameValidated)
        {
            UsernameValidated = usernameValidated;
        }

        /// <summary>
        /// False while the user still has to choose a name of their own.
        /// </summary>
        public bool UsernameValidated { get; private set; }
    }
}
