using System.Collections;
using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// Runs coroutines for services, which are no behaviours themselves.
    /// </summary>
    public interface ICoroutineStarter
    {
        Coroutine StartCoroutine(IEnumerator routine);
    }
}
