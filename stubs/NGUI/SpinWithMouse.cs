// Stand-in for the game's copy of NGUI's SpinWithMouse example: turns its target when dragged; the copy's
// SetPosition(model) starts a newly shown model from its front (rotation reset), remembering its name.
using UnityEngine;

public class SpinWithMouse : MonoBehaviour
{
	public Transform target;
	public float speed = 1f;

	private string mModel;

	public string model { get { return mModel; } }

	public void SetPosition(string modelName)
	{
		mModel = modelName;
		Transform t = target != null ? target : transform;
		t.localRotation = Quaternion.identity;
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		Transform t = target != null ? target : transform;
		t.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * t.localRotation;
	}
}
