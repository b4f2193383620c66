// Stand-in for the Unity engine (not on these machines): objects, components and the scene's list of
// objects, with only what the game's scripts, the start and the tests use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null and converts to false.
		public static bool operator == (Object a, Object b) {
			bool aIsNull = (object) a == null || a.destroyed;
			bool bIsNull = (object) b == null || b.destroyed;
			return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object o) {
			return o != null;
		}

		public override bool Equals (object other) {
			return this == other as Object;
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		/// <summary>
		/// Only this object and its components are copied, shallowly, keeping references to the
		/// originals; Unity also copies child objects and remaps references inside the copy.
		/// </summary>
		public static GameObject Instantiate (GameObject original) {
			return original.Clone ();
		}

		/// <summary>
		/// Takes effect at once and leaves children alone; Unity destroys at the end of the frame,
		/// children included.
		/// </summary>
		public static void Destroy (Object obj) {
			obj.destroyed = true;
			GameObject gameObject = obj as GameObject;
			if ((object) gameObject != null) {
				GameObject.all.Remove (gameObject);
				gameObject.components.ForEach (c => c.destroyed = true);
			}
		}

		// The active objects, or the components of the active objects, in the order they were made.
		public static T[] FindObjectsOfType<T> () where T : Object {
			return GameObject.all.Where (o => o.activeInHierarchy)
				.SelectMany (o => new Object[] { o }.Concat (o.components)).OfType<T> ().ToArray ();
		}
	}

	public sealed class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		private bool active = true;

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add (this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			active = value;
		}

		/// <summary>
		/// No Awake or OnEnable is sent here; Unity calls them at once on an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject Find (string name) {
			return all.FirstOrDefault (o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return all.Where (o => o.activeInHierarchy && o.tag == tag).ToArray ();
		}

		// Calls the method of that name, public or not, on every MonoBehaviour of this object.
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				MethodInfo method = behaviour.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null) {
					continue;
				}
				try {
					method.Invoke (behaviour, method.GetParameters ().Length == 0 ? null : new[] { value });
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				}
			}
		}

		internal GameObject Clone () {
			GameObject copy = new GameObject (name + "(Clone)") { tag = tag, layer = layer, active = active };
			copy.transform.position = transform.position;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components) {
				Component componentCopy = (Component) component.Copy ();
				componentCopy.gameObject = copy;
				copy.components.Add (componentCopy);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public override string name {
			get { return gameObject.name; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal object Copy () {
			return MemberwiseClone ();
		}
	}

	public class MonoBehaviour : Component {
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Transform parent;
	}

	public class RectTransform : Component {
	}
}
