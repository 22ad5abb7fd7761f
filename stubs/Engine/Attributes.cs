// Stand-in for the Unity engine (UnityEngine.HeaderAttribute, UnityEngine.SerializeField): only what the guild module and the prefab builder need.
using System;

namespace UnityEngine
{
	/// <summary>
	/// An inspector heading above a field; it has no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	/// <summary>
	/// Marks a non-public field as part of a prefab, so Prefabs.Build fills it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
