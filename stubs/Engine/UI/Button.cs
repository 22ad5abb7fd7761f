// Stand-in for the Unity engine (UnityEngine.UI.Button): only what the guild module calls.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// A host clicks the button by invoking onClick. Listeners wired in the editor are not
	/// present, since prefabs are not shipped.
	/// </summary>
	public class Button : Selectable
	{
		public UnityEvent onClick { get; set; } = new UnityEvent();
	}
}
