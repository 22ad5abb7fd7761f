/*
 * Exposes Const's values through IGameConstants, narrowing each double to float.
 */
namespace GalsaNia.Quatatia.Services
{
    public class GameConstants : IGameConstants
    {
        public float GetNumber(string key)
        {
            return (float)Const.Get(key);
        }
    }
}
