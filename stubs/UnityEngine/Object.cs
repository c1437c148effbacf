// Stand-in for the Unity engine: the base of everything the scene holds, with Unity's rule that a
// destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			Host.DestroyAtEndOfFrame(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : (GameObject)target;
			while (go.transform.parent != null)
				go = go.transform.parent.gameObject;
			go.keepOnLoad = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			// Only components are searched, so asking for GameObject gives an empty array here,
			// while Unity also returns active GameObjects.
			foreach (Component c in Host.components.ToArray())
				if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy)
					found.Add(t);
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Clones the whole hierarchy of original; references into it, arrays included, point at the
		/// clone's counterparts. The clone's Awakes run once it is complete.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject root = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			GameObject clone = CloneObject(root, null, map, pairs);
			clone.name = root.name + "(Clone)";
			foreach (Component src in pairs)
			{
				Component dst = (Component)map[src];
				// All instance fields declared below MonoBehaviour are copied, private
				// unserialised ones too, where Unity copies only serialised fields; a List is
				// shared by original and clone, while Unity gives the clone its own.
				for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(dst, Remap(f.GetValue(src), map));
				if (src is Behaviour b)
					((Behaviour)dst).enabled = b.enabled;
			}
			if (clone.activeInHierarchy)
				Host.AwakeTree(clone);
			return (T)map[original];
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelf = src.activeSelf;
			go.transform.AttachTo(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.rotation = src.transform.rotation;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()), false);
				pairs.Add(c);
			}
			foreach (Transform child in src.transform.children)
				CloneObject(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped))
				return mapped;
			if (value is Array array && !array.GetType().GetElementType().IsValueType)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;

		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			Host.objects.Add(this);
			transform = (Transform)Attach(new Transform(), false);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			if (activeInHierarchy)
				Host.AwakeTree(this);
		}

		internal Component Attach(Component c, bool awake)
		{
			c.gameObject = this;
			components.Add(c);
			Host.components.Add(c);
			if (awake && activeInHierarchy)
				Host.Awake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			return Attach((Component)Activator.CreateInstance(type), true);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			// A message that no script answers is dropped silently here, where Unity's default
			// RequireReceiver option logs an error.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					Host.Call(c, methodName, value == null ? new object[0] : new[] { value });
		}
	}
}
