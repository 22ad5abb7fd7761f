// Stand-in for the Unity engine (UnityEngine.UI.Text): only what the guild module calls.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		private string _text = string.Empty;

		/// <summary>
		/// As in Unity, null is kept as an empty text.
		/// </summary>
		public virtual string text
		{
			get { return _text; }
			set { _text = value ?? string.Empty; }
		}
	}
}
