// Stand-in for the Unity engine (UnityEngine.Transform, UnityEngine.RectTransform): only what the guild module calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The parent/child hierarchy of game objects. Positions are not modelled.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		private readonly List<Transform> _children = new List<Transform>();
		private Transform _parent;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>
		/// worldPositionStays has no effect, since there are no positions.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			_parent?._children.Remove(this);
			_parent = parent;
			_parent?._children.Add(this);
		}

		/// <summary>
		/// Iterates a copy of the children, so the loop body may reparent or destroy them.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
	}
}
