// Stand-in for NGUI's UICamera: the event camera's settings and the static "current event" state that
// handlers read. No input is processed here: a test or the game calls the handlers itself.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType
	{
		World_3D,
		UI_3D,
		World_2D,
		UI_2D,
	}

	/// <summary>One touch or mouse button's state.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public float pressTime;
		public int clickCount;
		public bool dragStarted;
	}

	public static List<UICamera> list = new List<UICamera>();

	public static UICamera current;
	public static Camera currentCamera;
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;
	public static bool isDragging;
	public static GameObject genericEventHandler;

	public EventType eventType = EventType.UI_3D;
	public LayerMask eventReceiverMask = -1;
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;
	public bool allowMultiTouch = true;
	public float dragThreshold = 4f;
	public float clickTime = 0.25f;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	protected virtual void Awake()
	{
		if (!list.Contains(this)) list.Add(this);
		if (current == null) current = this;
	}

	protected virtual void OnDestroy()
	{
		list.Remove(this);
		if (current == this) current = list.Count > 0 ? list[0] : null;
	}
}
