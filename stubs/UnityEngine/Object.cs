// A stand-in for the Unity engine, which cannot run here: objects, components and the one scene,
// with only what the scripts, the example and the tests call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine {
	public class Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		bool destroyed;
		public string name;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b)
		{
			if ((object)a == null || (object)b == null)
				return isGone (a) && isGone (b);
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		static bool isGone (Object obj) { return (object)obj == null || obj.destroyed; }

		// Destroys at once here; Unity waits for the end of the frame.
		public static void Destroy (Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject gameObject) {
				scene.Remove (gameObject);
				foreach (Component component in gameObject.components)
					component.destroyed = true;
			} else if (obj is Component removed)
				removed.gameObject.components.Remove (removed);
		}

		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T> ().FirstOrDefault (); }

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return scene.SelectMany (gameObject => gameObject.components.Prepend<Object> (gameObject)).OfType<T> ().ToArray ();
		}

		/// <summary>
		/// The copy is a shallow clone: a GameObject copy shares the original's component list and
		/// is not added to the scene. Unity's Instantiate gives a new object with its own
		/// components and, for a GameObject, places it in the scene.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object { return (T)original.MemberwiseClone (); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject () : this ("New Game Object") {}

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () { return GetComponents<T> ().FirstOrDefault (); }

		public Component GetComponent (System.Type type) { return components.FirstOrDefault (type.IsInstanceOfType); }

		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public static GameObject Find (string name) { return scene.FirstOrDefault (gameObject => gameObject.name == name); }

		public static GameObject[] FindGameObjectsWithTag (string tag) { return scene.Where (gameObject => gameObject.tag == tag).ToArray (); }

		// Calls the method of that name, private or public, on each component that has one.
		public void SendMessage (string methodName)
		{
			// When no component has the method, nothing happens here, whereas Unity by default
			// logs an error for a message with no receiver.
			foreach (Component component in components.ToArray ()) {
				MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke (component, null);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
	}

	public class MonoBehaviour : Component {}

	// Position only: nothing here rotates or scales.
	public class Transform : Component {
		Vector3 localPosition;
		public Transform parent { get; private set; }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent (Transform parent)
		{
			Vector3 world = position;
			this.parent = parent;
			position = world;
		}
	}
}
