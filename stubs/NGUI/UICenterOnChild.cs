// Stand-in for NGUI's UICenterOnChild: springs the scroll view so a chosen child sits at the middle of the
// clipped area; remembers it as centeredObject.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	public OnCenterCallback onCenter;

	private GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	private UIScrollView FindScrollView()
	{
		return NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	/// <summary>Springs the view so the target sits at its middle.</summary>
	public void CenterOn(Transform target)
	{
		UIScrollView sv = FindScrollView();
		UIPanel panel = sv != null ? sv.panel : null;
		if (target == null) return;
		if (panel == null)
		{
			// Nothing to scroll (no clipped view above): the target simply is the centred child.
			mCenteredObject = target.gameObject;
			if (onCenter != null) onCenter(mCenteredObject);
			return;
		}

		Vector4 clip = panel.finalClipRegion;
		Vector3 targetPos = NGUIMath.PositionIn(target, panel.transform);
		Vector3 offset = targetPos - new Vector3(clip.x, clip.y, 0f);
		if (!sv.canMoveHorizontally) offset.x = 0f;
		if (!sv.canMoveVertically) offset.y = 0f;
		offset.z = 0f;

		mCenteredObject = target.gameObject;
		SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, springStrength).onFinished = onFinished;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}
