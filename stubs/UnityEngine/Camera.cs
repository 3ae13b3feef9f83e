// Stand-in for UnityEngine.Camera (Unity engine): the camera's settings and plain projection math
// between world, viewport and screen points (orthographic or perspective, looking along the
// transform's forward axis); nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		// The camera tagged "MainCamera" among the enabled ones.
		public static Camera main
		{
			get
			{
				foreach (Camera cam in allCameras)
					if (cam.CompareTag("MainCamera")) return cam;
				return null;
			}
		}

		// Only set while a camera renders; nothing renders here.
		public static Camera current { get { return null; } }

		// The enabled cameras on active objects, by depth.
		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera cam = (Camera)o;
					if (cam.enabled) list.Add(cam);
				}
				list.Sort((a, b) => a.depth.CompareTo(b.depth));
				return list.ToArray();
			}
		}

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.x), y0 = Mathf.Clamp01(r.y);
				float x1 = Mathf.Clamp01(r.x + r.width), y1 = Mathf.Clamp01(r.y + r.height);
				return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
			}
		}

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		/// <summary>
		/// The body is empty here, so nothing is drawn and targetTexture is never written, whereas
		/// Unity's Render draws the camera's view at once.
		/// </summary>
		public void Render() { }

		// ---- projection ----
		Vector3 ToLocal(Vector3 world)
		{
			Transform t = transform;
			return Quaternion.Inverse(t.rotation) * (world - t.position);
		}

		Vector3 FromLocal(Vector3 local)
		{
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = ToLocal(position);
			if (orthographic)
			{
				float halfH = orthographicSize;
				float halfW = halfH * aspect;
				return new Vector3(local.x / (2f * halfW) + 0.5f, local.y / (2f * halfH) + 0.5f, local.z);
			}
			float z = local.z == 0f ? 1e-6f : local.z;
			float tan = TanHalfFov;
			return new Vector3(local.x / (z * tan * aspect) * 0.5f + 0.5f, local.y / (z * tan) * 0.5f + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local;
			if (orthographic)
			{
				float halfH = orthographicSize;
				float halfW = halfH * aspect;
				local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
			}
			else
			{
				float tan = TanHalfFov;
				local = new Vector3((position.x - 0.5f) * 2f * position.z * tan * aspect, (position.y - 0.5f) * 2f * position.z * tan, position.z);
			}
			return FromLocal(local);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float w = p.width == 0f ? 1f : p.width, h = p.height == 0f ? 1f : p.height;
			return new Vector3((position.x - p.x) / w, (position.y - p.y) / h, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
	}
}
