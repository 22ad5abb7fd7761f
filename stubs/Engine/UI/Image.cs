// Stand-in for the Unity engine (UnityEngine.UI.Image): only what the guild module calls.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		private float _fillAmount = 1f;

		public Sprite sprite { get; set; }

		public bool preserveAspect { get; set; }

		/// <summary>
		/// Kept between 0 and 1.
		/// </summary>
		public float fillAmount
		{
			get { return _fillAmount; }
			set { _fillAmount = Mathf.Clamp(value, 0f, 1f); }
		}
	}
}
