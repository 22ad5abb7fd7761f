using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Log.Scripts
{
    /// <summary>
    /// One option of a log's filter list: its label and the toggle that selects it.
    /// </summary>
    public class LogFilter : MonoBehaviour
    {
        public Toggle Toggle;
        public Text Label;
    }
}
