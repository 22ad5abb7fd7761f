// Stand-in for the Unity engine (UnityEngine.UI.LayoutRebuilder): only what the guild module calls.
namespace UnityEngine.UI
{
	public static class LayoutRebuilder
	{
		/// <summary>
		/// Does nothing: there is no layout to rebuild.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}
	}
}
