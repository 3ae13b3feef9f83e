// Stand-in for NGUI's UIRect: the common base of widgets and panels (cached object/transform and the
// four anchor points, kept as data; no layout pass).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side's anchor: a target transform, a relative point on it and a pixel offset.</summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public UIRect rect;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			Set(relative, absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }

	/// <summary>Anchors all four sides to the target (null removes the anchors).</summary>
	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t;
		rightAnchor.target = t;
		topAnchor.target = t;
		bottomAnchor.target = t;
		ResetAnchors();
	}

	public void SetAnchor(GameObject go)
	{
		SetAnchor(go != null ? go.transform : null);
	}

	public void ResetAnchors()
	{
		leftAnchor.rect = leftAnchor.target != null ? NGUITools.FindOn<UIRect>(leftAnchor.target.gameObject) : null;
		rightAnchor.rect = rightAnchor.target != null ? NGUITools.FindOn<UIRect>(rightAnchor.target.gameObject) : null;
		topAnchor.rect = topAnchor.target != null ? NGUITools.FindOn<UIRect>(topAnchor.target.gameObject) : null;
		bottomAnchor.rect = bottomAnchor.target != null ? NGUITools.FindOn<UIRect>(bottomAnchor.target.gameObject) : null;
	}
}
