// Stand-in for the Unity engine (UnityEngine.MonoBehaviour, UnityEngine.Coroutine): only what the guild module calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of game scripts. Coroutines and Update are driven by PlayerLoop.RunFrame.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine up to its first yield at once, then one step per frame. Like Unity,
		/// refuses (with an error) on an inactive game object and returns null.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return PlayerLoop.StartCoroutine(this, routine);
		}

		internal override void OnDestroyed()
		{
			base.OnDestroyed();
			PlayerLoop.Forget(this);
		}
	}

	/// <summary>
	/// A running routine. Yielding an IEnumerator runs it nested: it starts at once, and its
	/// parent resumes in the frame it ends. Yielding anything else waits one frame.
	/// </summary>
	public sealed class Coroutine
	{
		private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			_routines.Push(routine);
		}

		internal MonoBehaviour Owner { get; }

		internal bool IsDone
		{
			get { return _routines.Count == 0; }
		}

		internal void Stop()
		{
			_routines.Clear();
		}

		internal void Step()
		{
			while (_routines.Count > 0)
			{
				IEnumerator routine = _routines.Peek();
				if (!routine.MoveNext())
				{
					_routines.Pop();
				}
				else if (routine.Current is IEnumerator nested)
				{
					_routines.Push(nested);
				}
				else
				{
					return;
				}
			}
		}
	}
}
