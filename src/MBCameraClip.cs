/*
 * Keeps a camera's viewport rect aligned to a UI root transform. The rect is computed in Start and
 * recomputed in Update whenever the root's world position or lossy scale changes. m_rectCamera
 * holds the viewport in normalized units relative to the root. Position and scale are converted to
 * game pixels by dividing by 2 / GAME_HEIGHT, and horizontal values are also divided by the main
 * root's x scale.
 */
using UnityEngine;

public class MBCameraClip : MonoBehaviour
{
	public Rect m_rectCamera;
	public Camera m_camera;
	public Transform m_transPrefabRoot;
	float m_fStandardScale;
	Vector3 m_vPrevPos;
	Vector3 m_vPrevScale;

	void Awake()
	{
	}

	void Start()
	{
		// World units per game pixel, taking the screen height as two world units.
		m_fStandardScale = 2.0f / MBConst.GAME_HEIGHT;
		m_vPrevPos = m_transPrefabRoot.position;
        m_vPrevScale = m_transPrefabRoot.lossyScale;
		UpdateCameraRect();
	}

	void Update()
	{
		// Exact Vector3 comparison, so any change at all triggers a recompute.
		if(!m_vPrevPos.Equals(m_transPrefabRoot.position) || !m_vPrevScale.Equals(m_transPrefabRoot.lossyScale))
		{
			m_vPrevPos = m_transPrefabRoot.position;
			m_vPrevScale = m_transPrefabRoot.lossyScale;
			UpdateCameraRect();
		}
	}

	void UpdateCameraRect()
	{
		Vector3 realSize = m_transPrefabRoot.lossyScale / m_fStandardScale;
		Vector3 realPos = m_transPrefabRoot.position / m_fStandardScale;

		float realXMin = realPos.x + (MBConst.GAME_WIDTH * MBGlobal.Instance().v_MainRootScale.x) * 0.5f;
		float realRectX = realXMin / (MBConst.GAME_WIDTH * MBGlobal.Instance().v_MainRootScale.x) - (0.5f - m_rectCamera.x) * realSize.x/ MBGlobal.Instance().v_MainRootScale.x;

		float realYMin = realPos.y + MBConst.GAME_HEIGHT * 0.5f;
		// Example: root at y = 0 with scale 1 and m_rectCamera.y = 0.25 gives 0.5 − (0.5 − 0.25) ×
		// 1 = 0.25.
		float realRectY = realYMin / MBConst.GAME_HEIGHT - (0.5f - m_rectCamera.y) * realSize.y;
        
		m_camera.rect = new Rect(realRectX, realRectY, m_rectCamera.width * realSize.x / MBGlobal.Instance().v_MainRootScale.x, m_rectCamera.height * realSize.y);
        // Rescales local z so lossy z matches lossy x; for example, lossy x 2 with lossy z 1
        // doubles local z. A zero lossy z is treated as 1 to avoid dividing by zero.
        if(m_transPrefabRoot.lossyScale.x != m_transPrefabRoot.lossyScale.z)
            m_transPrefabRoot.localScale = new Vector3(m_transPrefabRoot.localScale.x, m_transPrefabRoot.localScale.y, m_transPrefabRoot.localScale.z * m_transPrefabRoot.lossyScale.x / (m_transPrefabRoot.lossyScale.z == 0 ? 1 : m_transPrefabRoot.lossyScale.z)); 
        if(m_transPrefabRoot.lossyScale.y != m_transPrefabRoot.lossyScale.z)
            m_transPrefabRoot.localScale = new Vector3(m_transPrefabRoot.localScale.x, m_transPrefabRoot.localScale.y, m_transPrefabRoot.localScale.z * m_transPrefabRoot.lossyScale.y / (m_transPrefabRoot.lossyScale.z == 0 ? 1 : m_transPrefabRoot.lossyScale.z));
	}

	void OnDrawGizmos()
    {
    }
}
