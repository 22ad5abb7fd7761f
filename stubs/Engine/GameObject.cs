// Stand-in for the Unity engine (UnityEngine.GameObject): only what the guild module calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A named, activatable holder of components that always has a Transform (or a subclass of it
	/// when one is passed to the constructor).
	/// </summary>
	public sealed class GameObject : Object
	{
		private readonly List<Component> _components = new List<Component>();
		private bool _activeSelf = true;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			transform = (Transform)AddComponent(transformType);
			foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
			{
				AddComponent(type);
			}
		}

		public Transform transform { get; }

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal IReadOnlyList<Component> Components
		{
			get { return _components; }
		}

		/// <summary>
		/// Deactivating stops the coroutines of every behaviour that thereby becomes inactive.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (wasActive && !activeInHierarchy)
			{
				StopCoroutinesInHierarchy();
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObject = this;
			_components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				PlayerLoop.Track(behaviour);
				// As in Unity, Awake runs as soon as the component is added.
				behaviour.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
			}
			return component;
		}

		public T[] GetComponents<T>()
		{
			return _components.OfType<T>().ToArray();
		}

		public T GetComponent<T>()
		{
			return GetComponent(typeof(T)) is T component ? component : default;
		}

		public Component GetComponent(Type type)
		{
			return _components.FirstOrDefault(type.IsInstanceOfType);
		}

		internal void RemoveComponent(Component component)
		{
			_components.Remove(component);
		}

		internal override void OnDestroyed()
		{
			transform.SetParent(null);
			foreach (Transform child in transform)
			{
				Destroy(child.gameObject);
			}
			foreach (Component component in _components.ToArray())
			{
				Destroy(component);
			}
		}

		private void StopCoroutinesInHierarchy()
		{
			foreach (MonoBehaviour behaviour in _components.OfType<MonoBehaviour>())
			{
				PlayerLoop.StopCoroutines(behaviour);
			}
			foreach (Transform child in transform)
			{
				child.gameObject.StopCoroutinesInHierarchy();
			}
		}
	}
}
