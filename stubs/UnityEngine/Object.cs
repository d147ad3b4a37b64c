// Stand-in for the game engine's base Object (namespace UnityEngine): names, the "destroyed equals null" rule,
// Destroy, Instantiate and FindObjectsOfType over the stand-in's scene. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Object mirrors the scene objects' identity rules: a destroyed object compares equal to null
	/// and tests false, Destroy hands the object to Engine, and Instantiate copies a whole
	/// hierarchy by reflection, pointing references inside it at the copies before the new
	/// components wake.
	/// </summary>
	public class Object
	{
		string m_Name;
		internal bool m_Destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o)
		{
			Object other = o as Object;
			return (o == null || !ReferenceEquals(other, null)) && this == other;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		/// <summary>
		/// This stub does nothing here, unlike Unity, which keeps the object through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component c = original as Component;
			if (go == null && c == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = Clone(go != null ? go : c.gameObject);
			if (go != null)
				return clone;
			return clone.m_Components[c.gameObject.m_Components.IndexOf(c)];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			// The copy has already woken inside Clone before it is moved, unlike Unity, where
			// Awake already sees the given position and rotation.
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			// Only components are gathered, so asking for GameObject gives an empty array here,
			// unlike Unity, which returns the active GameObjects.
			foreach (Component c in Engine.s_Components.ToArray())
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed && c.gameObject.activeInHierarchy)
					found.Add(c);
			}
			return found.ToArray();
		}

		// Copies a hierarchy into the scene: new objects and components, the serialized fields copied and every
		// reference to an object of the original hierarchy pointed at its copy; the copies then wake up.
		static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> created = new List<Component>();
			List<Component> sources = new List<Component>();
			Engine.s_Loading++;
			GameObject root;
			try
			{
				root = CloneObject(original, null, map, created, sources);
				for (int i = 0; i < created.Count; i++)
					CopyFields(created[i], sources[i], map);
			}
			finally
			{
				Engine.s_Loading--;
			}
			root.name = original.name + "(Clone)";
			Engine.WakeNew();
			return root;
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> created, List<Component> sources)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_Active = src.m_Active;
			dst.layer = src.layer;
			dst.m_Tag = src.m_Tag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.CopyLocal(src.transform);
			if (parent != null)
				dst.transform.SetParentRaw(parent);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform)
					continue;
				Component copy = dst.AddComponentRaw(c.GetType());
				map[c] = copy;
				created.Add(copy);
				sources.Add(c);
			}
			foreach (Transform child in src.transform.m_Children.ToArray())
				CloneObject(child.gameObject, dst.transform, map, created, sources);
			return dst;
		}

		static void CopyFields(Component dst, Component src, Dictionary<Object, Object> map)
		{
			Behaviour b = src as Behaviour;
			if (b != null)
				((Behaviour)dst).m_Enabled = b.m_Enabled;
			for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
						continue;
					object value;
					if (CopyValue(f.GetValue(src), f.FieldType, map, engineType, out value))
						f.SetValue(dst, value);
				}
			}
		}

		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, bool whole, out object result)
		{
			result = value;
			if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string))
				return true;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped))
					result = mapped;
				return true;
			}
			if (type.IsArray)
			{
				Array a = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (!CopyValue(a.GetValue(i), type.GetElementType(), map, whole, out e))
						return false;
					copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				Type et = type.GetGenericArguments()[0];
				foreach (object item in (IList)value)
				{
					object e;
					if (!CopyValue(item, et, map, whole, out e))
						return false;
					list.Add(e);
				}
				result = list;
				return true;
			}
			// Structs are copied as they are; other classes only where the engine's own state holds them.
			return type.IsValueType || whole;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
