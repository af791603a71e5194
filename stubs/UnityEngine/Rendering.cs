// Stand-in for the Unity engine's drawing, sound and animation (Renderer, Material, Sprite, Camera,
// GUI, AudioSource, Animator): nothing is drawn or heard. Sprites and clips are blank placeholders
// with names; each sound played and each GUI box or label drawn is kept where a reader can see it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	public class Material
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();

		public Color color = Color.white;

		public void SetTextureOffset (string name, Vector2 offset) => offsets[name] = offset;
		public Vector2 GetTextureOffset (string name) => offsets.TryGetValue (name, out Vector2 v) ? v : Vector2.zero;
	}

	public class Renderer : Component
	{
		Material shared;

		public string sortingLayerName = "Default";
		public Material material { get => shared ??= new Material (); set => shared = value; }
		public Material sharedMaterial { get => material; set => material = value; }
	}

	/// A blank placeholder with a name and a size in world units.
	public class Sprite : Object
	{
		public readonly Vector2 size;

		public Sprite (string name, float width = 1f, float height = 1f)
		{
			this.name = name;
			size = new Vector2 (width, height);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		public Bounds bounds {
			get => new Bounds (transform.position, Vector3.Scale (sprite == null ? Vector3.zero : sprite.size, transform.lossyScale));
		}
	}

	/// An orthographic camera.
	public class Camera : Component
	{
		public float orthographicSize = 5f;

		/// The active camera on the object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject g in Host.objects) {
					if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera> () is Camera c) {
						return c;
					}
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float unit = orthographicSize * 2 / Screen.height;
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public class GUIStyle
	{
	}

	public static class GUI
	{
		/// What the boxes and labels drew in this frame's OnGUI.
		public static readonly List<string> drawn = new List<string> ();

		public static void Box (Rect position, string text) => drawn.Add ("box " + text);
		public static void Label (Rect position, string text, GUIStyle style) => drawn.Add (text);
	}

	/// A blank placeholder with a name.
	public class AudioClip : Object
	{
		public AudioClip (string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Component
	{
		float level = 1f;

		public AudioClip clip;
		public float volume { get => level; set => level = Math.Clamp (value, 0f, 1f); }
		public float pitch = 1f;

		public void Play () => Played (clip);
		public void PlayOneShot (AudioClip clip) => Played (clip);

		void Played (AudioClip c) => Debug.Log ("sound: " + name + " plays " + (c == null ? "nothing" : c.name) + " at volume " + volume.ToString ("0.00"));
	}

	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo (string state) { this.state = state; }

		public bool IsName (string name) => name == state;
	}

	/// Keeps the state that the scene gives it, and records the triggers and bools that it is set.
	public class Animator : Component
	{
		public string state = "";
		public List<string> triggers = new List<string> ();
		public Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetTrigger (string name) => triggers.Add (name);
		public void SetBool (string name, bool value) => bools[name] = value;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) => new AnimatorStateInfo (state);

		internal override Component Clone ()
		{
			Animator a = (Animator)base.Clone ();
			a.triggers = new List<string> ();
			a.bools = new Dictionary<string, bool> ();
			return a;
		}
	}
}
