// Stand-in for the Unity engine (UnityEngine.Sprite): only what the guild module calls.
namespace UnityEngine
{
	/// <summary>
	/// A named blank: the game's art is not shipped, so a sprite is known only by its name.
	/// </summary>
	public sealed class Sprite : Object
	{
		private Sprite()
		{
		}

		public static Sprite Create(string name)
		{
			return new Sprite { name = name };
		}
	}
}
