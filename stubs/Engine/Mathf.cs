// Stand-in for the Unity engine (UnityEngine.Mathf): only what the guild module calls.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		/// <summary>
		/// The minimum is checked first, so it wins when min is greater than max.
		/// </summary>
		public static int Clamp(int value, int min, int max)
		{
			return value < min ? min : value > max ? max : value;
		}

		/// <summary>
		/// The minimum is checked first, so it wins when min is greater than max.
		/// </summary>
		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}
	}
}
