// Stand-in for the Unity engine's player loop (UnityEngine): what a host calls to load a scene and run it
// frame by frame (Start, invokes, Update, coroutines, then destroys with OnDestroy and scene loads at the end of the frame),
// and the scripts' messages, sent by name as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeAt;
			public int frame;
		}

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly HashSet<Object> doomed = new HashSet<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string levelToLoad;

		// Builds the objects of the named scene; set by the host.
		public static Action<string> sceneBuilder;

		// Keeps an object out of the scene, as a prefab the scripts instantiate.
		public static GameObject MakePrefab(GameObject go)
		{
			roots.Remove(go);
			return go;
		}

		// Replaces the scene at once; statics survive.
		public static void LoadLevel(string name)
		{
			foreach (var go in roots.ToList())
				Kill(go);
			roots.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			levelToLoad = null;
			Application.loadedLevelName = name;
			sceneBuilder(name);
		}

		public static void Frame(float seconds)
		{
			Time.Advance(seconds);
			var scripts = Scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in scripts.Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (var i in invokes.ToList())
			{
				if (i.owner == null)
					invokes.Remove(i);
				while (invokes.Contains(i) && Time.time >= i.next)
				{
					i.next += i.rate;
					Send(i.owner, i.method);
				}
			}
			foreach (var b in scripts.Where(b => b.started && b.gameObject.activeInHierarchy))
				Send(b, "Update");
			foreach (var r in routines.ToList())
			{
				if (r.owner == null)
					routines.Remove(r);
				else if (r.frame < Time.frameCount && Time.time >= r.wakeAt)
					Step(r);
			}
			Input.EndFrame();
			foreach (var obj in doomed.ToList())
			{
				if (obj is GameObject go)
				{
					if (go.transform.parent == null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
					Kill(go);
				}
				else if (obj is Component c)
				{
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
			}
			doomed.Clear();
			if (levelToLoad != null)
				LoadLevel(levelToLoad);
		}

		// Runs a coroutine to its next yield and sets when it goes on.
		internal static void Step(Routine r)
		{
			routines.Remove(r);
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return;
			}
			if (!more)
				return;
			r.frame = Time.frameCount;
			r.wakeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			routines.Add(r);
		}

		internal static void Send(MonoBehaviour b, string message, params object[] args)
		{
			var type = b.GetType();
			if (!methods.TryGetValue((type, message), out var method))
				methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method?.Invoke(b, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		// Awake for the scripts of an active object in the scene that have not had it.
		internal static void Awake(GameObject go)
		{
			var root = go;
			while (root.transform.parent != null)
				root = root.transform.parent.gameObject;
			if (!roots.Contains(root))
				return;
			foreach (var b in Tree(go, true).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Send(b, "Awake");
			}
		}

		// The active objects of the scene, parents before children.
		public static IEnumerable<GameObject> Scene() => roots.ToList().SelectMany(g => Tree(g, true));

		internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
		{
			if (activeOnly && !go.activeInHierarchy)
				yield break;
			yield return go;
			foreach (var child in go.transform.children.ToList())
				foreach (var g in Tree(child.gameObject, activeOnly))
					yield return g;
		}

		static void Kill(GameObject go)
		{
			foreach (var g in Tree(go, false))
			{
				foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken))
					Send(b, "OnDestroy");
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
		}
	}
}
