using GalsaNia.Quatatia.Modules.Windows;

namespace GalsaNia.Quatatia.Modules.Settings.Scripts
{
    /// <summary>
    /// The player's profile window. Only its closing matters to the guild module: the profile
    /// picture task counts it.
    /// </summary>
    public class ProfileWindow : BaseWindow
    {
    }
}
