using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Sets the active state only when it differs from the current one.
        /// </summary>
        public static void SetActiveWithCheck(this GameObject gameObject, bool active)
        {
            if (gameObject.activeSelf != active)
            {
                gameObject.SetActive(active);
            }
        }
    }
}
