// Stand-in for the Unity engine: the host-facing frame loop (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The frame loop a host program drives in place of the Unity player. Each RunFrame advances
	/// running coroutines one step, then calls Update on active, enabled MonoBehaviours that
	/// declare it, then advances LeanTween tweens. Exceptions thrown there are logged, as Unity
	/// does; a coroutine that throws is stopped.
	/// </summary>
	public static class PlayerLoop
	{
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<MonoBehaviour> _updatables = new List<MonoBehaviour>();
		private static readonly Dictionary<Type, MethodInfo> _updateMethods = new Dictionary<Type, MethodInfo>();

		/// <summary>
		/// True while a coroutine or a tween is still running.
		/// </summary>
		public static bool HasPendingWork
		{
			get { return _coroutines.Any(c => !c.IsDone) || LeanTween.IsTweening; }
		}

		public static void RunFrame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (Coroutine coroutine in _coroutines.ToArray())
			{
				Advance(coroutine);
			}
			_coroutines.RemoveAll(c => c.IsDone);
			foreach (MonoBehaviour behaviour in _updatables.ToArray())
			{
				if (!behaviour.IsDestroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					Guard(() => UpdateMethod(behaviour.GetType()).Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null));
				}
			}
			LeanTween.Advance();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			Advance(coroutine);
			if (!coroutine.IsDone)
			{
				_coroutines.Add(coroutine);
			}
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in _coroutines.Where(c => c.Owner == owner))
			{
				coroutine.Stop();
			}
		}

		internal static void Track(MonoBehaviour behaviour)
		{
			if (UpdateMethod(behaviour.GetType()) != null)
			{
				_updatables.Add(behaviour);
			}
		}

		internal static void Forget(MonoBehaviour behaviour)
		{
			StopCoroutines(behaviour);
			_updatables.Remove(behaviour);
		}

		/// <summary>
		/// Runs the action; an exception is logged and gives false.
		/// </summary>
		internal static bool Guard(Action action)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
				return false;
			}
		}

		private static void Advance(Coroutine coroutine)
		{
			if (!Guard(coroutine.Step))
			{
				coroutine.Stop();
			}
		}

		private static MethodInfo UpdateMethod(Type type)
		{
			if (!_updateMethods.TryGetValue(type, out MethodInfo method))
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type declaring = type; method == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
				{
					method = declaring.GetMethod("Update", flags, null, Type.EmptyTypes, null);
				}
				_updateMethods[type] = method;
			}
			return method;
		}
	}
}
