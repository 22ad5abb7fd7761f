// Stand-in for the Unity engine (UnityEngine.Serialization.FormerlySerializedAsAttribute): only what the guild module calls.
using System;

namespace UnityEngine.Serialization
{
	/// <summary>
	/// Names a field's earlier name in saved prefabs; it has no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName)
		{
			this.oldName = oldName;
		}

		public string oldName { get; }
	}
}
