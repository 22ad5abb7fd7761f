/*
 * Looks up a named game constant as a float.
 */
namespace GalsaNia.Quatatia.Services
{
    public interface IGameConstants
    {
        float GetNumber(string key);
    }
}
