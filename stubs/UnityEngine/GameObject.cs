// Part of the plain stand-in for the Unity 4 engine: GameObject (tag, active state, components, finding, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool selfActive = true, asset, keep;
		/// <summary>
		/// A plain field that takes any string in this stub, unlike Unity's tag property, which
		/// throws on a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			objName = name;
			Transform t = new Transform();
			t.go = this;
			comps.Add(t);
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { Transform p = transform.par; return selfActive && (p == null || p.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			if (!value) Physics.Forget(this);
			if (Host.inFrame) Host.SyncTree(this);
		}
		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (Host.inFrame) Host.Sync(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in comps) if (c is T) l.Add((T)(object)c); return l.ToArray(); }

		public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(false); return all.Length > 0 ? all[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
		void Collect<T>(List<T> l, bool all)
		{
			if (!all && !activeInHierarchy) return;
			foreach (Component c in comps) if (c is T) l.Add((T)(object)c);
			foreach (Transform k in transform.kids) k.gameObject.Collect(l, all);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			int n = activeInHierarchy ? Host.Send(this, methodName, value) : 0;
			if (n == 0 && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in Host.Scene())
					if (go.transform.par == null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Host.Scene()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null here, and an empty array from
		/// FindGameObjectsWithTag, unlike Unity, which throws for such a tag in both methods.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { foreach (GameObject go in Host.Scene()) if (go.tag == tag && go.activeInHierarchy) return go; return null; }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Host.Scene()) if (go.tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}
	}
}
