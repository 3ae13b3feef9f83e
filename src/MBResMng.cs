using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the shared prefabs named by MBRES once and keeps them. CARD_FRAME_n is the card frame
/// prefab "CardFrame_n" of the in-game prefab folder.
/// </summary>
public static class MBResMng
{
	private static Dictionary<MBRES, GameObject> s_dicLoaded = new Dictionary<MBRES, GameObject>();

	public static GameObject GetGameObject(MBRES eRes)
	{
		GameObject obj;
		if (s_dicLoaded.TryGetValue(eRes, out obj) && obj != null)
			return obj;

		obj = Resources.Load(GetPath(eRes), typeof(GameObject)) as GameObject;
		s_dicLoaded[eRes] = obj;
		return obj;
	}

	private static string GetPath(MBRES eRes)
	{
		int nFrame = (int)eRes - (int)MBRES.CARD_FRAME_1 + 1;
		return MBResConst.IN_GAME_PREFAB_PATH + "CardFrame_" + nFrame;
	}
}
