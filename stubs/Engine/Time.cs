// Stand-in for the Unity engine (UnityEngine.Time): only what the guild module and the frame loop need.
namespace UnityEngine
{
	/// <summary>
	/// Frame time as advanced by PlayerLoop.RunFrame, at a fixed 30 frames per second.
	/// </summary>
	public static class Time
	{
		public static float deltaTime
		{
			get { return 1f / 30f; }
		}

		public static float time { get; internal set; }

		public static int frameCount { get; internal set; }
	}
}
