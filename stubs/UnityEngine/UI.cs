// Stand-in for Unity's UI and event system (Image, Button, ScrollRect, EventSystem): they hold what
// the scripts set; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}

	public class ScrollRect : Component
	{
		public float horizontalNormalizedPosition;
	}
}

namespace UnityEngine.EventSystems
{
	/// The scene's event system: the object that keys and a remote select.
	public class EventSystem : Component
	{
		public static EventSystem current => Object.FindObjectOfType<EventSystem> ();

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject (GameObject selected) => currentSelectedGameObject = selected;
	}
}
