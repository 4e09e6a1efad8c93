// Part of the plain stand-in for the Unity 4 engine: Object (Unity's fake null, Instantiate with reference remapping, Destroy, finding).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		internal string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		internal static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { if (Dead(a)) return Dead(b); return !Dead(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o == null ? destroyed : ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) Host.destroys.Add(new KeyValuePair<Object, double>(obj, Host.time + t)); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.Scene())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.comps) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		// Instantiate: copies a whole GameObject hierarchy; fields pointing inside the copied hierarchy point at the copies.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				// A plain Object is copied field for field here, so its arrays, lists and other
				// references stay shared with the original; Unity instead gives the copy its own
				// copy of the serialized data.
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++nextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.objName = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component) CopyFields(p.Key, p.Value, map);
			if (place) { root.transform.position = position; root.transform.rotation = rotation; }
			else { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; root.transform.ls = src.transform.lossyScale; }
			if (Host.inFrame) Host.SyncTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.selfActive = src.selfActive;
			map[src] = go;
			foreach (Component c in src.comps)
			{
				Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform)) { n.go = go; go.comps.Add(n); }
				map[c] = n;
			}
			if (parent != null) { go.transform.par = parent; parent.kids.Add(go.transform); }
			foreach (Transform k in src.transform.kids) CloneTree(k.gameObject, go.transform, map);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static List<FieldInfo> Fields(Type t)
		{
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(t, out list)) return list;
			list = new List<FieldInfo>();
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			return fieldCache[t] = list;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object v = f.GetValue(from);
				object c = CopyValue(v, map);
				if (c != null || v == null) f.SetValue(to, c);
			}
		}

		// The copy of a field's value (arrays and lists copied), or null to keep the new component's own initializer value.
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (a.Rank == 1) for (int i = 0; i < a.Length; i++) { object e = a.GetValue(i); if (e is Object) a.SetValue(CopyValue(e, map), i); }
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(e is Object ? CopyValue(e, map) : e);
				return l;
			}
			// Other reference values, such as instances of [Serializable] classes, are not copied
			// and keep the new component's initializer value; Unity copies serializable classes by
			// value.
			return null;
		}
	}
}
