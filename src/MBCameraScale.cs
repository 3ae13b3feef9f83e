using UnityEngine;

/// <summary>
/// Screen-aspect helpers for a landscape game laid out for 16:9. AspectRatio is height over
/// width (0.5625 at 16:9); Gap is how much wider the screen is than 16:9 (negative when taller).
/// As a component it widens its camera's orthographic size on screens taller than 16:9, so the
/// full layout width stays visible.
/// </summary>
public class MBCameraScale : MonoBehaviour
{
	public const float STANDARD_ASPECT = 0.5625f;

	public static float AspectRatio
	{
		get
		{
			if (Screen.width <= 0)
				return STANDARD_ASPECT;

			return (float)Screen.height / (float)Screen.width;
		}
	}

	public static float Gap
	{
		get { return STANDARD_ASPECT / AspectRatio - 1f; }
	}

	// The size that keeps the width of a camera of the given size at 16:9.
	public static float GetSize(float fSize)
	{
		return fSize * Mathf.Max(1f, AspectRatio / STANDARD_ASPECT);
	}

	// Orthographic size of the in-game camera (1 at 16:9).
	public static float GetinGameSize()
	{
		return GetSize(1f);
	}

	void Awake()
	{
		Camera cam = GetComponent<Camera>();

		if (cam != null && cam.orthographic)
			cam.orthographicSize = GetSize(cam.orthographicSize);
	}
}
