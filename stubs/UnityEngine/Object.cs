// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): the members that the game's scripts use. The scene that holds the objects, and
// the frames that call their scripts, are in Host.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull (Object o) => (object)o == null || o.destroyed || o is Component c && c.owner.destroyed;

		public static implicit operator bool (Object o) => !IsNull (o);
		public static bool operator == (Object a, Object b) => IsNull (a) ? IsNull (b) : (object)a == (object)b;
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => o is Object other && this == other;
		public override int GetHashCode () => base.GetHashCode ();

		/// Clones a GameObject with its components and children at a position and rotation.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = Host.Clone ((GameObject)original, null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Host.Wake (clone);
			return clone;
		}

		/// Destroys an object or a component at the end of the frame, or t seconds later.
		public static void Destroy (Object obj, float t = 0f) => Host.Destroy (obj, t);

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (GameObject g in Host.objects.ToArray ()) {
				if (g.activeInHierarchy && g.GetComponent<T> () is T found) {
					return found;
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { owner = this };
			Host.objects.Add (this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D> ();
		public Renderer renderer => GetComponent<Renderer> ();
		public AudioSource audio => GetComponent<AudioSource> ();

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			active = value;
			Host.Wake (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { owner = this };
			components.Add (c);
			Host.Wake (this);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return default (T);
		}

		/// Calls the named method, public or private, on every component of this object.
		public void SendMessage (string methodName) => Host.SendMessage (this, methodName, null, false, true);

		public void SendMessage (string methodName, object value) => Host.SendMessage (this, methodName, value, true, true);

		/// Finds an active object by its name, or by a path such as "a/b/c".
		public static GameObject Find (string name) => Host.Find (name);
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, started;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }
		public Rigidbody2D rigidbody2D => owner.rigidbody2D;
		public Renderer renderer => owner.renderer;
		public AudioSource audio => owner.audio;

		public T GetComponent<T> () => owner.GetComponent<T> ();

		internal virtual Component Clone () => (Component)MemberwiseClone ();
	}

	public class MonoBehaviour : Component
	{
		public bool useGUILayout = true;

		public static void print (object message) => Debug.Log (message);

		/// Runs the named coroutine at once up to its first yield.
		public void StartCoroutine (string methodName, object value = null) => Host.StartCoroutine (this, methodName, value);
	}

	/// Position, rotation and scale, composed with the parents' position, rotation and scale.
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale);

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale (parentTransform.lossyScale, localPosition);
			set => localPosition = parentTransform == null ? value : Vector3.Divide (value - parentTransform.position, parentTransform.lossyScale);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : parentTransform.rotation.inverse * value;
		}

		/// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];

		/// A direct child by its name, inactive ones included.
		public Transform Find (string name) => children.Find (c => c.name == name);

		public Transform FindChild (string name) => Find (name);
	}
}
