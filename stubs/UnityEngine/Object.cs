// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects, components and
// scripts, with only the members the game's scripts call. Runtime drives it frame by frame for a host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o && this == o;
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be copied here. Unity also clones a component with its object
			// and returns the copy's component, which here ends in an invalid cast.
			var source = (GameObject)(Object)original;
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		// The copy stands at its place before its Awake.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var copy = Clone((GameObject)(Object)original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Runtime.roots.Add(copy);
			Runtime.Awake(copy);
			return (T)(Object)copy;
		}

		// Copies the object with its children and components; the copy's scripts start afresh.
		static GameObject Clone(GameObject original, Transform parent)
		{
			var go = (GameObject)original.MemberwiseClone();
			go.components = new List<Component>();
			foreach (var c in original.components)
			{
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				go.components.Add(copy);
				if (copy is MonoBehaviour b)
					b.awoken = b.started = false;
			}
			go.transform.children = new List<Transform>();
			go.transform.parentTransform = parent;
			parent?.children.Add(go.transform);
			foreach (var child in original.transform.children)
				Clone(child.gameObject, go.transform);
			return go;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj != null)
				Runtime.doomed.Add(obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		/// <summary>
		/// Any string is accepted as a tag, unlike Unity, which throws for a tag the project does
		/// not define.
		/// </summary>
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Runtime.roots.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Runtime.Awake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Runtime.Awake(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => Runtime.Tree(this, false).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
		public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>());

		// Calls the named method on every script of this object.
		public void SendMessage(string methodName, object value)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				Runtime.Send(b, methodName, value);
		}

		// Active objects only.
		public static GameObject Find(string name) => Runtime.Scene().FirstOrDefault(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	// A 2D transform: positions add up from the parent; rotation turns about z only.
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			// The parent's rotation and localScale never move a child here, unlike in Unity.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				var at = position;
				if (parentTransform == null) Runtime.roots.Remove(gameObject); else parentTransform.children.Remove(this);
				parentTransform = value;
				if (value == null) Runtime.roots.Add(gameObject); else value.children.Add(this);
				position = at;
			}
		}

		/// <summary>
		/// The x and y of eulers are dropped here, unlike in Unity's Rotate.
		/// </summary>
		public void Rotate(Vector3 eulers) => rotation = Quaternion.Euler(0, 0, rotation.eulerAngles.z + eulers.z);
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Runs to the first yield at once.
		public void StartCoroutine(IEnumerator routine) => Runtime.Step(new Runtime.Routine { owner = this, body = routine });

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });

		public void CancelInvoke(string methodName) => Runtime.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
