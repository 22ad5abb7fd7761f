// Stand-in for the Unity engine (UnityEngine.UI.ScrollRect): only what the guild module calls.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		/// <summary>
		/// 1 is the top and 0 the bottom; a new scroll view starts at the top. Nothing is laid
		/// out, so the value is only stored.
		/// </summary>
		public float verticalNormalizedPosition { get; set; } = 1f;
	}
}
