// Stand-in for UnityEngine's Object.Instantiate (of a GameObject): clones it with its children and components the way
// Unity's serialization does (see CopyValue); references into the original hierarchy point into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// [Serializable] / [NonSerialized] are read as Unity reads them, not for .NET formatters.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	public partial class Object
	{
		public static Object Instantiate(GameObject original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, position, rotation);
		}
	}

	internal static class Cloner
	{
		internal static GameObject Clone(GameObject go, Vector3? position, Quaternion? rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(go, map, pairs);
			copy.name = go.name + "(Clone)";
			Transform t = copy.transform;
			t.m_LocalPosition = position ?? go.transform.position;
			t.m_LocalRotation = rotation ?? go.transform.rotation;
			t.m_LocalScale = go.transform.localScale;
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			// A scene object now: Awake/OnEnable at once inside a frame, queued otherwise.
			if (copy.activeInHierarchy) Engine.ActivityChanged(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			Transform st = src.transform, dt = dst.transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st.m_Children)
			{
				if (child.gameObject.m_Destroyed) continue;
				CloneTree(child.gameObject, map, pairs).transform.AttachTo(dt);
			}
			return dst;
		}

		// ---- field copy ----

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		// Instance fields of the type and its bases (public or not), without [NonSerialized] ones and events.
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (s_Fields.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly && !t.IsValueType) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			s_Fields[type] = fields;
			return fields;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				object current = f.GetValue(dst);
				if (!Copies(f.FieldType, v) && current != null) continue;
				f.SetValue(dst, CopyValue(v, map));
			}
		}

		// Whether a value is saved by Unity's serialization (and so copied): values, strings, UnityEngine objects,
		// arrays and List<T>, [Serializable] classes. Other references (Hashtable, Dictionary, plain classes) keep the
		// new instance's own initial value, or the original's reference when the new instance has none.
		static bool Copies(Type declared, object v)
		{
			if (declared.IsValueType || declared == typeof(string)) return true;
			if (v == null) return true;
			Type t = v.GetType();
			return v is Object || t.IsArray || IsList(t) || IsPlainSerializable(t);
		}

		// A [Serializable] class or struct of the game or a stand-in (not a framework type such as Hashtable).
		static bool IsPlainSerializable(Type t)
		{
			if ((t.Attributes & TypeAttributes.Serializable) == 0 || typeof(ICollection).IsAssignableFrom(t)) return false;
			string ns = t.Namespace ?? "";
			return !(ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Microsoft."));
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string) return v;
			Object uo = v as Object;
			if (uo != null)
			{
				object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return a.Clone();
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (IsList(t))
			{
				IList l = (IList)v;
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in l) n.Add(CopyValue(e, map));
				return n;
			}
			if (t.IsValueType)
			{
				if (!IsPlainSerializable(t) || t.Namespace == "UnityEngine") return v;
				object box = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, box, map);
				return box;
			}
			if (IsPlainSerializable(t))
			{
				// A [Serializable] plain class: a new instance (its constructor runs, so [NonSerialized] fields keep their initial value).
				object n;
				if (map.TryGetValue(v, out n)) return n;
				n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}
}
