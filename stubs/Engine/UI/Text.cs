// Stand-in for the Unity engine (UnityEngine.UI.Text): only what the guild module calls.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public virtual string text { get; set; } = string.Empty;
	}
}
