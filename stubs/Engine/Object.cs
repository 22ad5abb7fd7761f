// Stand-in for the Unity engine (UnityEngine.Object): only what the guild module calls.
namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. Destroy takes effect at once, not at the end of the frame.
	/// </summary>
	public class Object
	{
		private string _name;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal bool IsDestroyed { get; private set; }

		public static void Destroy(Object obj)
		{
			if (obj == null || obj.IsDestroyed)
			{
				return;
			}
			obj.IsDestroyed = true;
			obj.OnDestroyed();
		}

		internal virtual string GetName()
		{
			return _name;
		}

		internal virtual void SetName(string value)
		{
			_name = value;
		}

		internal virtual void OnDestroyed()
		{
		}
	}
}
