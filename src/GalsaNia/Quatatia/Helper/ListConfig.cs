using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// The object of a list that shows all its items; a ListProvider puts the item views below it.
    /// </summary>
    public class ListConfig : MonoBehaviour
    {
    }
}
