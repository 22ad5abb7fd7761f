// Stand-in for the Unity engine: the host-facing prefab builder (not a Unity API).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Builds a stand-in for a prefab, since the game's prefabs are not shipped. The root is a
	/// game object named after the component type, holding a new component of that type. Each
	/// of its empty public fields (and [SerializeField] non-public fields) is filled: a
	/// GameObject field with a child game object named after the field, a field of a concrete
	/// Component type with a child named after the field holding a component built the same
	/// way. Arrays and lists of engine objects are made empty. Other fields are left alone.
	/// Every game object gets a RectTransform, as in a UI prefab.
	/// </summary>
	public static class Prefabs
	{
		/// <summary>
		/// Fields are filled this many levels below the root; deeper components keep their fields
		/// empty, which ends cycles such as a view holding a view of its own type.
		/// </summary>
		private const int MaxDepth = 6;

		private static readonly Dictionary<Type, Action<Component>> _layouts = new Dictionary<Type, Action<Component>>();

		/// <summary>
		/// What the blank stand-in of a T lacks of the real prefab (an object hidden in it, a child
		/// lying under another): layout runs on every T built from now on.
		/// </summary>
		public static void SetLayout<T>(Action<T> layout) where T : Component
		{
			_layouts[typeof(T)] = component => layout((T)component);
		}

		public static T Build<T>(Transform parent = null) where T : Component
		{
			return (T)Build(typeof(T), parent);
		}

		public static Component Build(Type componentType, Transform parent = null)
		{
			Component component = Build(componentType, componentType.Name, parent, 0);
			Action<Component> layout;
			if (_layouts.TryGetValue(componentType, out layout))
			{
				layout(component);
			}
			return component;
		}

		private static Component Build(Type componentType, string name, Transform parent, int depth)
		{
			GameObject gameObject = CreateChild(name, parent);
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				return gameObject.transform;
			}
			Component component = gameObject.AddComponent(componentType);
			if (depth < MaxDepth)
			{
				FillFields(component, depth + 1);
			}
			return component;
		}

		private static GameObject CreateChild(string name, Transform parent)
		{
			var gameObject = new GameObject(name, typeof(RectTransform));
			gameObject.transform.SetParent(parent, false);
			return gameObject;
		}

		private static void FillFields(Component component, int depth)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(flags))
				{
					bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly;
					if (serialized && field.GetValue(component) == null)
					{
						object value = Create(field.FieldType, field.Name, component.transform, depth);
						if (value != null)
						{
							field.SetValue(component, value);
							// A field named ...Prefab holds a template to copy, not a part of the scene.
							if (field.Name.EndsWith("Prefab") && value is Component template)
							{
								template.gameObject.SetActive(false);
							}
						}
					}
				}
			}
		}

		private static object Create(Type fieldType, string name, Transform parent, int depth)
		{
			if (fieldType == typeof(GameObject))
			{
				return CreateChild(name, parent);
			}
			if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
			{
				Component component = Build(fieldType, name, parent, depth);
				return fieldType.IsInstanceOfType(component) ? component : null;
			}
			if (fieldType.IsArray && typeof(Object).IsAssignableFrom(fieldType.GetElementType()))
			{
				return Array.CreateInstance(fieldType.GetElementType(), 0);
			}
			if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)
				&& typeof(Object).IsAssignableFrom(fieldType.GetGenericArguments()[0]))
			{
				return Activator.CreateInstance(fieldType);
			}
			return null;
		}
	}
}
