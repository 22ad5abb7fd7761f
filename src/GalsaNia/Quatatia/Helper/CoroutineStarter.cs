using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// A behaviour of the scene that lends its StartCoroutine to services; the routines run as
    /// long as its game object is active.
    /// </summary>
    public class CoroutineStarter : MonoBehaviour, ICoroutineStarter
    {
    }
}
