// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and its IMGUI
// (GUI, Rect, Screen): the components hold their state; the host clicks and reads them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (var c in calls.ToList()) c(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current { get; } = new EventSystem();
		public GameObject currentSelectedGameObject;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { public Color color = Color.white; }
	public class Text : Graphic
	{
		string value = "";
		public string text
		{
			get { return value; }
			set { if (destroyed) throw new MissingReferenceException("The object of type 'Text' has been destroyed but you are still trying to access it."); this.value = value; }
		}
	}
	public class Image : Graphic { public Sprite sprite; }
	public class RawImage : Graphic { public Texture texture; }
	public class Slider : Behaviour { public float value; }
	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public Image image { get { return GetComponent<Image>(); } }
	}
}

namespace UnityEngine
{
	public class GUISkin : Object { }
	/// <summary>
	/// Unlike Unity's Rect, no position or size is kept, so GUI calls ignore where they are drawn.
	/// </summary>
	public struct Rect { public Rect(float x, float y, float width, float height) { } }
	/// <summary>
	/// Fixed at 1280 by 720, unlike Unity, which reports the real screen.
	/// </summary>
	public static class Screen { public static int width = 1280, height = 720; }
	public static class GUI
	{
		public static GUISkin skin;
		public static void Box(Rect position, string text) { Engine.gui.Add("[" + text + "]"); }
		public static bool Button(Rect position, string text)
		{
			Engine.gui.Add("(" + text + ")");
			if (Engine.guiClick != text) return false;
			Engine.guiClick = null;
			return true;
		}
	}
}
