// Stand-in for UnityEngine.Input and Touch (Unity engine): no keys and no touches.
using System;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return false; }

		public static int touchCount { get { return 0; } }

		// There is no touch at any index (Unity throws the same way for an index past touchCount).
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}
}
