/*
 * Applies one alpha value to both the attached UITexture and its material's _Alpha.
 */
using UnityEngine;

public class MBBundleShadow: MonoBehaviour
{
	UITexture m_uiShadow;

	void OnEnable()
	{
		m_uiShadow = GetComponent<UITexture>();
	}

	void UpdateAlpha(float fValue)
	{
		m_uiShadow.alpha = fValue;
		m_uiShadow.material.SetFloat("_Alpha", fValue);
	}
}
