// Stand-in for the Unity engine (UnityEngine.UI.Selectable): only what the guild module calls.
namespace UnityEngine.UI
{
	/// <summary>
	/// Base of the controls a player can use.
	/// </summary>
	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}
}
