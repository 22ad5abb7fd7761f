/*
 * Exposes the current GameSettings; SettingsManager builds a fresh one on each read.
 */
namespace GalsaNia.Quatatia.Modules.Settings
{
    public interface ISettingsManager
    {
        GameSettings Settings { get; }
    }
}
