using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// One row of the local land table: the land's type, buy price, nation and board name. A land
/// picks its row with SetLandData(index); the server's land packet then sets the per-game prices.
/// The table is the "landlist" text asset of the Data bundle: {"land":[{"id","type","price",
/// "nation","name"}]}.
/// </summary>
public class MBLandData
{
	public static List<MBLandData> l_LandData = new List<MBLandData>();

	public int n_Id;
	public MB_LAND_TYPE e_Type = MB_LAND_TYPE.NORMAL;
	public double d_PriceBuy;
	public MBNationData m_objNation;
	public string str_BoardName = string.Empty;

	/// <summary>Loads the land table (once a game start, from the local data).</summary>
	public static void LoadLandData()
	{
		l_LandData.Clear();
		TextAsset asset = MBUtil.LoadTextAssetBundleOrPath(MBResConst.data, "landlist");
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogError("MBLandData.LoadLandData: no land table");
			return;
		}
		JSONNode root = JSON.Parse(asset.text);
		JSONArray arr = root["land"].AsArray;
		for (int i = 0; i < arr.Count; i++)
		{
			MBLandData data = new MBLandData();
			data.n_Id = arr[i]["id"].AsInt;
			data.e_Type = (MB_LAND_TYPE)arr[i]["type"].AsInt;
			data.d_PriceBuy = arr[i]["price"].AsDouble;
			data.m_objNation = MBNationData.GetNationData(arr[i]["nation"].AsInt);
			data.str_BoardName = arr[i]["name"].Value;
			l_LandData.Add(data);
		}
	}

	/// <summary>The row with this index (the land id on the tutorial board, the server's index otherwise).</summary>
	public static MBLandData GetLandData(int nIndex)
	{
		for (int i = 0; i < l_LandData.Count; i++)
			if (l_LandData[i].n_Id == nIndex) return l_LandData[i];
		return null;
	}
}
