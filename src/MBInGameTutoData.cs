using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The in-game tutorial script: one TutoData a step, read from the "ingametutorial" text asset of
/// the Data bundle ({"step":[{"idx","type","target","ment","dice":[a,b],"focus_pos":[x,y],
/// "focus_scale":[x,y],"select_card","slot_end","card_id":[],"card_grade":[],"slot_select":[],
/// "slot_card_id":[],"slot_card_grade":[]}]}). A step past the end, and the cancel step, end the
/// tutorial.
/// </summary>
public static class MBInGameTutoData
{
	static List<TutoData> s_listData;

	public static TutoData GetData(int nIndex)
	{
		if (s_listData == null) Load();
		if (nIndex >= 0 && nIndex < s_listData.Count) return s_listData[nIndex];
		return GetCancleData();
	}

	/// <summary>The step that ends the tutorial (when it is cancelled or its script is over).</summary>
	public static TutoData GetCancleData()
	{
		TutoData data = new TutoData();
		data.m_nIdx = s_listData != null ? s_listData.Count : 0;
		data.m_nTutoType = (int)TutorialStatus.END_TUTO;
		return data;
	}

	static void Load()
	{
		s_listData = new List<TutoData>();
		TextAsset asset = MBUtil.LoadTextAssetBundleOrPath(MBResConst.data, "ingametutorial");
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogError("MBInGameTutoData: no tutorial script");
			return;
		}
		JSONArray arr = JSON.Parse(asset.text)["step"].AsArray;
		for (int i = 0; i < arr.Count; i++)
		{
			JSONNode n = arr[i];
			TutoData d = new TutoData();
			d.m_nIdx = n["idx"].AsInt;
			d.m_nTutoType = n["type"].AsInt;
			d.m_nCharTarger = n["target"].AsInt;
			d.m_ment = n["ment"].Value;
			d.m_vDiceNum = ToVector2(n["dice"]);
			d.m_vFocusPos = ToVector2(n["focus_pos"]);
			d.m_vFocusScale = ToVector2(n["focus_scale"]);
			d.m_nSelectCard = n["select_card"].AsInt;
			d.m_nSlotEnd = n["slot_end"].AsInt;
			d.m_nCardIdArr = ToInts(n["card_id"]);
			d.m_nCardGradeArr = ToInts(n["card_grade"]);
			d.m_nSlotSelectArr = ToInts(n["slot_select"]);
			d.m_nSlotResultCardIdArr = ToInts(n["slot_card_id"]);
			d.m_nSlotResultCardGradeArr = ToInts(n["slot_card_grade"]);
			s_listData.Add(d);
		}
	}

	static Vector2 ToVector2(JSONNode n)
	{
		JSONArray a = n.AsArray;
		if (a == null || a.Count < 2) return Vector2.zero;
		return new Vector2(a[0].AsFloat, a[1].AsFloat);
	}

	static int[] ToInts(JSONNode n)
	{
		JSONArray a = n.AsArray;
		if (a == null) return new int[0];
		int[] r = new int[a.Count];
		for (int i = 0; i < a.Count; i++) r[i] = a[i].AsInt;
		return r;
	}
}
