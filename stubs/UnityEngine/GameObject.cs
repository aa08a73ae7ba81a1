// Stand-in for the Unity engine: GameObject, the holder of a Transform and other components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal int createdFrame;
		bool _active;

		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			this.name = name;
			_active = active;
			transform = new Transform();
			Attach(transform);
			createdFrame = Engine.frameCount;
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// True while the object is part of the running level rather than a prefab asset.
		/// </summary>
		internal bool InScene
		{
			get { return !destroyed && !transform.root.gameObject.isAsset; }
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Cloner.FillSerializedFields(c, 0);
			if (c is MonoBehaviour mb && InScene && activeInHierarchy && !Engine.loading)
				Engine.Awaken(mb);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				if (c is T t && c)
					return t;
			}
			return null;
		}

		public void SetActive(bool value)
		{
			if (value == _active)
				return;
			bool wasActive = activeInHierarchy;
			_active = value;
			if (!InScene || Engine.loading || wasActive == activeInHierarchy)
				return;
			foreach (MonoBehaviour mb in Engine.Behaviours(this))
			{
				if (value)
					Engine.Awaken(mb);
				else if (mb.enabled)
					Engine.Call(mb, "OnDisable");
			}
		}
	}
}
