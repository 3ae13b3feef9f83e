using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One money (or gold) bundle object of a user-info panel: it flies or falls to a place, or pays
/// out to a target, carrying the flow it belongs to (the moves end at once on this host).
/// </summary>
public class MBBundle
{
	public GameObject objBundle;
	public MBBundleFlowInfo flowInfo;
	public MB_CHESSMAN_USERINFO eUserInfoOrder;
	public bool bGold;
	public GameObject objShadow;

	public MBBundle() { }

	/// <summary>A new bundle object under the bundle parent (with its shadow under the shadow parent).</summary>
	public MBBundle(GameObject objParentBundle, GameObject objParentShadow, MB_CHESSMAN_USERINFO e_FromUserInfoOrder = MB_CHESSMAN_USERINFO.NULL)
	{
		objBundle = new GameObject("Bundle");
		if (objParentBundle != null) objBundle.transform.parent = objParentBundle.transform;
		objBundle.SetActive(false);
		objShadow = new GameObject("BundleShadow");
		if (objParentShadow != null) objShadow.transform.parent = objParentShadow.transform;
		objShadow.SetActive(false);
		eUserInfoOrder = e_FromUserInfoOrder;
	}

	public void InitData(MB_CHESSMAN_USERINFO eOrder, bool bIsGold, MBBundleFlowInfo info = null)
	{
		eUserInfoOrder = eOrder;
		bGold = bIsGold;
		flowInfo = info;
	}

	public void FlyTo(Vector3 vTo, float fSpeed, float fMaxTime) { MoveTo(vTo); }
	public void Fall(Vector3 vTo, float fSpeed, float fMaxTime) { MoveTo(vTo); }

	public void PayTo(Vector3 vTo, float fPayTime, float fMaxTime, bool bLast, bool bTotal)
	{
		MoveTo(vTo);
		if (objBundle != null) objBundle.SetActive(false);
	}

	void MoveTo(Vector3 vTo)
	{
		if (objBundle == null) return;
		objBundle.SetActive(true);
		objBundle.transform.localPosition = vTo;
	}
}
