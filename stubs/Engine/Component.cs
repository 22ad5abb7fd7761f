// Stand-in for the Unity engine (UnityEngine.Component, UnityEngine.Behaviour): only what the guild module calls.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		/// <summary>
		/// Calls the method named methodName (public or not) on every component of this object and
		/// then of each parent in turn. Logs an error when no component has such a method.
		/// </summary>
		public void SendMessageUpwards(string methodName)
		{
			SendUpwards(methodName, false, null);
		}

		/// <summary>
		/// As SendMessageUpwards(string), but passes value to a one-parameter method that accepts
		/// it; a method without parameters receives the message too.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value)
		{
			SendUpwards(methodName, true, value);
		}

		internal override string GetName()
		{
			return gameObject.name;
		}

		internal override void SetName(string value)
		{
			gameObject.name = value;
		}

		internal override void OnDestroyed()
		{
			gameObject.RemoveComponent(this);
		}

		private void SendUpwards(string methodName, bool hasValue, object value)
		{
			bool received = false;
			for (Transform level = transform; level != null; level = level.parent)
			{
				foreach (Component component in level.gameObject.Components.ToArray())
				{
					MethodInfo method = FindReceiver(component.GetType(), methodName, hasValue, value);
					if (method != null)
					{
						object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
						method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
						received = true;
					}
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		private static MethodInfo FindReceiver(Type type, string methodName, bool hasValue, object value)
		{
			MethodInfo withoutParameters = null;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(flags).Where(m => m.Name == methodName))
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (hasValue && parameters.Length == 1 && Accepts(parameters[0].ParameterType, value))
					{
						return method;
					}
					if (parameters.Length == 0 && withoutParameters == null)
					{
						withoutParameters = method;
					}
				}
			}
			return withoutParameters;
		}

		private static bool Accepts(Type parameterType, object value)
		{
			return value == null
				? !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null
				: parameterType.IsInstanceOfType(value);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}
}
