// Stand-in for the Unity engine (UnityEngine.Object): names, Instantiate and Destroy, and Unity's
// rule that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal virtual bool IsAlive { get { return !destroyed; } }

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && o.IsAlive;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = AsGameObject(original);
			return Cloner.Clone(source, source.transform.position, source.transform.rotation, original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(AsGameObject(original), position, rotation, original);
		}

		static GameObject AsGameObject(Object original)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			// Only game objects and components can be copied here, because any other Object fails
			// the cast with an InvalidCastException, while Unity also instantiates assets such as
			// materials.
			return original as GameObject ?? ((Component)original).gameObject;
		}

		/// <summary>
		/// The components of type T on the active objects of the running level.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			var found = new List<T>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.InScene && go.activeInHierarchy)
					found.AddRange(go.components.OfType<T>().Where(c => c));
			}
			return found.ToArray();
		}

		/// <summary>
		/// Destroys a game object or component at the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj)
				Engine.destroyQueue.Add(obj);
		}
	}

	/// <summary>
	/// Copies a game object hierarchy as Unity's Instantiate does: every object and component is
	/// copied, serialized fields are copied, and references into the copied hierarchy point at the
	/// copies.
	/// </summary>
	static class Cloner
	{
		internal static Object Clone(GameObject source, Vector3 position, Quaternion rotation, Object original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyStructure(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var pair in map)
			{
				if (pair.Key is MonoBehaviour)
					CopyFields(pair.Key, pair.Value, map, 0);
			}
			Engine.Created(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyStructure(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, source.activeSelf);
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
				copy.transform.SetParentLocal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component cc = c is MonoBehaviour
					? (Component)Activator.CreateInstance(c.GetType(), true)
					: c.CopyEngineComponent();
				copy.Attach(cc);
				if (c is Behaviour b)
					((Behaviour)cc).enabled = b.enabled;
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToArray())
				CopyStructure(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Only public fields are returned, so CopyFields and FillSerializedFields skip private
		/// fields marked [SerializeField], which Unity serializes and copies on Instantiate; such a
		/// field comes out of this Instantiate at its default.
		/// </summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsPublic)
						yield return f;
				}
			}
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList list)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && depth < 7)
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Unity's serializer never leaves a public List, array or [Serializable] class field null.
		/// </summary>
		internal static void FillSerializedFields(object target, int depth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(target) != null || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
					continue;
				if (t.IsArray)
					f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(target, Activator.CreateInstance(t));
				else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && depth < 7)
				{
					object value = Activator.CreateInstance(t, true);
					FillSerializedFields(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}
	}

}
