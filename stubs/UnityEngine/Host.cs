// Stand-in for the Unity engine: the host-facing entry that is not Unity's API. The program that
// hosts the scripts registers its scenes here, runs frames, presses keys and resets the world.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		internal static string sceneToLoad;
		internal static AsyncOperation loading;
		internal static bool quitCalled;

		/// <summary>
		/// Every log line (sounds, analytics, ads, addresses, Debug.Log) since the last reset.
		/// </summary>
		public static readonly List<string> Lines = new List<string>();

		public static void Log(string line)
		{
			Lines.Add(line);
			Console.WriteLine(line);
		}

		public static void RegisterScene(string sceneName, Action build)
		{
			scenes[sceneName] = build;
		}

		/// <summary>
		/// Destroys every root object not kept with DontDestroyOnLoad and builds the named scene.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad)
					Remove(go);
			scenes[sceneName]();
		}

		public static void PressKey(KeyCode key)
		{
			keysNext.Add(key);
		}

		public static bool QuitCalled
		{
			get { return quitCalled; }
		}

		/// <summary>
		/// Clears the world, the time, the log and the quit flag, and reads the player prefs anew
		/// from the given file.
		/// </summary>
		public static void Reset(string prefsPath)
		{
			foreach (GameObject go in objects.ToArray())
				Remove(go);
			coroutines.Clear();
			toDestroy.Clear();
			keysNext.Clear();
			keysDown.Clear();
			Lines.Clear();
			sceneToLoad = null;
			quitCalled = false;
			Time.time = 0;
			Time.deltaTime = 0;
			PlayerPrefs.Open(prefsPath);
		}

		/// <summary>
		/// One frame: Start where due, Update, the coroutines, then the deferred destroys and scene
		/// load.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			keysDown.Clear();
			keysDown.UnionWith(keysNext);
			keysNext.Clear();
			foreach (Component c in components.ToArray())
				if (c is Behaviour b && !b.started && Runs(b))
				{
					b.started = true;
					Call(b, "Start", new object[0]);
				}
			foreach (Component c in components.ToArray())
				if (c is Behaviour b && b.started && Runs(b))
					Call(b, "Update", new object[0]);
			foreach (Coroutine co in coroutines.ToArray())
				if (Runs(co.owner) && !co.routine.MoveNext())
					coroutines.Remove(co);
			foreach (Object o in toDestroy.ToArray())
				Remove(o);
			toDestroy.Clear();
			if (sceneToLoad != null)
			{
				string sceneName = sceneToLoad;
				sceneToLoad = null;
				LoadScene(sceneName);
				if (loading != null)
					loading.isDone = true;
				loading = null;
			}
		}

		static bool Runs(Behaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void DestroyAtEndOfFrame(Object obj)
		{
			toDestroy.Add(obj);
		}

		static void Remove(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is Component c && !(obj is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				return;
			}
			if (!(obj is Component) && !(obj is GameObject))
			{
				obj.destroyed = true;
				return;
			}
			GameObject go = obj is Transform t ? t.gameObject : (GameObject)obj;
			foreach (Transform child in go.transform.children.ToArray())
				Remove(child.gameObject);
			go.transform.AttachTo(null);
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component comp in go.components)
			{
				comp.destroyed = true;
				components.Remove(comp);
			}
			coroutines.RemoveAll(co => co.owner.gameObject == go);
		}

		/// <summary>
		/// Awakes what is not yet awake on the object and its active children, parents first.
		/// </summary>
		internal static void AwakeTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (go.activeInHierarchy)
					Awake(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy)
					AwakeTree(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			if (c.awoken)
				return;
			c.awoken = true;
			Call(c, "Awake", new object[0]);
		}

		/// <summary>
		/// Calls a method found by name, public or private, declared on the type or a base type.
		/// </summary>
		internal static void Call(Component target, string methodName, object[] args)
		{
			(Type, string, int) key = (target.GetType(), methodName, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo method))
			{
				method = null;
				for (Type t = target.GetType(); method == null && t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == methodName && m.GetParameters().Length == args.Length)
							method = m;
				methods[key] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, a script's exception is logged and the frame goes on.
				Log("Exception: " + e.InnerException);
			}
			catch (ArgumentException e)
			{
				Log("Exception: " + methodName + ": " + e.Message);
			}
		}
	}
}
